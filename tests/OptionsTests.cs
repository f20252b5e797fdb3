// Issue "Options, dialogs, messages, pause and the online plugins in the menu": the options
// overlay, the confirm dialogs, messages, the intro's buttons, pause and resume, tracking.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>What the game and the plugin stand-ins print while it is open.</summary>
public sealed class Log : IDisposable
{
    /// <summary>
    /// The writer that was in place when this Log was made; Dispose puts it back, so a Log that is
    /// never disposed leaves later output going into this buffer.
    /// </summary>
    readonly TextWriter old = Console.Error;
    readonly StringWriter text = new StringWriter();
    /// <summary>
    /// Redirection starts here, so only output printed after construction is captured; this is why
    /// the tests create a Log just before the actions whose lines they check.
    /// </summary>
    public Log() { Console.SetError(text); }
    /// <summary>
    /// Returns everything captured so far, so each assert reads the whole text printed since the
    /// Log was made, not only the last call's output.
    /// </summary>
    public override string ToString() { return text.ToString(); }
    public void Dispose() { Console.SetError(old); }
}

/// <summary>
/// Drives the intro menu through a Runner and checks what its options, dialogs and messages leave
/// in PlayerPrefs, on screen and in the captured plugin output.
/// </summary>
public class OptionsTests
{
    /// <summary>
    /// The text raised by the intro's leaderboard spot while the plugin is off; it is used both to
    /// find the label and to raise the message directly.
    /// </summary>
    const string OFDisabled = "OpenFeint is disabled. Enable it in Options menu.";

    /// <summary>
    /// Taps the intro's options button by its style name and waits 0.2 s so the overlay is drawn
    /// before any of its labels are tapped; it returns the same runner so calls can chain.
    /// </summary>
    public static Runner Options(Runner r)
    {
        r.Tap("{myButtonOptStyle}");
        r.Wait(0.2f);
        return r;
    }

    [Fact]
    public void SoundAndMusicToggleAreStoredAndHoldAfterARestart()
    {
        // One data folder serves both starts, so the second ToIntro reads the prefs the first run
        // stored, which is what stands for a restart.
        string data = Game.NewData();
        Runner r = Options(Game.ToIntro(data));
        AudioSource music = GameObject.Find("Music Source").audio;
        Assert.True(music.isPlaying);
        // Each label names the current state, so tapping the ON labels switches both off.
        r.Tap("SOUND EFFECTS: ON");
        r.Tap("MUSIC: ON");
        Assert.False(music.isPlaying);
        // GetInt falls back to 1 here, so a key that was never written fails the test; only a
        // stored 0 passes.
        Assert.Equal(0, PlayerPrefs.GetInt("SFXEnabled", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("musicEnabled", 1));

        // Second run: the OFF labels and the silent music must come from the stored prefs alone.
        r = Options(Game.ToIntro(data));
        Assert.NotNull(r.Find("SOUND EFFECTS: OFF"));
        Assert.NotNull(r.Find("MUSIC: OFF"));
        Assert.False(GameObject.Find("Music Source").audio.isPlaying);
    }

    [Fact]
    public void EnablingOpenFeintForcesItsInitAndPostsTheSavedBests()
    {
        Runner r = Options(Game.ToIntro());
        // These bests are written after the overlay opens but before the toggle, and
        // CloudsScoresUpToDate is 0, so enabling finds unsent bests and posts both.
        PlayerPrefs.SetInt("PersBest_Map0", 1234);
        PlayerPrefs.SetInt("PersBest_Map3", 560);
        PlayerPrefs.SetInt("CloudsScoresUpToDate", 0);
        using (Log log = new Log())
        {
            r.Tap("OPENFEINT DISABLED");
            Assert.Contains("[Plugin] OF_ForceInit False", log.ToString());
            Assert.Contains("[Plugin] OF_PostScore_Desert 1234", log.ToString());
            Assert.Contains("[Plugin] OF_PostScore_Ruins 560", log.ToString());
            // Plains has no stored best here, so no post line is expected for it.
            Assert.DoesNotContain("OF_PostScore_Plains", log.ToString());
        }
        // After posting, CloudsScoresUpToDate is 1 again, so a later enable has nothing left to
        // send.
        Assert.Equal(1, PlayerPrefs.GetInt("OFEnabled"));
        Assert.Equal(1, PlayerPrefs.GetInt("CloudsScoresUpToDate"));
        Assert.NotNull(r.Find("OPENFEINT ENABLED"));
    }

    [Fact]
    public void ScoresUpToDateAreNotPostedAgainAndDisablingStoresIt()
    {
        // CloudsScoresUpToDate is left unset here, and the test expects no post line even though a
        // best is stored.
        Runner r = Options(Game.ToIntro());
        PlayerPrefs.SetInt("PersBest_Map0", 1234);
        using (Log log = new Log())
        {
            r.Tap("OPENFEINT DISABLED");
            Assert.DoesNotContain("OF_PostScore", log.ToString());
        }
        // The same button, now reading ENABLED, switches the plugin off and stores 0.
        r.Tap("OPENFEINT ENABLED");
        Assert.Equal(0, PlayerPrefs.GetInt("OFEnabled"));
        Assert.NotNull(r.Find("OPENFEINT DISABLED"));
    }

    [Fact]
    public void DownloadSwitchTheAssetsLineAndResetGameAssets()
    {
        Runner r = Options(Game.ToIntro());
        // While online with download allowed the line carries no suffix; switching download off
        // adds the suffix to the same counts.
        Assert.NotNull(r.Find("Assets downloaded: 4/113"));
        r.Tap("DOWNLOAD ENABLED");
        Assert.Equal(0, PlayerPrefs.GetInt("Prefs_AllowDownload"));
        Assert.NotNull(r.Find("Assets downloaded: 4/113 (DOWNLOAD DISABLED)"));

        int akm = AssetLoading.GetAssetIdxForName("AKM");
        // Marking a bought asset as present gives the reset something to turn back into missing.
        ResourceManager.resourceItems[akm] = resourceState.RES_STATE_PRESENT_BOUGHT;
        r.Tap("RESET GAME ASSETS");
        // One frame lets the confirm dialog draw before its text is checked.
        r.Frames(1);
        Assert.True(r.Shows("remove game assets and download them again?"));
        r.Tap("YES");
        Assert.False(ConfirmDialog.isActive);
        // After YES the bought asset becomes missing-bought while the integral Colt1911 stays
        // integral.
        Assert.Equal(resourceState.RES_STATE_MISSING_BOUGHT, ResourceManager.resourceItems[akm]);
        Assert.Equal(resourceState.RES_STATE_INTEGRAL, ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("Colt1911")]);
        // The stored state string holds one character per asset, at that asset's index.
        Assert.Equal('3', PlayerPrefs.GetString("ResManager_ResourcesState")[akm]);
    }

    [Fact]
    public void OfflineTheAssetsLineSaysNoConnection()
    {
        // With no connection the start goes through the first screen's CONTINUE instead of
        // ToIntro; each wait lets a screen finish appearing.
        Runner r = Game.Start(online: false);
        r.Wait(0.5f);
        r.Tap("CONTINUE");
        r.Wait(1f);
        Options(r);
        Assert.NotNull(r.Find("Assets downloaded: 4/113 (NO CONNECTION)"));
    }

    [Fact]
    public void ConfirmDialogsForQuitCareerStatsAndForceDownload()
    {
        Runner r = Game.ToIntro();
        // Escape opens the exit question and NO closes it; the next two Escapes open and close it
        // again, so Escape toggles the dialog.
        r.Execute("key Escape");
        Assert.True(r.Shows("exit the game?"));
        r.Tap("NO");
        Assert.False(r.Shows("exit the game?"));
        r.Execute("key Escape");
        r.Execute("key Escape");
        Assert.False(r.Shows("exit the game?"));

        // A nonzero count gives the stats reset something to clear back to 0.
        PlayerPrefs.SetInt("CareerShotsCount", 25);
        r.Tap("{myButtonAchievStyle}");
        r.Wait(0.2f);
        r.Tap("TAP TO RESET");
        r.Frames(1);
        Assert.True(r.Shows("reset these stats?"));
        r.Tap("YES");
        Assert.Equal(0, PlayerPrefs.GetInt("CareerShotsCount"));

        Options(r);
        r.Tap("RESET GAME ASSETS");
        // Escape while the reset-assets dialog is open leaves the question showing; only NO closes
        // it.
        r.Execute("key Escape");
        Assert.True(r.Shows("download them again?"));
        r.Tap("NO");
        Assert.False(ConfirmDialog.isActive);

        // From the options overlay it takes two Escapes before YES answers the exit question and
        // sets quitRequested.
        r.Execute("key Escape");
        r.Execute("key Escape");
        r.Tap("YES");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void AMessageShowsForItsTimeFadesOutAndBackHidesIt()
    {
        Runner r = Game.ToIntro();
        // While the plugin is off, a tap at (95, 650) raises OFDisabled at full alpha straight
        // away.
        r.Tap(95, 650);
        Assert.Equal(1f, r.Find(OFDisabled).alpha);
        // At 4.5 s the message is partly faded, and by 6.5 s it is gone.
        r.Wait(4.5f);
        Assert.InRange(r.Find(OFDisabled).alpha, 0.1f, 0.9f);
        r.Wait(2f);
        Assert.False(r.Shows(OFDisabled));
        r.Tap(95, 650);
        Assert.True(r.Shows(OFDisabled));
        // Escape hides a message that is still showing.
        r.Execute("key Escape");
        Assert.False(r.Shows(OFDisabled));
        // a finger moving on the screen does not hurry a message: after 3 s it still shows in full
        r.Press(400, 220);
        MessageSystem.ShowMessageInst(OFDisabled, 4);
        // x alternates between 400 and 410, so each of the 90 Move calls is a real movement of the
        // pressed finger.
        for (int i = 0; i < 90; i++) r.Move(400 + i % 2 * 10, 220);
        Assert.Equal(1f, r.Find(OFDisabled).alpha);
    }

    [Fact]
    public void AMessageFadesInAndANewOneReplacesIt()
    {
        Runner r = Game.ToIntro();
        MessageSystem.ShowMessage("first", 2f);
        // After two frames ShowMessage is only partway in, unlike the tap above, which shows at
        // full alpha at once.
        r.Frames(2);
        Assert.InRange(r.Find("first").alpha, 0.01f, 0.5f);
        r.Wait(1f);
        // By one second later the fade-in has finished and alpha is 1.
        Assert.InRange(r.Find("first").alpha, 0.999f, 1.001f);
        MessageSystem.ShowMessage("second", 2f);
        r.Frames(1);
        // A new message replaces the old one within a frame, without waiting for it to fade.
        Assert.False(r.Shows("first"));
        Assert.True(r.Shows("second"));
    }

    [Fact]
    public void IntroLeaderboardNeedsOpenFeintAndTheLinksOpenTheirPages()
    {
        Runner r = Game.ToIntro();
        // This first tap proves the spot is gated; the plugin is then enabled in options and Back
        // returns to the intro so its buttons are live again.
        r.Tap(95, 650);
        Assert.True(r.Shows(OFDisabled));
        Options(r).Tap("OPENFEINT DISABLED");
        r.Tap("{myButtonBackStyle}");
        r.Wait(0.2f);
        using (Log log = new Log())
        {
            // The five taps each open one page or the dashboard; all lines are checked together,
            // so their order is not tested.
            r.Tap(95, 650);
            r.Tap(225, 650);
            r.Tap(822, 227);
            r.Tap(815, 650);
            r.Tap(935, 650);
            Assert.Contains("[Plugin] OF_OpenDashboard", log.ToString());
            Assert.Contains("OpenURL: http://social.example/pages/studio-page", log.ToString());
            Assert.Contains("OpenURL: http://www.publisher.example/", log.ToString());
            Assert.Contains("OpenURL: http://social.example/pages/game-page", log.ToString());
            Assert.Contains("OpenURL: http://microblog.example/publisher", log.ToString());
        }
    }

    [Fact]
    public void PauseEndsTheSessionMutesAndHidesTheCameraAndResumeUndoesIt()
    {
        Runner r = Game.ToIntro();
        AudioSource music = GameObject.Find("Music Source").audio;
        using Log log = new Log();
        r.Execute("pause");
        Assert.Contains("[Flurry] onEndSession", log.ToString());
        Assert.False(music.isPlaying);
        // Pause shrinks the main camera's viewport width to 0 and resume sets it back to 1.
        Assert.Equal(0f, Camera.main.rect.width);
        r.Execute("resume");
        Assert.Contains("[Flurry] onStartSession", log.ToString());
        Assert.True(music.isPlaying);
        Assert.Equal(1f, music.volume);
        Assert.Equal(1f, Camera.main.rect.width);
        // Half a second after a short pause the menu is still at the intro, so only a long pause
        // reloads it.
        r.Wait(0.5f);
        Assert.Equal(menuStates.GAME_INTRO, Menu.menuState);
    }

    [Fact]
    public void OnTheDesktopPauseOnlyEndsTheSession()
    {
        // On a Windows player pause ends the session but leaves the music and the camera as they
        // were.
        Runner r = Game.Start(platform: RuntimePlatform.WindowsPlayer);
        r.Wait(0.5f);
        r.Tap("CONTINUE");
        r.Wait(1f);
        AudioSource music = GameObject.Find("Music Source").audio;
        using Log log = new Log();
        r.Execute("pause");
        Assert.Contains("[Flurry] onEndSession", log.ToString());
        Assert.True(music.isPlaying);
        Assert.Equal(1f, Camera.main.rect.width);
    }

    [Fact]
    public void AResumeAfterMoreThanFiveMinutesReloadsTheMenu()
    {
        Runner r = Game.ToIntro();
        // Destroyed Unity objects compare as false, so Assert.True(bar) shows the bar survived and
        // Assert.False(bar) shows the reload destroyed it.
        MenuBarGUI bar = (MenuBarGUI)UnityEngine.Object.FindObjectOfType(typeof(MenuBarGUI));
        // a resume with no pause before it, as sent when the game starts, reloads nothing
        r.Execute("resume");
        r.Wait(0.2f);
        Assert.True(bar);
        r.Execute("pause");
        // five minutes of game time cannot pass in a test: the pause is dated back instead
        typeof(MenuBarGUI).GetField("pauseTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bar, DateTime.UtcNow.AddSeconds(-301));
        r.Execute("resume");
        r.Wait(0.2f);
        Assert.False(bar);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void AfterTheIntroAppearsGameStartedIsTracked()
    {
        using Log log = new Log();
        Runner r = Game.ToIntro();
        Assert.Contains("[Plugin] FlurryAndroid_Init", log.ToString());
        // The Game Started event arrives within 4 s after the intro, sent to both trackers.
        r.Wait(4f);
        Assert.Contains("[Plugin] FlurryAndroid_LogBasicEvent Game Started", log.ToString());
        Assert.Contains("[Plugin] Localytics_LogBasicEvent Game Started", log.ToString());
    }
}
