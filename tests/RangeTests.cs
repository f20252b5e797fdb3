// Issue "Range controller, the Firing Range scene and level settings": loading a range, the level
// settings of each range, a career task's orders, the round start, leaving, the stored settings.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Reaching the range as the map does it: the Pers Data Holder gets the weapon and the
/// range (as WeaponMap.LoadSR, or CareerScreen.PressedPlay for a career task), then "Empty Scene"
/// loads the range additively.</summary>
public static class Range
{
    public static Runner Open(string weapon = "AK107 PSO", gameLevels level = gameLevels.levelDesert, bool career = false, string data = null)
    {
        Runner r = Game.ToIntro(data);
        PersDataHolder h = GameObject.Find("Pers Data Holder").GetComponent<PersDataHolder>();
        h.selectedWeaponName = weapon;
        h.curLevel = level;
        PersDataHolder.isLoadingLvlNum = 1;
        PersDataHolder.isCareerTask = career;
        Application.LoadLevel("Empty Scene");
        r.Wait(2f);
        return r;
    }

    public static ControlScript Controls { get { return GameObject.Find("Game Controls").GetComponent<ControlScript>(); } }
    public static LevelSettings Settings { get { return GameObject.Find("Game Controls").GetComponent<LevelSettings>(); } }

    /// <summary>OK on the level settings, and the one-second delay before shooting.</summary>
    public static void Start(Runner r)
    {
        r.Tap("OK");
        r.Wait(1.2f);
    }
}

public class RangeTests
{
    [Fact]
    public void LoadingARangeDrawsTheWeaponPutsTheSkyboxOnAndShowsItsSettings()
    {
        Runner r = Range.Open("Colt1911");
        Assert.Equal("Firing Range", Application.loadedLevelName);
        Assert.Equal("Desert95/front", RenderSettings.skybox.GetTexture("_FrontTex").name);
        Assert.True(Range.Controls.skyboxesLoaded);
        Assert.Equal("Colt1911", ControlScript.gCurrWeaponScript.name);
        Assert.NotNull(GameObject.Find("Colt1911"));
        Assert.Null(GameObject.Find("AK107 PSO"));
        Assert.Null(GameObject.Find("Glock 17"));
        Assert.True(r.Shows("No time limit, but only 10 rounds. Make them count!"));
        Assert.NotNull(r.Find("Current distance: 10 m"));
    }
}
