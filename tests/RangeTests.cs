// Issue "Range controller, the Firing Range scene and level settings": loading a range, the level
// settings of each range, a career task's orders, the round start, leaving, the stored settings.
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Reaching the range. ThroughMenu goes as a user: the intro's main area, a weapon row's
/// shoot button, a range on the map. Open takes the map's last step itself, for any weapon and a
/// career task: the Pers Data Holder gets the weapon and the range as WeaponMap.LoadSR (or
/// CareerScreen.PressedPlay) sets them, then "Empty Scene" loads the range additively. A range other
/// than the desert has its skybox bundle saved in the data folder, as a finished download leaves it.</summary>
public static class Range
{
    /// <summary>weaponRow: 0 AK107 PSO, 1 Colt1911, 2 MK16 Short Holo Lamp (the integral ones);
    /// mapSlot: 0 Desert, 1 Plains, 2 Hangar, 3 Factory.</summary>
    public static Runner ThroughMenu(int weaponRow, int mapSlot, string data = null)
    {
        Runner r = Game.ToIntro(data);
        // For a non-desert map the bundle file is placed and the map's skybox asset marked present
        // and bought, so its slot can be chosen.
        if (mapSlot > 0)
        {
            // Maps the slot to a level; desert at index 0 only keeps the indices in step with the
            // slots, since this branch needs mapSlot above 0, and a slot above 3 throws
            // IndexOutOfRangeException.
            gameLevels level = new[] { gameLevels.levelDesert, gameLevels.levelTajikistan, gameLevels.levelHangar, gameLevels.levelRuins }[mapSlot];
            SaveSkyboxBundle(level);
            ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName(Scenes.SkyboxRanges[mapSlot])] = resourceState.RES_STATE_PRESENT_BOUGHT;
        }
        // The intro's main area is tapped at its centre; the shoot buttons sit at x 953 with rows
        // 182 px apart from y 243, and the maps at x 100 with rows 183 px apart from y 250. For
        // example, weaponRow 1 gives y 425 and mapSlot 2 gives y 616.
        r.Tap(512, 440);
        r.Wait(1f);
        r.Tap(953, 243 + 182 * weaponRow);
        r.Wait(1.5f);
        r.Tap(100, 250 + 183 * mapSlot);
        r.Wait(3f);
        return r;
    }

    public static Runner Open(string weapon = "AK107 PSO", gameLevels level = gameLevels.levelDesert, bool career = false, string data = null)
    {
        Runner r = Game.ToIntro(data);
        // The desert's skybox needs no bundle, so only the other levels get one saved.
        if (level != gameLevels.levelDesert) SaveSkyboxBundle(level);
        PersDataHolder h = GameObject.Find("Pers Data Holder").GetComponent<PersDataHolder>();
        h.selectedWeaponName = weapon;
        h.curLevel = level;
        // Set to 1 as before a range load; the back test expects it to read 0 once the menu is
        // back.
        PersDataHolder.isLoadingLvlNum = 1;
        PersDataHolder.isCareerTask = career;
        if (career) PlayerPrefs.SetInt("WillOpenCareer", 1);
        // Empty Scene then loads the range additively; the 2 s wait covers both loads.
        Application.LoadLevel("Empty Scene");
        r.Wait(2f);
        return r;
    }

    /// <summary>A career task as a user starts it: the career overlay's play button at a saved step.</summary>
    public static Runner Career(int step)
    {
        // The first start opens the data folder so the step can be written into it; the second run
        // from the same folder reaches the intro with that step in place.
        string data = Game.NewData();
        Game.Start(data);
        PlayerPrefs.SetInt("CareerCurrState", step);
        Runner r = Game.ToIntro(data);
        r.Tap("{myButtonAchievStyle}");
        r.Wait(1f);
        r.Tap("{playButtStyle}");
        r.Wait(3f);
        return r;
    }

    /// <summary>The range's bundle from stubs/storage, saved in the data folder as the download saves it.</summary>
    public static void SaveSkyboxBundle(gameLevels level)
    {
        // Tajikistan and Hangar get their own names, and every other level, Ruins included, maps
        // to Ruins95; callers here never pass the desert.
        string name = level == gameLevels.levelTajikistan ? "Tajikistan95" : level == gameLevels.levelHangar ? "Hangar95" : "Ruins95";
        // The bundle's file name is built from the asset index of the skybox name.
        string file = "A2FR_Resource_" + AssetLoading.GetAssetIdxForName(name) + ".unity3d";
        string root = System.AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "stubs", "storage"))) root = Path.GetDirectoryName(root);
        // Overwrite is on, so a copy left by an earlier test is replaced.
        File.Copy(Path.Combine(root, "stubs", "storage", "bundles", "ver3", file), Path.Combine(Application.persistentDataPath, file), true);
    }

    /// <summary>
    /// Both are looked up on every access, so they follow a reloaded scene; both components sit on
    /// "Game Controls".
    /// </summary>
    public static ControlScript Controls { get { return GameObject.Find("Game Controls").GetComponent<ControlScript>(); } }
    public static LevelSettings Settings { get { return GameObject.Find("Game Controls").GetComponent<LevelSettings>(); } }

    /// <summary>Drags a level settings slider (0: the upper, 1: the lower) to a value.</summary>
    public static void Slide(Runner r, int slider, float value, float min, float max)
    {
        // Presses at the slider's centre, drags to the x that value takes on a straight scale from
        // min to max, then releases. For example, 25 on 5..50 gives (25 - 5) / 45 = 0.44 of the
        // width; a value outside min..max lands outside the rect.
        Rect rect = slider == 0 ? Settings.LevelSetSliderRect : Settings.LevelSetSlider2Rect;
        float y = rect.y + rect.height / 2;
        r.Press(rect.center.x, y);
        r.Move(rect.x + (value - min) / (max - min) * rect.width, y);
        r.Release();
    }

    /// <summary>OK on the level settings, and the one-second delay before shooting.</summary>
    public static void Start(Runner r)
    {
        r.Tap("OK");
        // 1.2 s covers the one-second delay with a margin.
        r.Wait(1.2f);
    }

    public static void TapButton(Runner r, string name)
    {
        // Taps the centre of the button's adjusted rect, so it follows the button's position on
        // screen.
        Rect b = GameObject.Find(name).GetComponent<myButton>().myAdjustedRec;
        r.Tap(b.x + b.width / 2, b.y + b.height / 2);
    }
}

public class RangeTests
{
    [Fact]
    public void LoadingARangeDrawsTheWeaponPutsTheSkyboxOnAndShowsItsSettings()
    {
        // Row 1 is the Colt1911 and slot 0 the desert.
        Runner r = Range.ThroughMenu(1, 0);
        Assert.Equal("Firing Range", Application.loadedLevelName);
        Assert.Equal("Desert95_front", RenderSettings.skybox.GetTexture("_FrontTex").name);
        Assert.Equal("Colt1911", ControlScript.gCurrWeaponScript.name);
        Assert.NotNull(GameObject.Find("Colt1911"));
        // Only the chosen weapon's object exists in the scene.
        Assert.Null(GameObject.Find("AK107 PSO"));
        Assert.True(r.Shows("No time limit, but only 10 rounds. Make them count!"));
        Assert.NotNull(r.Find("Current distance: 10 m"));
    }

    [Fact]
    public void AnotherRangeTakesItsSkyboxFromTheSavedBundle()
    {
        Runner r = Range.ThroughMenu(0, 2);
        Assert.Equal("AK107 PSO", ControlScript.gCurrWeaponScript.name);
        Assert.Equal("Hangar95_front", RenderSettings.skybox.GetTexture("_FrontTex").name);
        // The texture differs from the built-in resource, so it came from the bundle, and the
        // skybox plane material uses the very same texture.
        Assert.NotSame(Resources.Load("Skyboxes/Hangar95/Hangar95_front", typeof(Texture2D)), RenderSettings.skybox.GetTexture("_FrontTex"));
        Assert.Same(RenderSettings.skybox.GetTexture("_FrontTex"), Range.Controls.SkyboxPlaneMat.GetTexture("_MainTex"));
        Assert.True(Range.Controls.skyboxesLoaded);
        Assert.NotNull(r.Find("Targets to show: 30"));
    }

    [Fact]
    public void DesertDistanceSetsTheTargetAndTheMultiplier()
    {
        Runner r = Range.Open();
        // At 25 m the multiplier is x 1.57 with the target at z 25.5; at 10 m it drops to x 0.75.
        Range.Slide(r, 0, 25, 5, 50);
        Assert.NotNull(r.Find("Current distance: 25 m"));
        Assert.NotNull(r.Find("Total score multiplier: x 1.57"));
        Assert.Equal(25.5f, Range.Controls.targetMain.transform.position.z, 1);
        Range.Slide(r, 0, 10, 5, 50);
        Assert.NotNull(r.Find("Total score multiplier: x 0.75"));
    }

    [Fact]
    public void TajikistanSpeedAndTimeMultiply()
    {
        Runner r = Range.Open("M4A1", gameLevels.levelTajikistan);
        Assert.True(r.Shows("What score can you get within a given time?"));
        Assert.NotNull(r.Find("Target speed: 50%"));
        // At 45 s the time factor is x 1.50 and at 120 s it is x 0.25; with time still at 45 s, a
        // speed of 500% gives a total of x 7.50.
        Range.Slide(r, 1, 45, 30, 120);
        Assert.NotNull(r.Find("Total time: 45 s"));
        Assert.NotNull(r.Find("(Score x 1.50)"));
        Range.Slide(r, 0, 500, 25, 500);
        Assert.NotNull(r.Find("Target speed: 500%"));
        Assert.NotNull(r.Find("Total score multiplier: x 7.50"));
        Range.Slide(r, 1, 120, 30, 120);
        Assert.NotNull(r.Find("(Score x 0.25)"));
    }

    [Fact]
    public void HangarAndRuinsTargetsAndRaisedTimeMultiply()
    {
        Runner r = Range.Open("M4A1", gameLevels.levelHangar);
        // Hangar with 10 targets and 9 s of raised time totals x 0.60; Ruins starts at 50 targets,
        // and its raised-time slider runs 1..7, with 1 s giving x 5.00.
        Range.Slide(r, 0, 10, 10, 100);
        Range.Slide(r, 1, 9, 1, 9);
        Assert.NotNull(r.Find("Targets to show: 10"));
        Assert.NotNull(r.Find("Target raised time: 9.00 s"));
        Assert.NotNull(r.Find("Total score multiplier: x 0.60"));
        Assert.Equal(10, Range.Settings.maxTargetsToShow);

        r = Range.Open("M4A1", gameLevels.levelRuins);
        Assert.NotNull(r.Find("Targets to show: 50"));
        Range.Slide(r, 1, 1, 1, 7);
        Assert.NotNull(r.Find("Total score multiplier: x 5.00"));
    }

    [Fact]
    public void SandboxScoresAtOneWithoutLimits()
    {
        Runner r = Range.Open("M4A1", gameLevels.levelTajikistan);
        Range.Slide(r, 1, 45, 30, 120);
        // Sandbox hides the time line the slider had set and shows a multiplier of x 1.00.
        r.Tap("SANDBOX MODE OFF");
        r.Wait(0.5f);
        Assert.True(LevelSettings.isSandbox);
        Assert.True(r.Shows("Unlimited time and ammo... Have fun!"));
        Assert.True(r.Shows("Note: Your score / achievements won't be stored / submitted."));
        Assert.NotNull(r.Find("Total score multiplier: x 1.00 [SANDBOX MODE]"));
        Assert.Null(r.Find("Total time: 45 s"));
        Range.Start(r);
        // -1 in maxBulletsToUse means no round limit, as the sandbox text promises, and the
        // countdown stays frozen through two seconds.
        Assert.Equal(-1, Range.Controls.maxBulletsToUse);
        float left = ControlScript.curCDTime;
        r.Wait(2f);
        Assert.Equal(left, ControlScript.curCDTime);
        Assert.False(r.Shows("TIME LEFT"));
    }

    [Fact]
    public void ValuesAreLockedAfterOk()
    {
        Runner r = Range.Open();
        Range.Slide(r, 0, 25, 5, 50);
        // Once OK is pressed, restart brings back the settings with the distance marked LOCKED,
        // and dragging the slider no longer changes it.
        Range.Start(r);
        Range.TapButton(r, "myPauseButton");
        r.Tap("RESTART");
        r.Wait(0.2f);
        Assert.NotNull(r.Find("Current distance: 25 m (LOCKED)"));
        Range.Slide(r, 0, 50, 5, 50);
        Assert.NotNull(r.Find("Current distance: 25 m (LOCKED)"));
    }

    [Fact]
    public void CareerTaskShowsTheOrdersWithTheStepsValues()
    {
        // Step 2's orders come with their own values: x 2.50, no sandbox button, and the target at
        // z 40.5.
        Runner r = Range.Career(2);
        Assert.Equal("AK107 PSO", ControlScript.gCurrWeaponScript.name);
        Assert.True(r.Shows("YOUR CURRENT ORDERS"));
        Assert.True(r.Shows(CareerTexts.soldierTexts[2]));
        Assert.NotNull(r.Find("Total score multiplier: x 2.50"));
        Assert.Null(r.Find("SANDBOX MODE OFF"));
        Assert.Equal(40.5f, Range.Controls.targetMain.transform.position.z, 1);
    }

    [Fact]
    public void CareerStepsSetTheirRoundLimits()
    {
        string data = Game.NewData();
        // Each step is written after a start from the same folder and read by the Open that
        // follows.
        Game.Start(data);
        PlayerPrefs.SetInt("CareerCurrState", 3);
        Runner r = Range.Open("G36K", gameLevels.levelTajikistan, career: true, data: data);
        Range.Start(r);
        // Step 3 gives a timed round, with 57 to 59 s left just after the start delay.
        Assert.InRange(ControlScript.curCDTime, 57f, 59f);

        Game.Start(data);
        PlayerPrefs.SetInt("CareerCurrState", 4);
        r = Range.Open("G36K", gameLevels.levelHangar, career: true, data: data);
        Range.Start(r);
        // Step 4 shows 30 targets with no round limit.
        Assert.Equal(30, Range.Settings.maxTargetsToShow);
        Assert.Equal(-1, Range.Controls.maxBulletsToUse);
    }

    [Fact]
    public void OkStartsTheRoundAfterTheDelay()
    {
        Runner r = Range.Open();
        r.Tap("OK");
        // Right after OK the no-shoot cooldown is above 0.9 s; by 1.2 s it is 0 and the round is
        // live with 10 rounds.
        Assert.True(Range.Controls.noShootCD > 0.9f);
        r.Wait(1.2f);
        Assert.True(ControlScript.readyToShoot);
        Assert.False(ControlScript.gameButtonsDisabled);
        Assert.True(GameObject.Find("myPauseButton").guiTexture.enabled);
        Assert.Equal(0f, Range.Controls.noShootCD);
        Assert.Equal(10, Range.Controls.maxBulletsToUse);
        Assert.Equal(0, ControlScript.curScore);
        Assert.True(r.Shows("ROUNDS LEFT: 10"));
        Assert.True(r.Shows("Tap anywhere to shoot."));
        Assert.NotNull(r.Find("SCORE: 0"));
    }

    [Fact]
    public void ANewRoundResetsScoreBulletsAndHits()
    {
        Runner r = Range.Open();
        Range.Start(r);
        // Nonzero values are planted so the restart has something to reset.
        ControlScript.curScore = 12;
        ControlScript.targetHitsCount = 3;
        Range.Controls.totalBulletsFired = 4;
        Range.Controls.consecGoodShotsCount = 2;
        Range.TapButton(r, "myPauseButton");
        r.Tap("RESTART");
        Range.Start(r);
        Assert.Equal(0, ControlScript.curScore);
        Assert.Equal(0, ControlScript.targetHitsCount);
        Assert.Equal(0, Range.Controls.totalBulletsFired);
        Assert.Equal(0, Range.Controls.consecGoodShotsCount);
        // The new round also refills the weapon to 10 rounds.
        Assert.Equal(10, ControlScript.gCurrWeaponScript.ammoRoundsLeft);
    }

    [Fact]
    public void TheCalibrationHintShowsOnce()
    {
        Runner r = Range.Open();
        Range.Start(r);
        Assert.True(r.Shows("Tap anywhere to shoot."));
        // The hint is gone within 10 s and does not come back after a restart in the same session.
        r.Wait(10f);
        Assert.False(r.Shows("Tap anywhere to shoot."));
        Range.TapButton(r, "myPauseButton");
        r.Tap("RESTART");
        r.Wait(0.2f);
        Range.Start(r);
        Assert.False(r.Shows("Tap anywhere to shoot."));
    }

    [Fact]
    public void TajikistanCountsDownAndEndsTheRound()
    {
        Runner r = Range.Open("M4A1", gameLevels.levelTajikistan);
        // A 30 s round shows 0:29 just after the delay and ends 29 s later.
        Range.Slide(r, 1, 30, 30, 120);
        Range.Start(r);
        Assert.True(r.Shows("TIME LEFT: 0:29"));
        r.Wait(29f);
        Assert.False(ControlScript.readyToShoot);
        Assert.True(Range.Controls.showChallengeEndScreen);
    }

    [Fact]
    public void HangarCountsTheTargetsToGo()
    {
        Runner r = Range.Open("M4A1", gameLevels.levelHangar);
        Range.Slide(r, 0, 10, 10, 100);
        Range.Start(r);
        // Targets start down with no bullet limit, and within 6 s at least one has been shown.
        Assert.True(ControlScript.targetsStartDown);
        Assert.Equal(-1, Range.Controls.maxBulletsToUse);
        r.Wait(6f);
        Assert.True(r.Shows("TARGETS TO GO: "));
        Assert.True(Range.Settings.targetsShownCount >= 1);
    }

    [Fact]
    public void BackLeavesForTheMapThroughTheEmptyScene()
    {
        Runner r = Range.ThroughMenu(0, 0);
        // Back is tapped on the level settings once the screen has settled; it starts the fade,
        // and by 4 s the menu is back at the map.
        r.Wait(5f);
        r.Tap("BACK");
        r.Wait(0.5f);
        Assert.Equal(1f, ControlScript.levelFadeInAlpha);
        r.Wait(4f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(menuStates.SR_MAP, Menu.menuState);
        Assert.Equal(0, PersDataHolder.isLoadingLvlNum);
        // Prefs_ReturnFromFR is stored as the string "false", not as a bool.
        Assert.Equal("false", PlayerPrefs.GetString("Prefs_ReturnFromFR"));
    }

    [Fact]
    public void BackFromACareerTaskOpensTheCareer()
    {
        Runner r = Range.Career(0);
        r.Wait(5f);
        r.Tap("BACK");
        r.Wait(4.5f);
        Assert.Equal("Menu", Application.loadedLevelName);
        // Leaving a career task returns to the career overlay rather than the map.
        Assert.Equal(overlays.OVER_CAREER, GameObject.Find("Menu Controls").GetComponent<MenuBarGUI>().curOverlay);
    }

    [Fact]
    public void SettingsStoredElsewhereAreReadAtStart()
    {
        string data = Game.NewData();
        Game.Start(data);
        // These prefs are written from a start in the same folder before Open, so the range reads
        // them at start.
        PlayerPrefs.SetInt("WeaponIsHQ", 1);
        PlayerPrefs.SetInt("ShowInstructor", 0);
        PlayerPrefs.SetFloat("AdjSensTilt", 1.5f);
        PlayerPrefs.SetFloat("AdjSensDrag", 3f);
        Range.Open(data: data);
        ControlScript c = Range.Controls;
        Assert.Equal(1, c.weapIsHighQualityStg);
        Assert.Equal("Mobile/Bumped Specular (1 Directional Light)", c.resWeaponModel.renderer.material.shader.name);
        Assert.False(GameObject.Find("Soldier/soldier model").renderer.enabled);
        Assert.Equal(1.5f, ControlScript.gShooterCamScript.tiltSensitAdj);
        Assert.Equal(3f, ControlScript.gShooterCamScript.dragSensitAdj);
    }

    [Fact]
    public void UnsetSettingsAreAutomaticWithFullSensitivity()
    {
        Range.Open();
        ControlScript c = Range.Controls;
        // Unset settings read as -1, meaning automatic; the shading then follows CanRunHighQ and
        // both sensitivities are 1.
        Assert.Equal(-1, c.weapIsHighQualityStg);
        Assert.Equal(-1, c.soldierShownStg);
        Assert.Equal(c.CanRunHighQ(), c.weapIsHighQuality);
        Assert.Equal(1f, ControlScript.gShooterCamScript.tiltSensitAdj);
        Assert.Equal(1f, ControlScript.gShooterCamScript.dragSensitAdj);
    }
}
