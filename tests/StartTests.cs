// Issue "Start": the first launch, a second launch, the intro, the quit dialog.
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchSetsStatesAndContinueShowsTheIntro()
    {
        // A launch on fresh data first offers the download of extra assets.
        Runner r = Game.Start();
        r.Wait(0.5f);
        Assert.True(r.Shows("download additional game assets"));
        // Assets that come with the game are INTEGRAL, while AKM starts as MISSING_BOUGHT.
        Assert.Equal(resourceState.RES_STATE_INTEGRAL, ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("Colt1911")]);
        Assert.Equal(resourceState.RES_STATE_INTEGRAL, ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("Desert95")]);
        Assert.Equal(resourceState.RES_STATE_MISSING_BOUGHT, ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("AKM")]);
        r.Tap("CONTINUE");
        r.Wait(1f);
        // CONTINUE leads to the intro state and its screen.
        Assert.Equal(menuStates.GAME_INTRO, Menu.menuState);
        Assert.NotNull(r.Find("introBcg"));
        Assert.NotNull(r.Find("{myButtonWeaponsStyle}"));
    }

    [Fact]
    public void ASecondLaunchGoesStraightToTheIntroWithTheKeptSettings()
    {
        string data = Game.NewData();
        // A first run to the intro writes the stored states that are edited below.
        Game.ToIntro(data);
        PlayerPrefs.SetInt("SFXEnabled", 0);
        // states stored by a version with 50 assets: the later ones start missing
        PlayerPrefs.SetString("ResManager_ResourcesState", PlayerPrefs.GetString("ResManager_ResourcesState").Substring(0, 50));
        Runner r = Game.Start(data);
        r.Wait(1f);
        // A second launch shows no CONTINUE prompt.
        Assert.Null(r.Find("CONTINUE"));
        Assert.NotNull(r.Find("introBcg"));
        // Index 100 lies beyond the 50 stored digits, so it starts as MISSING_BOUGHT.
        Assert.Equal(resourceState.RES_STATE_MISSING_BOUGHT, ResourceManager.resourceItems[100]);
        Assert.True(ResourceManager.allowDownload);
        // The SFX setting turned off before the launch is kept, and music stays on.
        Assert.False(PersDataHolder.SFXEnabled);
        Assert.True(PersDataHolder.musicEnabled);
    }
}
