// Issue "Range menus: pause, settings and controls": the pause menu from its range button, the
// settings screen and the controls screen, and what they store for the next range start.
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the range's pause menu with its settings and controls screens, and the prefs they store
/// for the next range start.
/// </summary>
public class RangeMenuTests
{
    /// <summary>
    /// Reaches the desert range with the first weapon through the menu, presses OK, waits out the
    /// start delay and taps the pause button; data, when given, names the folder the stored prefs
    /// go to.
    /// </summary>
    static Runner Paused(string data = null)
    {
        Runner r = Range.ThroughMenu(0, 0, data);
        Range.Start(r);
        Range.TapButton(r, "myPauseButton");
        return r;
    }

    [Fact]
    public void PauseStopsTimeAndReturnToGameResumesAfterTheDelay()
    {
        Runner r = Paused();
        Assert.True(Range.Controls.showOptionsScreen);
        // Pause sets timeScale to 0, so Time.time stays exactly the same through a one-second
        // wait.
        Assert.Equal(0f, Time.timeScale);
        float t = Time.time;
        r.Wait(1f);
        Assert.Equal(t, Time.time);
        Assert.NotNull(r.Find("LEAVE RANGE"));
        r.Tap("RETURN TO GAME");
        // Returning restores timeScale and blocks shooting for about a second and until the
        // trigger is released.
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Range.Controls.showOptionsScreen);
        Assert.True(Range.Controls.noShootCD > 0.9f);
        Assert.True(WeaponScript.waitForTriggerRelease);
        Assert.NotNull(r.Find("SCORE: 0"));
    }

    [Fact]
    public void RestartGoesToTheLevelSettings()
    {
        Runner r = Paused();
        // Restart leaves timeScale at 1 and goes back to the level settings, with the game buttons
        // disabled and shooting off.
        r.Tap("RESTART");
        r.Wait(0.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(ControlScript.gameButtonsDisabled);
        Assert.True(r.Shows("No time limit, but only 10 rounds."));
        Assert.False(ControlScript.readyToShoot);
    }

    [Fact]
    public void LeaveRangeFadesAndReturnsToTheMenu()
    {
        Runner r = Paused();
        r.Tap("LEAVE RANGE");
        // Leaving sets the target level index to 0 and the fade to full alpha straight away; by 4
        // s the Menu scene is loaded with timeScale 1.
        Assert.Equal(0, Range.Controls.willLoadLevelIdx);
        Assert.Equal(1f, ControlScript.levelFadeInAlpha);
        r.Wait(4f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SettingsToggleStoreAndApply()
    {
        Runner r = Paused();
        AudioSource music = GameObject.Find("Music Source").audio;
        Assert.True(music.isPlaying);
        r.Tap("SETTINGS");
        // Labels here read SFX instead of SOUND EFFECTS, but they write the same prefs keys as the
        // intro's options.
        r.Tap("SFX: ON");
        r.Tap("MUSIC: ON");
        Assert.False(music.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("SFXEnabled"));
        Assert.Equal(0, PlayerPrefs.GetInt("musicEnabled"));
        Assert.NotNull(r.Find("SFX: OFF"));

        // Each tap moves to the next setting and stores it: AUTOMATIC to BASIC stores 0, BASIC to
        // ENHANCED stores 1 with the specular shader, ENHANCED back to BASIC stores 0 with the
        // diffuse one, so the cycle skips AUTOMATIC.
        r.Tap("WEAPON SHADING: AUTOMATIC");
        Assert.Equal(0, PlayerPrefs.GetInt("WeaponIsHQ"));
        r.Tap("WEAPON SHADING: BASIC");
        Assert.Equal(1, PlayerPrefs.GetInt("WeaponIsHQ"));
        Assert.Equal("Mobile/Bumped Specular (1 Directional Light)", Range.Controls.resWeaponModel.renderer.material.shader.name);
        r.Tap("WEAPON SHADING: ENHANCED");
        Assert.Equal(0, PlayerPrefs.GetInt("WeaponIsHQ"));
        Assert.Equal("Mobile/Bumped Diffuse", Range.Controls.resWeaponModel.renderer.material.shader.name);
        Assert.NotNull(r.Find("WEAPON SHADING: BASIC"));

        SkinnedMeshRenderer soldier = (SkinnedMeshRenderer)GameObject.Find("Soldier/soldier model").renderer;
        // AUTO to NO stores 0, NO to YES stores 1 and shows the soldier, and YES back to NO stores
        // 0 and hides him.
        r.Tap("INSTRUCTOR SHOWN: AUTO");
        Assert.Equal(0, PlayerPrefs.GetInt("ShowInstructor"));
        r.Tap("INSTRUCTOR SHOWN: NO");
        Assert.Equal(1, PlayerPrefs.GetInt("ShowInstructor"));
        Assert.True(soldier.enabled);
        r.Tap("INSTRUCTOR SHOWN: YES");
        Assert.False(soldier.enabled);
        Assert.NotNull(r.Find("INSTRUCTOR SHOWN: NO"));

        r.Tap("BACK");
        Assert.NotNull(r.Find("RETURN TO GAME"));
    }

    [Fact]
    public void ControlsSwitchTheSchemeAndTuneTheActiveSensitivity()
    {
        Runner r = Paused();
        r.Tap("CONTROLS");
        // With tilt active only the tilt slider works; the drag line is drawn disabled.
        Assert.NotNull(r.Find("Actual control scheme: TILT"));
        Assert.False(r.Find("Drag control adjustment: 1.00").enabled);
        // x = 256 + 512 * 0.75 = 640 on the tilt row at y 345, and the test expects 1.525.
        r.Tap(256 + 512 * 0.75f, 345);
        Assert.Equal(1.525f, ControlScript.gShooterCamScript.tiltSensitAdj, 2);
        r.Tap("CHANGE SCHEME");
        // Switching to drag clears calibHintShown, so the hint shows again on the next start, and
        // disables CALIBRATE.
        Assert.Equal(eCurrControlType.JoystickControl, ControlScript.gCurrControlType);
        Assert.False(Range.Controls.calibHintShown);
        Assert.NotNull(r.Find("Actual control scheme: DRAG"));
        Assert.False(r.Find("CALIBRATE").enabled);
        // Halfway along the drag row, x = 512 at y 465, gives 2.55 and leaves the tilt value
        // untouched.
        r.Tap(256 + 512 * 0.5f, 465);
        Assert.Equal(2.55f, ControlScript.gShooterCamScript.dragSensitAdj, 2);
        Assert.Equal(1.525f, ControlScript.gShooterCamScript.tiltSensitAdj, 2);
        r.Tap("BACK");
        // After BACK both values are in PlayerPrefs, compared to two decimals.
        Assert.Equal(1.525f, PlayerPrefs.GetFloat("AdjSensTilt"), 2);
        Assert.Equal(2.55f, PlayerPrefs.GetFloat("AdjSensDrag"), 2);
        Assert.NotNull(r.Find("RETURN TO GAME"));
    }

    [Fact]
    public void AfterAChangedSchemeTheHintShowsAgain()
    {
        Runner r = Paused();
        r.Tap("CONTROLS");
        r.Tap("CHANGE SCHEME");
        r.Tap("BACK");
        r.Tap("RESTART");
        // After restart and OK the drag hint shows in place of the tilt one.
        r.Tap("OK");
        r.Wait(0.5f);
        Assert.True(r.Shows("Drag to aim. Fire either by quick tapping or by touching two fingers at the same time."));
    }

    [Fact]
    public void CalibrateStoresTheTiltThatTheNextStartReads()
    {
        string data = Game.NewData();
        Runner r = Paused(data);
        r.Tap("CONTROLS");
        // Feeds the accelerometer the vector (0, -0.6, -0.8) before calibrating against it.
        r.Execute("tilt 0 -0.6 -0.8");
        r.Tap("CALIBRATE");
        Quaternion calib = ControlScript.gShooterCamScript.calibrationQuaternion;
        Assert.Equal(calib.x, PlayerPrefs.GetFloat("CalibX"));
        Assert.Equal(calib.w, PlayerPrefs.GetFloat("CalibW"));
        // Run through the new calibration, the same vector reads as level: x and y are zero to
        // three places.
        Vector3 level = ControlScript.gShooterCamScript.FixAcceleration(new Vector3(0, -0.6f, -0.8f));
        Assert.Equal(0f, level.x, 3);
        Assert.Equal(0f, level.y, 3);

        // A fresh start from the same data folder reads the stored quaternion back unchanged.
        Range.Open(data: data);
        Quaternion next = ControlScript.gShooterCamScript.calibrationQuaternion;
        Assert.Equal(calib.x, next.x);
        Assert.Equal(calib.y, next.y);
        Assert.Equal(calib.w, next.w);
    }
}
