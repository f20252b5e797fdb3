// Issue "Shooting, targets, scoring and results": aiming and firing, scoring, the targets, the end
// of a round and its results, restart and leave, the career and the achievements in the range.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What a player does in a round: tap a range button, drag to aim, tap to fire.</summary>
public static class Shoot
{
    /// <summary>Taps the middle of a range button (its place on the right edge).</summary>
    public static void Button(Runner r, string name)
    {
        // myAdjustedRec is the button's on-screen rectangle, and its centre is the point tapped.
        Rect b = GameObject.Find(name).GetComponent<myButton>().myAdjustedRec;
        r.Tap(b.center.x, b.center.y);
        r.Wait(0.1f);
    }

    /// <summary>Drag control: drags by (dx, dy) GUI pixels a few at a time and holds still before
    /// letting go, so the drag is not taken for a tap.</summary>
    public static void Drag(Runner r, float dx, float dy)
    {
        // The largest axis distance is split into moves of at most 8 pixels, with at least one
        // move. For example, (150, 0) gives ceil(18.75) = 19 moves of about 7.9 px, and (0, 0)
        // gives one move that stays put.
        int steps = Mathf.Max(1, Mathf.CeilToInt(Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy)) / 8f));
        // Presses at the same point Fire taps, which is clear of the buttons.
        r.Press(400, 400);
        for (int i = 1; i <= steps; i++) r.Move(400 + dx * i / steps, 400 + dy * i / steps);
        r.Wait(0.35f);
        r.Release();
    }

    /// <summary>Drags until the reticle (the screen middle) is on a point in the range, as a player
    /// watching the screen does.</summary>
    public static void AimAt(Runner r, Vector3 point)
    {
        // Up to four correction rounds, since one drag may not land exactly on the point.
        for (int i = 0; i < 4; i++)
        {
            // The camera is read again each round because the last drag turned it.
            Transform cam = Camera.main.transform;
            // The point's direction in camera space: yaw comes from x against z, and pitch from y
            // against z with its sign flipped. A point straight ahead gives (0, 0, z), so both
            // angles are 0.
            Vector3 d = cam.InverseTransformDirection(point - cam.position);
            float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, pitch = -Mathf.Atan2(d.y, d.z) * Mathf.Rad2Deg;
            // Stops once both angles are within 0.05 degrees.
            if (Mathf.Abs(yaw) < 0.05f && Mathf.Abs(pitch) < 0.05f) return;
            // degrees per dragged pixel, as ShooterCam turns the camera
            float perPixel = 2f / 30f * ControlScript.gShooterCamScript.dragSensitAdj;
            // With dragSensitAdj at 1, one pixel turns 1/15 of a degree, so a 10-degree yaw
            // becomes a 150 px drag. The vertical drag takes the opposite sign of pitch.
            Drag(r, yaw / perPixel, -pitch / perPixel);
        }
    }

    /// <summary>A quick tap away from the buttons, and time for the bullet to land.</summary>
    public static void Fire(Runner r)
    {
        r.Tap(400, 400);
        r.Wait(0.3f);
    }

    public static void Reload(Runner r)
    {
        // Callers fire soon after, so the three-second wait gives the reload time to finish.
        Button(r, "myReloadButton");
        r.Wait(3f);
    }

    /// <summary>Waits until a pop-up target comes up and returns it.</summary>
    public static TargetScript WaitForRaise(Runner r, float seconds = 20)
    {
        // Only targets that change state on hit are watched, and their current states are kept for
        // comparison.
        TargetScript[] all = UnityEngine.Object.FindObjectsOfType(typeof(TargetScript)).Cast<TargetScript>().Where(t => t.changesStateOnHit).ToArray();
        states[] was = all.Select(t => t.state).ToArray();
        // Polls one frame at a time and counts each frame as 1/30 s, so the default 20 s is about
        // 600 frames.
        for (float waited = 0; waited < seconds; waited += 1f / 30)
        {
            r.Frames(1);
            // A target counts only on the frame its state turns to UP. One already up at the start
            // must first leave UP and then come back.
            for (int i = 0; i < all.Length; i++)
                if (all[i].state == states.UP && was[i] != states.UP) return all[i];
                else was[i] = all[i].state;
        }
        // No watched target rose within the time given.
        throw new TimeoutException("no target came up");
    }

    /// <summary>From tilt to drag control, through the pause menu's controls.</summary>
    public static void UseDragControl(Runner r)
    {
        Button(r, "myPauseButton");
        r.Tap("CONTROLS");
        r.Wait(0.1f);
        // Toggles the control scheme. The callers then expect JoystickControl, which is the drag
        // control.
        r.Tap("CHANGE SCHEME");
        r.Tap("BACK");
        r.Wait(0.1f);
        r.Tap("RETURN TO GAME");
        // Leaves time for the return from the pause menu before any input.
        r.Wait(1.1f);
    }

    /// <summary>The middle of a target's face, offset across it (x, y in metres).</summary>
    public static Vector3 Face(string target, float x = 0, float y = 0)
    {
        // The offset is added along world x and y, so it moves across the face only where the face
        // points along z.
        return GameObject.Find(target).transform.Find("face").position + new Vector3(x, y, 0);
    }
}

public class ShootingTests
{
    [Fact]
    public void TiltOrDragAimsATapFiresAndTheButtonsChangeRateZoomAndReload()
    {
        Runner r = Range.ThroughMenu(0, 2);
        Range.Start(r);
        WeaponScript w = ControlScript.gCurrWeaponScript;
        // tilt control: two fingers calibrate, then tilting the phone turns the view
        r.Execute("tap2 300 400 500 400");
        r.Execute("tilt 0.2 0.3 -0.93");
        r.Wait(1f);
        Vector3 turned = Camera.main.transform.localEulerAngles;
        // localEulerAngles wraps into 0–360, so a view tilted the negative way reads 300–359
        // rather than below zero.
        Assert.InRange(turned.x, 300, 359);
        Assert.InRange(turned.y, 2, 60);
        // Neither the two-finger tap nor the tilt has fired a round.
        Assert.Equal(0, Range.Controls.totalBulletsFired);

        // a tap fires one round; in single mode a held finger fires no more
        r.Execute("tilt 0 0 -1");
        Shoot.Fire(r);
        Assert.Equal(1, Range.Controls.totalBulletsFired);
        // The magazine holds 30, and one round has been fired.
        Assert.True(r.Shows("AMMO: 29 / 30"));
        r.Press(400, 400);
        r.Wait(0.5f);
        r.Release();
        // Held for half a second, the press still adds only one round to the count, which was 1.
        Assert.Equal(2, Range.Controls.totalBulletsFired);

        // the rate button: SEMI, FULL, back to SINGLE, its picture following
        GUITexture rate = GameObject.Find("myChangeRateButton").guiTexture;
        Shoot.Button(r, "myChangeRateButton");
        // Tapping the rate button fires nothing; the count stays at 2.
        Assert.Equal(2, Range.Controls.totalBulletsFired);
        Assert.Equal(eCurrShootMode.SemiMode, w.currShotMode);
        Assert.Equal("altButtTxtr2", rate.texture.name);
        Shoot.Button(r, "myChangeRateButton");
        Assert.Equal(eCurrShootMode.FullMode, w.currShotMode);
        Assert.Equal("altButtTxtr3", rate.texture.name);
        // a held finger in full mode keeps firing
        r.Press(400, 400);
        r.Wait(0.5f);
        r.Release();
        // In half a second of full mode, between 6 and 18 rounds are added to the 2 already fired.
        Assert.InRange(Range.Controls.totalBulletsFired, 8, 20);
        Shoot.Button(r, "myChangeRateButton");
        Assert.Equal(eCurrShootMode.SingleMode, w.currShotMode);

        // reload (once the weapon has settled) fills the magazine again
        r.Wait(0.5f);
        Shoot.Reload(r);
        Assert.True(r.Shows("AMMO: 30 / 30"));

        // zoom brings the weapon in and shows the scope
        Shoot.Button(r, "myZoomButton");
        r.Wait(0.5f);
        Assert.True(w.weaponIsNear);
        // PSOCross is drawn only while zoomed in, as the next check shows once zoom is off.
        Assert.NotNull(r.Find("PSOCross"));
        Shoot.Button(r, "myZoomButton");
        r.Wait(0.5f);
        Assert.False(w.weaponIsNear);
        Assert.Null(r.Find("PSOCross"));

        // drag control: dragging turns the view
        Shoot.UseDragControl(r);
        Assert.Equal(eCurrControlType.JoystickControl, ControlScript.gCurrControlType);
        float yaw = Camera.main.transform.localEulerAngles.y;
        Shoot.Drag(r, 150, 0);
        // 150 px at 1/15 degree per pixel is 10 degrees, so the range 8–12 allows for the
        // sensitivity setting and rounding.
        Assert.InRange(Mathf.DeltaAngle(yaw, Camera.main.transform.localEulerAngles.y), 8, 12);
    }

    [Fact]
    public void AHitScoresItsRingShownMultipliedAndTheBackstopCountsAsAMiss()
    {
        Runner r = Range.ThroughMenu(1, 0);
        Range.Start(r);
        Shoot.UseDragControl(r);
        // the bull's-eye: 10 points, shown times 0.75 (10 m) and rounded
        Shoot.AimAt(r, Shoot.Face("Target Main", 0, 0.5f - 234f / 512f));
        Shoot.Fire(r);
        Assert.Equal(10, ControlScript.curScore);
        Assert.True(r.Shows("SCORE: 8"));
        Assert.True(r.Shows("+10"));
        Assert.NotNull(r.Find("FlyoutNumBcg"));
        // Exactly one hit marker is drawn in the last frame.
        Assert.Single(GUI.lastFrame, d => d.text == "bulletHitGUITexture");
        AudioSource instructor = GameObject.Find("Soldier").audio;
        Assert.True(instructor.isPlaying);
        // The instructor's voice answers a bull's-eye.
        Assert.StartsWith("clipBullsEye", instructor.clip.name);
        // a finger dragging over the screen does not hurry the pop-up's two-second fade
        r.Press(400, 400);
        // Thirty-six moves of one pixel each.
        for (int i = 0; i < 36; i++) r.Move(400 + i, 400);
        Assert.NotNull(r.Find("FlyoutNumBcg"));
        r.Release();
        // 100 px right of it: the fourth ring, 3 points; 13 shows as 10
        Shoot.AimAt(r, Shoot.Face("Target Main", 100f / 512f, 0.5f - 234f / 512f));
        Shoot.Fire(r);
        Assert.Equal(13, ControlScript.curScore);
        Assert.True(r.Shows("SCORE: 10"));
        // The first marker is still drawn beside the new one.
        Assert.Equal(2, GUI.lastFrame.Count(d => d.text == "bulletHitGUITexture"));
        // Two hits in a row make a streak of 2.
        Assert.Equal(2, Range.Controls.consecShotsCount);

        // the backstop: a decal and its sound, no points, the streak gone
        Shoot.AimAt(r, new Vector3(0, 8, 59.5f));
        Shoot.Fire(r);
        Assert.Equal(13, ControlScript.curScore);
        Assert.Equal(0, Range.Controls.consecShotsCount);
        Assert.NotNull(GameObject.Find("Backstop/BulletDecal1(Clone)"));
        // The impact sound plays from a temporary "One shot audio" object carrying the concrete
        // clip.
        Assert.Contains(Engine.Objects, g => g.name == "One shot audio" && g.audio.clip.name == "HitSoundConcrete0");
    }

    [Fact]
    public void RingPointsRunFromTenAtTheBullsEyeToNoneOutside225Pixels()
    {
        Range.Open("Colt1911");
        // v ≈ 0.543 is the texture height of the bull's-eye, 234 px from the top of a 512 px face.
        float v = 1 - 234f / 512f;
        Assert.Equal(10, TargetDefs.GetTargetHitPoints(0.5f, v, scoreTargetTypes.SHORT_RANGE_BASIC));
        // 30 px to the right of the bull's-eye is worth 5 points.
        Assert.Equal(5, TargetDefs.GetTargetHitPoints(0.5f + 30f / 512f, v, scoreTargetTypes.SHORT_RANGE_BASIC));
        Assert.Equal(1, TargetDefs.GetTargetHitPoints(0.5f, v - 224f / 512f, scoreTargetTypes.SHORT_RANGE_BASIC));
        // 224 px below still scores 1, while 226 px scores 0, so the outer edge lies between them.
        Assert.Equal(0, TargetDefs.GetTargetHitPoints(0.5f, v - 226f / 512f, scoreTargetTypes.SHORT_RANGE_BASIC));
        // A NONE target scores nothing, even at the bull's-eye.
        Assert.Equal(0, TargetDefs.GetTargetHitPoints(0.5f, v, scoreTargetTypes.NONE));
    }

    [Fact]
    public void ABulletFallsWithGravityAndSlowsWithAirFriction()
    {
        Range.Open("Colt1911");
        WeaponScript w = ControlScript.gCurrWeaponScript;
        w.CreateBullet(new Vector3(0, 30, 0), new Vector3(650, 0, 0), 0.05f, -0.0005f, 1f);
        // The bullet just made is the first non-null one with a positive updateTimeDelta.
        armaBullet b = w.activeBullets.First(a => a != null && a.updateTimeDelta > 0);
        w.SimulateBullets(0.05f);
        w.SimulateBullets(0.05f);
        // two 0.05 s steps: 9.8066 * 0.05^2 * (1 + 2) below the start
        Assert.Equal(30 - 0.0735f, b.curPos.y, 3);
        // Air friction has taken 5–50 m/s off the starting 650.
        Assert.InRange(b.curSpeed.x, 600, 645);
    }

    [Fact]
    public void HangarTargetsDropWhenHitComeBackAndTheLastOfTheSetNumberEndsTheRound()
    {
        Runner r = Range.ThroughMenu(2, 2);
        // The tap on the level settings screen must set the count of targets to 10, as the next
        // line checks.
        r.Tap(257, 197);
        Assert.True(r.Shows("Targets to show: 10"));
        Range.Start(r);
        Shoot.UseDragControl(r);
        TargetScript hit = Shoot.WaitForRaise(r);
        Shoot.AimAt(r, Shoot.Face(hit.name));
        Shoot.Fire(r);
        Assert.True(ControlScript.curScore > 0);
        r.Wait(0.5f);
        // Half a second after the hit, the target is down.
        Assert.Equal(states.DOWN, hit.state);
        // down below the line of fire until it comes up again
        Assert.True(hit.transform.Find("face").position.y < 0.2f);
        // Other targets may rise first. Each wait allows 40 s, and the loop ends only when the hit
        // target itself comes back up.
        while (Shoot.WaitForRaise(r, 40) != hit) { }
        Assert.Equal(1.5f, hit.transform.Find("face").position.y, 2);

        // Forty more seconds let the rest of the ten targets come and go, so the round ends.
        r.Wait(40f);
        Assert.Equal(10, Range.Settings.targetsShownCount);
        Assert.True(Range.Controls.showChallengeEndScreen);
        Assert.True(r.Shows("Your score: "));
    }

    [Fact]
    public void TajikistanTargetMovesAtTheSetSpeedUntilTheTimeRunsOut()
    {
        Runner r = Range.ThroughMenu(2, 1);
        // The tap sets the total time to 30 s and the speed to 50%.
        r.Tap(257, 357);
        Assert.True(r.Shows("Total time: 30 s"));
        Assert.True(r.Shows("Target speed: 50%"));
        Range.Start(r);
        Assert.True(r.Shows("TIME LEFT: 0:29"));
        // it starts within five seconds; at 50% it covers 2.5 m a second
        r.Wait(5f);
        Transform target = GameObject.Find("Target Moving").transform;
        float fastest = 0;
        for (int i = 0; i < 30; i++)
        {
            float x = target.position.x;
            r.Frames(1);
            // Movement over one frame times 30 gives metres per second at 30 frames a second.
            fastest = Mathf.Max(fastest, Mathf.Abs(target.position.x - x) * 30);
        }
        Assert.Equal(2.5f, fastest, 1);
        r.Wait(25f);
        // Nothing was fired, so the score after the time runs out is 0.
        Assert.True(r.Shows("Your score: 0"));
    }

    [Fact]
    public void RuinsPlanesScoreOneOnTheBodyFiveOnTheHeadMinusTenOnACivilianAndNothingBeside()
    {
        // A fixed seed makes the sequence of plane types repeat from run to run.
        UnityEngine.Random.seed = 7;
        Runner r = Range.Open("MK16 Short Holo Lamp", gameLevels.levelRuins);
        // The tap sets the raised time to 6.99 s.
        r.Tap(767, 357);
        Assert.True(r.Shows("Target raised time: 6.99 s"));
        Range.Start(r);
        Shoot.UseDragControl(r);
        bool head = false, body = false, civilian = false, beside = false;
        // Looks at up to 30 raised targets and stops once all four cases have been seen.
        for (int i = 0; i < 30 && !(head && body && civilian && beside); i++)
        {
            TargetScript t = Shoot.WaitForRaise(r);
            bool isCivilian = t.myTerroristPlaneScript.myType == humanTargetTypes.TYPE_CIVILIAN;
            // Later civilians are left unshot.
            if (isCivilian && civilian) continue;
            int before = ControlScript.curScore, points;
            // A civilian is shot whenever one rises. Otherwise the order is beside the figure (0
            // points), then the head (5), then the body (1).
            if (isCivilian) { Shoot.AimAt(r, Shoot.Face(t.name)); points = -10; civilian = true; }
            else if (!beside) { Shoot.AimAt(r, Shoot.Face(t.name, -0.246f, 0.846f)); points = 0; beside = true; }
            else if (!head) { Shoot.AimAt(r, Shoot.Face(t.name, 0, 0.612f)); points = 5; head = true; }
            else { Shoot.AimAt(r, Shoot.Face(t.name)); points = 1; body = true; }
            Shoot.Fire(r);
            Assert.Equal(before + points, ControlScript.curScore);
            // A scoring hit, a civilian's −10 included, sets FALLING; a shot beside the figure
            // leaves it UP.
            Assert.Equal(points == 0 ? states.UP : states.FALLING, t.state);
        }
        Assert.True(head && body && civilian && beside);
    }

    [Fact]
    public void AfterTwoCiviliansInARowTheNextPlaneIsATerrorist()
    {
        Range.Open("MK16 Short Holo Lamp", gameLevels.levelRuins);
        TerroristPlane plane = (TerroristPlane)UnityEngine.Object.FindObjectOfType(typeof(TerroristPlane));
        ControlScript.civTargsInRow = 0;
        while (plane.myType != humanTargetTypes.TYPE_CIVILIAN || ControlScript.civTargsInRow == 0) plane.SetMyType();
        Assert.Contains(plane.renderer.material.mainTexture, plane.targDefScript.civilianTextures);
        ControlScript.civTargsInRow = 2;
        // With two civilians already in a row, the next roll must give a terrorist and reset the
        // run to 0.
        plane.SetMyType();
        Assert.Equal(humanTargetTypes.TYPE_TERRORIST, plane.myType);
        Assert.Equal(0, ControlScript.civTargsInRow);
        Assert.Contains(plane.renderer.material.mainTexture, plane.targDefScript.terroristTextures);
    }

    [Fact]
    public void TheDesertsTenthBulletEndsTheRoundWithItsBestScoreStoredPostedAndCounted()
    {
        // A fresh data store, so no personal best exists yet.
        string data = Game.NewData();
        Game.Start(data);
        // OFEnabled turns on the score posting that is checked in the log below.
        PlayerPrefs.SetInt("OFEnabled", 1);
        Runner r = Range.ThroughMenu(1, 0, data);
        Range.Start(r);
        Shoot.UseDragControl(r);
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.IO.TextWriter err = Console.Error;
        // Console.Error is captured while firing, and the finally block puts the old writer back
        // even if an assertion fails.
        Console.SetError(log);
        try
        {
            for (int i = 0; i < 9; i++)
            {
                if (i == 7) Shoot.Reload(r);  // the Colt1911's magazine holds 7
                Shoot.AimAt(r, Shoot.Face("Target Main", 0, 0.5f - 234f / 512f));
                Shoot.Fire(r);
            }
            // Nine shots do not end the round; the tenth shot below does.
            Assert.False(Range.Controls.showChallengeEndScreen);
            Shoot.Fire(r);
            r.Wait(2f);
        }
        finally { Console.SetError(err); }
        // The shown score is curScore × 0.75, rounded.
        int score = Mathf.RoundToInt(ControlScript.curScore * 0.75f);
        Assert.True(score > 20);
        Assert.True(r.Shows("Your score: " + score + "\n New Personal Best Score!"));
        Assert.Equal(score, PlayerPrefs.GetInt("PersBest_Map0"));
        // The posted score appears as a plugin line written to standard error.
        Assert.Contains("[Plugin] OF_PostScore_Desert " + score, log.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("CloudsScoresUpToDate"));
        // Ten shots; the hit count allows for one miss.
        Assert.Equal(10, PlayerPrefs.GetInt("CareerShotsCount"));
        Assert.InRange(PlayerPrefs.GetInt("CareerHitCount"), 9, 10);
        Assert.InRange(PlayerPrefs.GetInt("CareerShootTime"), 10, 30);
    }

    [Fact]
    public void RestartGoesBackToTheLevelSettingsAndLeaveRangeToTheMap()
    {
        Runner r = Range.ThroughMenu(1, 0);
        // Two rounds: the first ends with RESTART, which leads to the level settings, and the
        // second ends with LEAVE RANGE.
        for (int round = 0; round < 2; round++)
        {
            Range.Start(r);
            for (int i = 0; i < 10; i++)
            {
                if (i == 7) Shoot.Reload(r);
                // Fired without aiming, because only the end of the round matters here.
                Shoot.Fire(r);
            }
            r.Wait(2f);
            Assert.True(r.Shows("Your score: "));
            if (round == 0)
            {
                r.Tap("RESTART");
                r.Wait(0.5f);
                Assert.True(r.Shows("Current distance: 10 m"));
                Assert.NotNull(r.Find("OK"));
            }
        }
        // Set just before leaving, so the map must show the stored value of 42.
        PlayerPrefs.SetInt("PersBest_Map0", 42);
        r.Tap("LEAVE RANGE");
        r.Wait(4f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(menuStates.SR_MAP, Menu.menuState);
        Assert.True(r.Shows("Personal best: 42"));
    }

    [Fact]
    public void MeetingTheOrdersAdvancesTheCareerAndContinueCareerOpensIt()
    {
        Runner r = Game.ToIntro();
        r.Wait(9f);
        // The button drawn with the achievements style, then the play button, start the career's
        // current orders, which use the Colt1911.
        r.Tap("{myButtonAchievStyle}");
        r.Wait(0.2f);
        r.Tap("{playButtStyle}");
        r.Wait(2.5f);
        Assert.Equal("Colt1911", ControlScript.gCurrWeaponScript.name);
        Assert.True(r.Shows("YOUR CURRENT ORDERS"));
        Range.Start(r);
        Shoot.UseDragControl(r);
        // The loop ends early once the end screen shows.
        for (int i = 0; i < 10 && !Range.Controls.showChallengeEndScreen; i++)
        {
            Shoot.AimAt(r, Shoot.Face("Target Main", 0, 0.5f - 234f / 512f));
            Shoot.Fire(r);
        }
        // 40 points: the fourth bull's-eye
        Assert.Equal(40, ControlScript.curScore);
        Assert.True(r.Shows("Current orders ACCOMPLISHED!"));
        Assert.Equal(1, PlayerPrefs.GetInt("CareerCurrState"));
        r.Tap("CONTINUE CAREER");
        // Waits up to 300 frames for the Menu level to load.
        for (int i = 0; i < 300 && Application.loadedLevelName != "Menu"; i++) r.Frames(1);
        r.Wait(1f);
        Assert.NotNull(r.Find("CAREER STATS"));
    }

    [Fact]
    public void TheCareerAdvancesOnceARoundAndUnlocksTheFactoryThenItsSpecialTargets()
    {
        string data = Game.NewData();
        Game.Start(data);
        // The career starts at state 4 on fresh data.
        PlayerPrefs.SetInt("CareerCurrState", 4);
        Runner r = Range.Open("AK74 Cobra", gameLevels.levelHangar, true, data);
        Range.Start(r);
        Range.Controls.AdvanceCareer();
        // Two calls in one round raise the state only once, from 4 to 5.
        Range.Controls.AdvanceCareer();
        Assert.Equal(5, PlayerPrefs.GetInt("CareerCurrState"));
        Assert.Equal(3, PlayerPrefs.GetInt("Pref_CareerRank"));
        Assert.Equal(1, PlayerPrefs.GetInt("CareerFactoryUnlocked"));
        Assert.Equal(0, PlayerPrefs.GetInt("CareerFactorySpecTargsUnlocked"));
        Assert.True(Range.Controls.AchievementScript.ACH_ENEMY.isDone);
        r = Range.Open("MK16 Short Holo Lamp", gameLevels.levelRuins, true, data);
        // Before the special targets are unlocked, the Ballistic target is absent from the Ruins.
        Assert.Null(GameObject.Find("Targets/Ballistic"));
        Range.Start(r);
        // A new round moves the career from 5 to 6, which unlocks the special targets.
        Range.Controls.AdvanceCareer();
        Assert.Equal(6, PlayerPrefs.GetInt("CareerCurrState"));
        Assert.Equal(1, PlayerPrefs.GetInt("CareerFactorySpecTargsUnlocked"));
        // Reopening the range shows the newly unlocked Ballistic target.
        Range.Open("MK16 Short Holo Lamp", gameLevels.levelRuins, true, data);
        Assert.NotNull(GameObject.Find("Targets/Ballistic"));
    }

    [Fact]
    public void TheBestScoreIsKeptPerRangeAndNotInSandbox()
    {
        string data = Game.NewData();
        Runner r = Range.Open("MK16 Short Holo Lamp", gameLevels.levelRuins, data: data);
        Range.Start(r);
        ControlScript.curScore = 7;
        // 7 × 1.6 = 11.2, which is stored as 11 for map 3.
        Range.Controls.scoreMulti = 1.6f;
        Range.Controls.ShootingDone();
        Assert.Equal(11, PlayerPrefs.GetInt("PersBest_Map3"));
        Assert.Equal(0, PlayerPrefs.GetInt("PersBest_Map0") + PlayerPrefs.GetInt("PersBest_Map1") + PlayerPrefs.GetInt("PersBest_Map2"));
        r = Range.Open("MK16 Short Holo Lamp", gameLevels.levelHangar, data: data);
        // Tapping the "OFF" label turns sandbox mode on.
        r.Tap("SANDBOX MODE OFF");
        Assert.True(LevelSettings.isSandbox);
        Range.Start(r);
        ControlScript.curScore = 20;
        Range.Controls.ShootingDone();
        // In sandbox, a score of 20 is not recorded as a best, and map 2's best stays at 0.
        Assert.False(Range.Controls.madeBestScore);
        Assert.Equal(0, PlayerPrefs.GetInt("PersBest_Map2"));
    }

    [Fact]
    public void ShotsHitsAndRangesCountTowardTheirAchievements()
    {
        Runner r = Range.ThroughMenu(2, 2);
        Range.Start(r);
        Achievements a = Range.Controls.AchievementScript;
        // The stored string reads 001 once a round starts on this range.
        Assert.Equal("001", PlayerPrefs.GetString("Achievement_part_FRdone"));
        Shoot.UseDragControl(r);
        TargetScript t = Shoot.WaitForRaise(r);
        Shoot.AimAt(r, Shoot.Face(t.name, 0, 0.5f - 234f / 512f));
        Shoot.Fire(r);
        Assert.Equal(10, ControlScript.curScore);
        // The bull's-eye adds 1 to each of these counters, and the BULLET_STORM count is also
        // stored as Achievement_3_pr.
        Assert.Equal(1, a.ACH_BULLET_STORM.progress);
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_3_pr"));
        Assert.Equal(1, a.ACH_BULLS_EYE.progress);
        Assert.Equal(1, a.ACH_BULLS_EYE_MASTERY.progress);
        Assert.Equal(1, a.ACH_QUICK_REFLEXES.progress);
        // a miss: the streaks start again, the counts stay
        Shoot.AimAt(r, new Vector3(0, 8, 59.5f));
        Shoot.Fire(r);
        // The miss still counts as a shot for BULLET_STORM, but the streak counters go back to 0.
        Assert.Equal(2, a.ACH_BULLET_STORM.progress);
        Assert.Equal(1, a.ACH_BULLS_EYE.progress);
        Assert.Equal(0, a.ACH_BULLS_EYE_MASTERY.progress);
        Assert.Equal(0, a.ACH_QUICK_REFLEXES.progress);
    }
}
