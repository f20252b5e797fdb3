// Issue "Scene components": each component attached to an object as a level designer would, run
// for some frames; and the older first-run screen (a class from another version) under the
// stand-in's genuineness check.
using System.Globalization;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// The time the runner advances per frame; the expected values below are multiples of it.
    /// </summary>
    const float Dt = 1f / 30f;

    [Fact]
    public void CopterRotorSpins350DegreesASecondAboutLocalZ()
    {
        Runner r = Game.Start();
        GameObject rotor = new GameObject("Rotor");
        rotor.transform.localEulerAngles = new Vector3(0, 45, 0);
        rotor.AddComponent<CopterRotor>();
        r.Frames(3);
        // 3 frames × 1/30 s × 350 °/s = 35 ° about z, while the starting 45 ° about y is left
        // untouched.
        Assert.Equal(35f, rotor.transform.localEulerAngles.z, 1);
        Assert.Equal(45f, rotor.transform.localEulerAngles.y, 1);
    }

    [Fact]
    public void RotateTurns25DegreesASecond()
    {
        Runner r = Game.Start();
        GameObject sign = new GameObject("Sign");
        sign.AddComponent<Rotate>();
        r.Wait(1f);
        // One second at 25 °/s gives 25 °.
        Assert.Equal(25f, sign.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void FlarePulseFadesInHoldsFadesOutAndStaysDark()
    {
        Runner r = Game.Start();
        GameObject lamp = new GameObject("Lamp", typeof(LensFlare));
        lamp.AddComponent<FlarePulse>();
        LensFlare flare = lamp.GetComponent<LensFlare>();
        r.Frames(3);
        // The fade-in takes 0.15 s, so after 3 frames the brightness is 3 × (1/30) / 0.15 ≈ 0.667.
        Assert.Equal(3 * Dt / 0.15f, flare.brightness, 3);
        r.Frames(20);
        // By frame 23 the brightness has reached full and holds there. By 43 it has faded out, it
        // is still dark at 63, and by 83 a new pulse has begun.
        Assert.True(flare.brightness >= 1);
        r.Frames(20);
        Assert.True(flare.brightness <= 0);
        r.Frames(20);
        Assert.True(flare.brightness <= 0);
        r.Frames(20);
        Assert.True(flare.brightness > 0);
    }

    [Fact]
    public void MaterialAlphaPulseStartsClearAndRisesToMaxAlpha()
    {
        Runner r = Game.Start();
        GameObject glow = new GameObject("Glow", typeof(MeshRenderer));
        glow.renderer.material = new Material();
        glow.AddComponent<MaterialAlphaPulse>().maxAlpha = 0.5f;
        r.Frames(1);
        // Alpha starts at 0 and gains Dt / 0.15 ≈ 0.222 each frame.
        Assert.Equal(Dt / 0.15f, glow.renderer.material.color.a, 3);
        r.Frames(10);
        // After 11 frames the alpha has reached maxAlpha 0.5; the range allows one step past it.
        Assert.InRange(glow.renderer.material.color.a, 0.5f, 0.5f + Dt / 0.15f);
        r.Frames(40);
        // After 51 frames in all, it has faded back to zero or below.
        Assert.True(glow.renderer.material.color.a <= 0);
    }

    [Fact]
    public void FollowTransformCopiesPositionAndFacing()
    {
        Runner r = Game.Start();
        GameObject leader = new GameObject("Leader");
        GameObject follower = new GameObject("Follower");
        FollowTransform f = follower.AddComponent<FollowTransform>();
        f.targetTransform = leader.transform;
        f.faceForward = true;
        leader.transform.position = new Vector3(3, 4, 5);
        // A yaw of 90 turns the forward direction to +x. After one frame the follower must have
        // copied that direction and the position.
        leader.transform.eulerAngles = new Vector3(0, 90, 0);
        r.Frames(1);
        Assert.True(follower.transform.position == new Vector3(3, 4, 5));
        Assert.True(follower.transform.forward == Vector3.right);
    }

    [Fact]
    public void SmoothFollow2DEasesXAndYAndKeepsDepth()
    {
        Runner r = Game.Start();
        GameObject target = new GameObject("Target");
        target.transform.position = new Vector3(10, 5, 0);
        GameObject cam = new GameObject("Follow Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<SmoothFollow2D>().target = target.transform;
        r.Frames(3);
        // After 3 frames the camera is partway there, between 5 % and 90 % of the target's x 10
        // and y 5.
        Assert.InRange(cam.transform.position.x, 0.5f, 9f);
        Assert.InRange(cam.transform.position.y, 0.25f, 4.5f);
        r.Wait(3f);
        Assert.Equal(10f, cam.transform.position.x, 2);
        Assert.Equal(5f, cam.transform.position.y, 2);
        // Depth is never eased, so z stays at -10.
        Assert.Equal(-10f, cam.transform.position.z);
    }

    [Fact]
    public void ObliqueNearPutsTheNearPlaneOnThePlaneObject()
    {
        Runner r = Game.Start();
        GameObject water = new GameObject("Water");
        water.transform.position = new Vector3(0, -1, 0);
        GameObject cam = new GameObject("Reflection Camera", typeof(Camera));
        cam.AddComponent<ObliqueNear>().plane = water.transform;
        r.Frames(2);
        Camera c = cam.camera;
        // Takes a world point through the camera's view and projection matrices to normalized
        // depth, where -1 is the near plane.
        float NdcZ(Vector3 world)
        {
            Vector3 v = c.worldToCameraMatrix.MultiplyPoint(world);
            Vector4 clip = c.projectionMatrix * new Vector4(v.x, v.y, v.z, 1);
            return clip.z / clip.w;
        }
        // Two points on the plane y = -1, at different distances, both land on the near plane. The
        // near plane is therefore the water plane rather than a fixed distance.
        Assert.Equal(-1f, NdcZ(new Vector3(0.5f, -1, 5)), 3);
        Assert.Equal(-1f, NdcZ(new Vector3(-2, -1, 20)), 3);
        // A point below the water plane falls inside the depth range. A point above it lies in
        // front of the near plane and is clipped.
        Assert.InRange(NdcZ(new Vector3(0, -2, 5)), -1f, 1f);
        Assert.True(NdcZ(new Vector3(0, 0, 5)) < -1f);
        // a later change of the field of view reaches the projection
        c.fieldOfView = 30;
        r.Frames(1);
        // Element 0 of the matrix, the horizontal scale, is not changed by the oblique clip. It
        // must therefore match a plain perspective at the new 30 ° field of view.
        Assert.Equal(Matrix4x4.Perspective(30, c.aspect, c.nearClipPlane, c.farClipPlane)[0], c.projectionMatrix[0], 4);
    }

    [Fact]
    public void RollABallTiltPushesTheBallAndItRollsWithItsTravel()
    {
        Runner r = Game.Start();
        GameObject ball = new GameObject("Ball", typeof(Rigidbody), typeof(BoxCollider));
        ball.AddComponent<RollABall>().speed = 60;
        // A tilt of -1 on the device's y axis pushes the ball toward +x.
        r.Execute("tilt 0 -1 0");
        r.Frames(29);
        Rigidbody body = ball.rigidbody;
        // 30 × 60 × (1/30)² works out to 2 units per second along x, with none along z.
        Assert.Equal(30 * 60 * Dt * Dt, body.velocity.x, 3);
        Assert.Equal(0f, body.velocity.z, 3);
        float travel = ball.transform.position.x;
        Assert.True(travel > 0);
        // The expected rotation is travel / π × 360 degrees, one full turn for every π units
        // rolled.
        Assert.Equal(travel / Mathf.PI * 360, Quaternion.Angle(Quaternion.identity, ball.transform.rotation), 0.5f);
        Assert.True(ball.transform.up.x > 0);
    }

    [Fact]
    public void EmptySceneTestShowsANewRandomNumberEachFrame()
    {
        Runner r = Game.Start();
        GameObject label = new GameObject("Number", typeof(GUIText));
        label.AddComponent<EmptySceneTest>();
        r.Frames(1);
        string first = label.guiText.text;
        // The label's text parses with the invariant culture to a value in 0..1.
        Assert.InRange(float.Parse(first, CultureInfo.InvariantCulture), 0f, 1f);
        // The runner's screen text lists each GUIText by its object name, followed by its text in
        // quotes.
        Assert.Contains("guitext Number \"" + first + "\"", r.ScreenText());
        r.Frames(1);
        // A new value is drawn each frame.
        Assert.NotEqual(first, label.guiText.text);
    }

    [Fact]
    public void OlderFirstRunScreenFindsTheCopyNotGenuineAndOffersNoDownload()
    {
        Runner r = Game.Start();
        GameObject init = new GameObject("Init", typeof(GUITexture));
        init.AddComponent<InitScript>();
        r.Wait(0.5f);
        // The genuineness check fails here. The warning shows, the texture stays enabled, no
        // download is offered and startGame stays false.
        Assert.True(r.Shows("Your copy may not be genuine"));
        Assert.True(init.guiTexture.enabled);
        Assert.Null(r.Find("DOWNLOAD NOW"));
        Assert.False(init.GetComponent<InitScript>().startGame);
    }
}
