// Issue "Career screen and achievements", driven through the Menu scene as a user would: the
// bar's career button opens and closes the overlay; the stats panel and Play are buttons on it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CareerTests
{
    /// <summary>
    /// Each access looks the object up by name. After Game.Start loads a new game, these two
    /// properties therefore reach the new scene's components, not ones left from an earlier launch.
    /// </summary>
    static Achievements Achievements { get { return GameObject.Find("Menu Controls").GetComponent<Achievements>(); } }
    static PersDataHolder Holder { get { return GameObject.Find("Pers Data Holder").GetComponent<PersDataHolder>(); } }

    /// <summary>
    /// Same steps as Game.ToIntro, but a test can start offline. CONTINUE is tapped only when the
    /// first-run screen shows it, so a relaunch on an existing data folder passes straight through.
    /// </summary>
    static Runner Launch(string data, bool online = true)
    {
        Runner r = Game.Start(data, online: online);
        r.Wait(0.5f);
        if (r.Find("CONTINUE") != null) r.Tap("CONTINUE");
        r.Wait(1f);
        return r;
    }

    static Runner OpenCareer(Runner r)
    {
        // The bar's career button toggles the overlay, so each call opens it when closed and
        // closes it when open. The short wait lets the new state draw.
        r.Tap("{myButtonAchievStyle}");
        r.Wait(0.2f);
        return r;
    }

    static void FramesUntil(Runner r, string scene)
    {
        // Polls for at most 200 frames, then asserts. A load that never happens fails with the
        // expected and actual scene names instead of hanging.
        for (int i = 0; i < 200 && Application.loadedLevelName != scene; i++) r.Frames(1);
        Assert.Equal(scene, Application.loadedLevelName);
    }

    /// <summary>
    /// Console.Error is redirected while run executes, because that is where the plugin lines are
    /// written. The old writer comes back in finally, so a failing action does not leave the
    /// redirect in place for later tests.
    /// </summary>
    static string PluginLog(Action run)
    {
        TextWriter old = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        try { run(); }
        finally { Console.SetError(old); }
        return log.ToString();
    }

    [Fact]
    public void ViewingAWeaponCountsTowardWeaponExpertAndSurvivesARestart()
    {
        string data = Game.NewData();
        Runner r = MenuTests.ToList(data);
        r.Tap(500, 153 + 182 + 90);  // Colt1911, the second weapon of the list
        r.Wait(0.6f);
        // Index 1 is the second list row. The prefs string keeps one character per weapon, so
        // "01000" shows the view saved at once.
        Assert.Equal(1, Achievements.WeaponsChecked[1]);
        Assert.StartsWith("01000", PlayerPrefs.GetString("Achievement_weapChecked"));
        // Relaunching on the same data folder shows the flags are read back: 66 entries, with only
        // index 1 marked.
        Game.Start(data);
        Assert.Equal(66, Achievements.WeaponsChecked.Length);
        Assert.Equal(1, Achievements.WeaponsChecked[1]);
        Assert.Equal(0, Achievements.WeaponsChecked[0]);
    }

    [Fact]
    public void AnUnlockIsShownStoredAndSubmittedOnceOnline()
    {
        string data = Game.NewData();
        Game.Start(data);
        // The string has 66 characters. Index 0, the first list row, is unviewed and indices 1 to
        // 19 are viewed, so one more view makes twenty.
        PlayerPrefs.SetString("Achievement_weapChecked", "0" + new string('1', 19) + new string('0', 46));
        // The game is offline here, so the unlock can be recorded but not submitted.
        Runner r = Launch(data, online: false);
        r.Tap(512, 440);
        r.Wait(1f);
        r.Tap(500, 243);  // AK107 PSO, the twentieth weapon viewed
        r.Wait(0.3f);
        Assert.True(r.Shows("Achievement Weapon Expert UNLOCKED!"));
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_2_done"));
        Assert.Equal(0, PlayerPrefs.GetInt("Achievement_2_submited"));
        // Relaunching online submits the pending unlock and sets the submitted flag. The third
        // launch at 80 must not submit it again.
        string log = PluginLog(() => Launch(data));
        Assert.Contains("[Plugin] OF_UnlockAchievement 1002", log);
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_2_submited"));
        Assert.True(Achievements.ACH_WEAPON_EXPERT.isDone);
        Assert.DoesNotContain("OF_UnlockAchievement", PluginLog(() => Launch(data)));
    }

    [Fact]
    public void ACountAchievementKeepsItsProgressAndIsSubmittedAtOnceOnline()
    {
        string data = Game.NewData();
        Game.Start(data);
        // Progress is saved, so it reads back as 999 after the relaunch at 89. One further step
        // then completes the achievement and, since the game is online by default, submits it
        // straight away.
        Achievements.RefreshAchievement(Achievements.ACH_BULLET_STORM, 999);
        Game.Start(data);
        Assert.Equal(999, Achievements.ACH_BULLET_STORM.progress);
        string log = PluginLog(() => Achievements.RefreshAchievement(Achievements.ACH_BULLET_STORM, 1));
        Assert.Contains("[Plugin] OF_UnlockAchievement 1003", log);
        Assert.True(Achievements.ACH_BULLET_STORM.submited);
    }

    [Fact]
    public void CareerShowsOrdersRanksAndStatsAndItsButtonClosesIt()
    {
        string data = Game.NewData();
        Game.Start(data);
        // CareerCurrState picks the order text, Pref_CareerRank the ranks listed, and the Career*
        // counters the stats panel.
        PlayerPrefs.SetInt("CareerCurrState", 4);
        PlayerPrefs.SetInt("Pref_CareerRank", 3);
        PlayerPrefs.SetInt("CareerShotsCount", 200);
        PlayerPrefs.SetInt("CareerHitCount", 37);
        PlayerPrefs.SetInt("CareerShootTime", 3725);
        PlayerPrefs.SetInt("CareerRunCountLevel1", 3);
        PlayerPrefs.SetInt("CareerUseCountWeapon" + AssetLoading.GetAssetIdxForName("AK74 Cobra"), 2);
        Runner r = Launch(data);
        // The bar button glows until the career has been opened once. Opening it sets
        // Pref_CareerEntered, and the glow is gone once the overlay closes again.
        Assert.NotNull(r.Find("careerGlowTexture"));
        OpenCareer(r);
        Assert.True(r.Shows("You've just made it through the trial of fire"));
        // The three rank names are matched by where they are drawn in the last GUI frame: x 115,
        // one label every 32 px starting at y 670.
        Assert.Equal(new[] { "Specialist", "Private First Class", "Private II" },
            new[] { 670, 702, 734 }.Select(y => GUI.lastFrame.Single(d => d.rect.x == 115 && d.rect.y == y).text));
        Assert.NotNull(r.Find("200"));
        // 3725 s is 1 hour (3600 s), and the 125 s left give 2 minutes, drawn as "1:02".
        Assert.NotNull(r.Find("1:02"));
        // 37 hits out of 200 shots is 18.50 %.
        Assert.NotNull(r.Find("18.50%"));
        // The most-run range is named: CareerRunCountLevel1 set to 3 gives Plains. The most-used
        // weapon, AK74 Cobra, is named as well.
        Assert.NotNull(r.Find("Plains"));
        Assert.NotNull(r.Find("AK74 Cobra"));
        Assert.NotNull(r.Find("Cobra   "));
        // A second tap of the same button closes the overlay.
        OpenCareer(r);
        Assert.Null(r.Find("CAREER STATS"));
        Assert.Null(r.Find("careerGlowTexture"));
        Assert.Equal(1, PlayerPrefs.GetInt("Pref_CareerEntered"));
    }

    [Fact]
    public void ShootingTimeReadsDashUnderAMinuteOrHoursAndMinutes()
    {
        Runner r = Game.ToIntro();
        // With no stats yet, the shooting time reads " - " and the accuracy "0.00%".
        Assert.NotNull(OpenCareer(r).Find(" - "));
        Assert.NotNull(r.Find("0.00%"));
        // The overlay is closed before each change and reopened after it, because the new value is
        // expected only once it opens again.
        OpenCareer(r);
        PlayerPrefs.SetInt("CareerShootTime", 59);
        // 59 s is under a minute. At 137, 7260 s is 2 hours plus 60 s, which reads "2:01".
        Assert.NotNull(OpenCareer(r).Find(" < 1 minute"));
        OpenCareer(r);
        PlayerPrefs.SetInt("CareerShootTime", 7260);
        Assert.NotNull(OpenCareer(r).Find("2:01"));
    }

    [Fact]
    public void TappingTheStatsAsksToResetThemNoKeepsAndYesZeroes()
    {
        Runner r = Game.ToIntro();
        PlayerPrefs.SetInt("CareerShotsCount", 200);
        PlayerPrefs.SetInt("CareerShootTime", 3725);
        PlayerPrefs.SetInt("CareerRunCountLevel2", 1);
        OpenCareer(r);
        // Tapping the stats panel asks for confirmation before anything is reset.
        r.Tap(480, 600);
        r.Frames(1);
        Assert.True(r.Shows("Are you sure you want to reset these stats?"));
        r.Tap("NO");
        Assert.NotNull(r.Find("200"));
        r.Tap(480, 600);
        r.Frames(1);
        // YES zeroes the shot count, the shooting time and the range run counts. No range is named
        // any more and the time reads " - " again.
        r.Tap("YES");
        Assert.Null(r.Find("200"));
        Assert.NotNull(r.Find("0"));
        Assert.NotNull(r.Find(" - "));
        Assert.Null(r.Find("Hangar"));
        Assert.Equal(0, PlayerPrefs.GetInt("CareerRunCountLevel2"));
    }

    [Fact]
    public void PlayStoresTheTaskAndLoadsTheRangeWithTheWeaponNamedAsItsAsset()
    {
        Runner r = Game.ToIntro();
        // Order 1 is a task with the MK16 Short Holo Lamp on the desert range, and Play stores
        // that pair in the holder.
        PlayerPrefs.SetInt("CareerCurrState", 1);
        OpenCareer(r);
        r.Tap("{playButtStyle}");
        FramesUntil(r, "Empty Scene");
        int weapon = AssetLoading.GetAssetIdxForName("MK16 Short Holo Lamp");
        // The holder keeps the weapon name without an extension; adding ".prefab" must give the
        // weapon's asset list entry.
        Assert.Equal(Holder.selectedWeaponName + ".prefab", AssetLoading.AssetList[weapon]);
        Assert.Equal(gameLevels.levelDesert, Holder.curLevel);
        Assert.True(PersDataHolder.isCareerTask);
        // WillOpenCareer makes the Menu reopen the career on return. Play also counts one use of
        // the weapon and one run of level 0, the desert.
        Assert.Equal(1, PlayerPrefs.GetInt("WillOpenCareer"));
        Assert.Equal(1, PlayerPrefs.GetInt("CareerUseCountWeapon" + weapon));
        Assert.Equal(1, PlayerPrefs.GetInt("CareerRunCountLevel0"));
    }

    [Fact]
    public void PlayNeedsTheTasksWeaponAndRangeDownloadedFirst()
    {
        Runner r = Game.ToIntro();
        PlayerPrefs.SetInt("CareerCurrState", 3);
        OpenCareer(r);
        // Order 3 needs G36K and Plains. The weapon is checked first, and the range message
        // appears only once the weapon is marked present.
        r.Tap("{playButtStyle}");
        Assert.True(r.Shows("Weapon G36K has to be downloaded first."));
        ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("G36K")] = resourceState.RES_STATE_PRESENT_BOUGHT;
        r.Tap("{playButtStyle}");
        Assert.True(r.Shows("Firing range Plains has to be downloaded first."));
        r.Wait(0.5f);
        // Neither refusal leaves the Menu or sets the return flag.
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(0, PlayerPrefs.GetInt("WillOpenCareer"));
    }

    [Fact]
    public void ReturningFromACareerTaskOpensTheCareerByItselfOnce()
    {
        Runner r = Game.ToIntro();
        r.Wait(9f);  // a later scene load, not the launch, keeps the flag
        OpenCareer(r);
        r.Tap("{playButtStyle}");
        FramesUntil(r, "Empty Scene");
        PersDataHolder.isLoadingLvlNum = 0;  // the range leaving, as its controller does
        // Loading the range scene again with isLoadingLvlNum at 0 leads back to the Menu. The Menu
        // then opens the career by itself and clears the flag.
        Application.LoadLevel("Empty Scene");
        FramesUntil(r, "Menu");
        r.Wait(1f);
        Assert.NotNull(r.Find("CAREER STATS"));
        Assert.Equal(0, PlayerPrefs.GetInt("WillOpenCareer"));
        // After closing the career, the same round trip shows no career, because the flag was used
        // up.
        OpenCareer(r);
        Application.LoadLevel("Empty Scene");
        FramesUntil(r, "Menu");
        r.Wait(1f);
        Assert.Null(r.Find("CAREER STATS"));
    }

    [Fact]
    public void AtTheLastStepThereIsNoPlayButton()
    {
        Runner r = Game.ToIntro();
        // State 7 is the last order: it shows the closing text and has neither a Play nor a Buy
        // button.
        PlayerPrefs.SetInt("CareerCurrState", 7);
        OpenCareer(r);
        Assert.True(r.Shows("This concludes your basic training."));
        Assert.Null(r.Find("{playButtStyle}"));
        Assert.Null(r.Find("{buyButtStyle}"));
    }

    [Fact]
    public void InTheDemoStepThreeEndsTheDemoAndTheBuyButtonAnswersUnpaid()
    {
        Runner r = MenuTests.DemoToIntro();
        // In the demo, order 3 is where the demo ends: there is no Play button, only Buy.
        PlayerPrefs.SetInt("CareerCurrState", 3);
        OpenCareer(r);
        Assert.True(r.Shows("We sure had fun, soldier."));
        Assert.Null(r.Find("{playButtStyle}"));
        // The buy attempt fails with the store message, makes no BuyFullVersion plugin call and
        // leaves the game unpaid.
        string log = PluginLog(() => r.Tap("{buyButtStyle}"));
        Assert.True(r.Shows("Problem while connecting to Market store"));
        Assert.DoesNotContain("BuyFullVersion", log);
        Assert.False(ResourceManager.gameVerIsFull);
    }
}
