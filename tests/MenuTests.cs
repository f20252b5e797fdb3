// Issue "Weapon list, weapon info, 3D preview, help and the range map", driven through the Menu
// scene as a user would: rows are 179 px high with 3 px between them, the first at y 153.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Looked up by name on each access, so it finds the Menu of whichever scene is loaded now.
    /// </summary>
    static Menu List { get { return GameObject.Find("Menu Controls").GetComponent<Menu>(); } }
    /// <summary>
    /// The centre of a list row with no scroll. Rows are 182 px apart and 90 px is about half the
    /// 179 px row height, so row 1 gives 153 + 182 + 90 = 425.
    /// </summary>
    static float RowY(int row) { return 153 + row * 182 + 90; }

    /// <summary>
    /// The intro button at (512, 440) opens the weapon list.
    /// </summary>
    public static Runner ToList(string data = null)
    {
        Runner r = Game.ToIntro(data);
        r.Tap(512, 440);
        r.Wait(1f);
        return r;
    }

    /// <summary>The demo build, reached only here: the flag is cleared before the Menu scene that is
    /// then loaded starts (the launch has run one frame, whose full-version mark is undone).</summary>
    public static Runner DemoToIntro(bool online = true)
    {
        Runner r = Game.Start(online: online);
        IntroMenu.isTegraVersion = false;
        PlayerPrefs.SetInt("Prefs_GIF", 0);
        Application.LoadLevel("Menu");
        r.Wait(0.5f);
        if (r.Find("CONTINUE") != null) r.Tap("CONTINUE");
        r.Wait(1f);
        return r;
    }

    // a slow drag that stops before the release, so no inertia is left
    static void Drag(Runner r, float fromY, float toY)
    {
        r.Press(500, fromY);
        // Four equal steps from the start point to the end point.
        for (int i = 1; i <= 4; i++) r.Move(500, fromY + (toY - fromY) * i / 4);
        // Repeating the last point makes the final movement zero, so the release carries no speed.
        r.Move(500, toY);
        r.Release();
    }

    [Fact]
    public void ListIsNumberedAndAFamilyTogglerOpensAndClosesItsFamily()
    {
        Runner r = ToList();
        // The list is sorted by SortIdx, and AK107 PSO comes first.
        Assert.Equal("AK107 PSO", Menu.mainWeaponListSorted[0].uniqueName);
        // Each row is numbered as position/count; with the families closed there are 7 rows.
        Assert.NotNull(r.Find("1/7"));
        Assert.NotNull(r.Find("7/7"));
        Assert.False(r.Shows("Glock 17"));  // Package2, not bought: hidden
        Assert.NotNull(r.Find("Click to see all 2 modifications"));
        // Drags the list up 400 px to bring the family toggler under y 700.
        Drag(r, 700, 300);
        r.Tap(500, 700);  // the toggler row
        r.Wait(0.2f);
        Assert.NotNull(r.Find("M4A3 CCO"));
        // Opening the family adds its 2 modifications: 7 + 2 = 9 rows.
        Assert.NotNull(r.Find("9/9"));
        Assert.NotNull(r.Find("Click to hide all 2 modifications"));
        r.Tap(500, 700);
        r.Wait(0.2f);
        Assert.Null(r.Find("M4A3 CCO"));
        Assert.NotNull(r.Find("7/7"));
    }

    [Fact]
    public void DraggingScrollsWithInertiaAndStopsAtBothEnds()
    {
        Runner r = ToList();
        // An 8 px flick, released while still moving, leaves the list some inertia.
        r.Press(500, 600);
        r.Move(500, 596);
        r.Move(500, 592);
        r.Release();
        float atRelease = List.currYDragOffset;
        r.Wait(1f);
        Assert.True(List.currYDragOffset < atRelease);  // it rolls on after the release
        // A long fling that carries the list down to its end, where it stops.
        r.Press(500, 700);
        r.Move(500, 400);
        r.Move(500, 100);
        r.Release();
        r.Wait(3f);
        float bottom = List.currYDragOffset;
        // The lowest offset is the crop height minus (7 × 182 + 3 + 89.5) = 1366.5 px.
        Assert.Equal(List.weaponListWeaponButtsCrop.height - (7 * 182 + 3 + 179 / 2f), bottom, 1);
        Assert.NotNull(r.Find("7/7"));
        // Three downward drags of 500 px each more than undo the scroll, and the offset clamps at
        // exactly 0.
        Drag(r, 200, 700);
        Drag(r, 200, 700);
        Drag(r, 200, 700);
        Assert.Equal(0f, List.currYDragOffset);
    }

    [Fact]
    public void SortingBySortIdxKeepsTheFirstOfATieAndDropsZero()
    {
        Game.Start();
        Transform weapons = GameObject.Find("Weapons").transform;
        // SortIdx 3, 1, 3, 7, 0 sorts to W1, W0, W3. W2 ties with W0 and is dropped, and W4, with
        // 0, is left out.
        int[] sortIdx = { 3, 1, 3, 7, 0 };
        // Replaces the list with five weapons. Each is a child of Weapons and carries its SortIdx,
        // and each list entry names it.
        Menu.mainWeaponList = new WeaponDef[Menu.maxWeaponInList];
        for (int i = 0; i < sortIdx.Length; i++)
        {
            GameObject g = new GameObject("W" + i);
            g.transform.parent = weapons;
            g.AddComponent<WeaponMenuDef>().SortIdx = sortIdx[i];
            Menu.mainWeaponList[i] = new WeaponDef(g.name);
        }
        Menu.weaponsInListCount = sortIdx.Length;
        List.SortWeaponList();
        Assert.Equal(new[] { "W1", "W0", "W3" }, Menu.mainWeaponListSorted.Where(w => w != null).Select(w => w.uniqueName));
    }

    [Fact]
    public void FilterCyclesTheShownTypesAndGroupsModifications()
    {
        Runner r = ToList();
        r.Tap("{myButtonFilterStyle}");
        // Each tap moves the filter on: All Weapons, then Sidearms (1 row), then Rifles (4 rows),
        // then All Weapons again (7 rows).
        r.Tap("Showing: All Weapons");
        Assert.NotNull(r.Find("Showing: Sidearms"));
        Assert.NotNull(r.Find("1/1"));
        r.Tap("Showing: Sidearms");
        Assert.NotNull(r.Find("Showing: Rifles"));
        Assert.NotNull(r.Find("4/4"));
        r.Tap("Showing: Rifles");
        Assert.NotNull(r.Find("Showing: All Weapons"));
        Assert.NotNull(r.Find("7/7"));
        // Ungrouping lists the 2 modifications as rows of their own, 9 rows in all, and hides the
        // open/close all groups button.
        r.Tap("Ungroup Modifications");
        Assert.NotNull(r.Find("9/9"));
        Assert.Null(r.Find("Open all groups"));
        r.Tap("Group Modifications");
        // Opening all groups shows each family toggler in its open state.
        r.Tap("Open all groups");
        r.Wait(0.3f);
        Assert.NotNull(r.Find("Close all groups"));
        Assert.NotNull(r.Find("Click to hide all 2 modifications"));
        // The filter button closes the overlay again.
        r.Tap("{myButtonFilterStyle}");
        Assert.False(MenuBarGUI.overlayActive);
    }

    [Fact]
    public void WeaponInfoShowsTheWeaponCyclesItsInfoBarsAndOpensTheMap()
    {
        Runner r = ToList();
        r.Tap(500, RowY(0));
        r.Wait(0.6f);
        Assert.Equal(menuStates.WEAPON_INFO, Menu.menuState);
        Assert.NotNull(r.Find("AK107 PSO"));
        Assert.NotNull(r.Find("PSO-1"));
        Assert.NotNull(r.Find("Assault rifle with a PSO-1 scope."));
        Assert.False(r.Shows("The Soviet PSO-1"));
        // Tapping the text area toggles the long description.
        r.Tap(300, 480);  // the text area
        Assert.True(r.Shows("The Soviet PSO-1"));
        r.Tap(300, 480);
        Assert.False(r.Shows("The Soviet PSO-1"));
        // The shoot button opens the range map; each Back then goes up one level, from map to list
        // to intro.
        r.Tap("{weapGoShootButtonStyle}");
        r.Wait(1f);
        Assert.Equal(menuStates.SR_MAP, Menu.menuState);
        Assert.NotNull(r.Find("DESERT"));
        r.Tap("{myButtonBackStyle}");
        r.Wait(1f);
        Assert.Equal(menuStates.WEAPON_LIST, Menu.menuState);
        r.Tap("{myButtonBackStyle}");
        r.Wait(1f);
        Assert.Equal(menuStates.GAME_INTRO, Menu.menuState);
    }

    [Fact]
    public void AWeaponNotDownloadedSaysSoFromTheListAndFromItsInfo()
    {
        Runner r = ToList();
        // After a 300 px drag, the G36K row sits 300 px above its unscrolled centre.
        Drag(r, 700, 400);
        r.Tap(950, RowY(3) - 300);  // G36K's shoot button
        r.Wait(0.3f);
        Assert.True(r.Shows("This weapon has not yet been downloaded"));
        // A weapon that is not downloaded leaves the menu where it was, both from the list and
        // from its info page.
        Assert.Equal(menuStates.WEAPON_LIST, Menu.menuState);
        r.Tap(500, RowY(3) - 300);
        r.Wait(0.6f);
        Assert.NotNull(r.Find("G36K"));
        r.Tap("{weapGetButtonStyle}");
        r.Wait(0.3f);
        Assert.True(r.Shows("This weapon has not yet been downloaded"));
        Assert.Equal(menuStates.WEAPON_INFO, Menu.menuState);
    }

    [Fact]
    public void InTheDemoTheBuyButtonAnswersUnpaid()
    {
        Runner r = DemoToIntro();
        Assert.False(ResourceManager.gameVerIsFull);
        r.Tap(512, 440);
        r.Wait(1f);
        r.Tap(500, 730);  // G36K, the first row not integral
        r.Wait(0.6f);
        // In the demo, the info page of a weapon that was not bought is held back.
        Assert.True(r.Shows("Information available in the full version only."));
        // Online, the store cannot be reached; offline, at 799, the connection message shows
        // instead. Either way nothing is bought or marked as bought.
        r.Tap("{weapBuyButtonStyle}");
        r.Wait(0.3f);
        Assert.True(r.Shows("Problem while connecting to Market store"));
        Application.internetReachability = NetworkReachability.NotReachable;
        r.Tap("{weapBuyButtonStyle}");
        r.Wait(0.3f);
        Assert.True(r.Shows("Internet connection could not be established."));
        Assert.False(Menu.BoughtPackages[1]);
        Assert.Equal(0, PlayerPrefs.GetInt("BoughtPack1", 0));
        Assert.Equal(resourceState.RES_STATE_MISSING_NOT_BOUGHT, ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("G36K")]);
    }

    [Fact]
    public void PreviewLoadsTheModelTurnsZoomsShadesAndGoesBack()
    {
        Runner r = ToList();
        r.Tap(500, RowY(0));
        r.Wait(0.6f);
        r.Tap(300, 250);  // the weapon picture
        r.Wait(0.05f);
        // The loading message shows before the model has loaded.
        Assert.True(r.Shows("Loading model, please wait."));
        r.Wait(1.5f);
        WeaponDetail detail = GameObject.Find("Menu Controls").GetComponent<WeaponDetail>();
        Assert.Equal(menuStates.WEAPON_PREVIEW, Menu.menuState);
        // The model is placed at (0, 0.985, -9.85), in front of the main camera and inside the
        // viewport.
        Assert.Equal(new Vector3(0, 0.985f, -9.85f), detail.weaponModel.transform.position);
        Vector3 view = Camera.main.WorldToViewportPoint(detail.weaponModel.transform.position);
        Assert.True(view.z > 0 && view.x > 0 && view.x < 1 && view.y > 0 && view.y < 1);
        Assert.Equal(Vector3.one, detail.weaponModel.transform.localScale);  // its 0.1 m half-width fits as it is
        // after a pinch, the finger left on the screen does not turn the model until it lifts too
        Input.SetPointer(0, new Vector2(600, 300));
        Input.SetPointer(1, new Vector2(800, 400));
        r.Frames(2);
        Input.SetPointer(1, null);
        r.Move(700, 300);
        r.Move(800, 300);
        Assert.Equal(0f, detail.weaponModel.transform.eulerAngles.y, 3);
        r.Release();
        r.Press(600, 300);
        r.Move(700, 300);
        r.Move(800, 300);
        r.Release();
        // A fresh press and drag turns the model about y.
        Assert.NotEqual(0f, detail.weaponModel.transform.eulerAngles.y);
        r.Tap(55, 300);  // the field of view slider
        // The field of view slider moves the camera away from its 60 °.
        Assert.NotEqual(60f, Camera.main.fieldOfView);
        // 180 − 0.25 × 360 = 90 ° of yaw.
        r.Tap(100 + 850 / 4f, 725);  // the angle slider, a quarter along: 180 to -180 degrees
        Assert.True(Quaternion.Angle(Quaternion.Euler(270, 90, 0), detail.weaponModel.transform.rotation) < 1f);
        // The shading button switches its label to ENHANCED and changes the model's shader.
        r.Tap("BASIC SHADING");
        Assert.NotNull(r.Find("ENHANCED"));
        Assert.Equal("Mobile/Bumped Diffuse", detail.weaponModel.renderer.material.shader.name);
        r.Tap("{myButtonBackStyle}");
        r.Wait(1f);
        // Back destroys the model, restores the 60 ° field of view and returns to the info page.
        Assert.Null(detail.weaponModel);
        Assert.Equal(60f, Camera.main.fieldOfView);
        Assert.Equal(menuStates.WEAPON_INFO, Menu.menuState);
        Assert.NotNull(r.Find("AK107 PSO"));
        r.Tap("{myButtonBackStyle}");
        r.Wait(1f);
        Assert.Equal(menuStates.WEAPON_LIST, Menu.menuState);
    }

    [Fact]
    public void HelpLoadsTheImageOfTheScreenAndClosesOnTheSecondPress()
    {
        Runner r = ToList();
        r.Tap("{myButtonHelpStyle}");
        // Help shows the image for the current screen, help_list here and help_intro on the intro,
        // and a second press closes it.
        Assert.NotNull(r.Find("help_list"));
        r.Tap("{myButtonHelpStyle}");
        Assert.Null(r.Find("help_list"));
        r.Tap("{myButtonBackStyle}");
        r.Wait(1f);
        r.Tap("{myButtonHelpStyle}");
        Assert.NotNull(r.Find("help_intro"));
    }

    [Fact]
    public void MapShowsBestScoresRefusesMissingOrLockedRangesAndLoadsTheChosenOne()
    {
        string data = Game.NewData();
        Game.Start(data);
        // A stored best score of 120 for map 2 must show on the map.
        PlayerPrefs.SetInt("PersBest_Map2", 120);
        Runner r = ToList(data);
        r.Tap(950, RowY(0));  // AK107 PSO's shoot button
        r.Wait(1f);
        Assert.Equal(menuStates.SR_MAP, Menu.menuState);
        Assert.Equal(8, GUI.lastFrame.Count(d => d.text.StartsWith("Personal best: ")));  // four, each with its shadow
        Assert.NotNull(r.Find("Personal best: 120"));
        // Plains is not downloaded, so it is refused.
        r.Tap(320, 430);  // Plains
        r.Wait(0.3f);
        Assert.True(r.Shows("This map has to be downloaded first"));
        // Marks Ruins95 present and refreshes the map, so Factory's refusal comes from the career
        // lock and not from a download.
        ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("Ruins95")] = resourceState.RES_STATE_PRESENT_BOUGHT;
        GameObject.Find("Menu Controls").GetComponent<WeaponMap>().RefreshMapContent();
        r.Tap(320, 740);  // Factory
        r.Wait(0.3f);
        Assert.True(r.Shows("Accomplish career mode orders to unlock."));
        r.Tap(320, 250);  // Desert
        // Desert can be played: tapping it loads the range scene, allowing up to 200 frames.
        for (int i = 0; i < 200 && Application.loadedLevelName != "Empty Scene"; i++) r.Frames(1);
        Assert.Equal("Empty Scene", Application.loadedLevelName);
        PersDataHolder holder = GameObject.Find("Pers Data Holder").GetComponent<PersDataHolder>();
        // The holder carries the chosen weapon and level and marks this as a free run rather than
        // a career task. The use and run counters each go up by one.
        Assert.Equal("AK107 PSO", holder.selectedWeaponName);
        Assert.Equal(gameLevels.levelDesert, holder.curLevel);
        Assert.False(PersDataHolder.isCareerTask);
        Assert.Equal(1, PlayerPrefs.GetInt("CareerUseCountWeapon" + AssetLoading.GetAssetIdxForName("AK107 PSO")));
        Assert.Equal(1, PlayerPrefs.GetInt("CareerRunCountLevel0"));
    }

    [Fact]
    public void InTheDemoAMapNotBoughtIsFullVersionOnly()
    {
        Runner r = DemoToIntro();
        r.Tap(512, 440);
        r.Wait(1f);
        r.Tap(950, RowY(1));  // Colt1911 is integral: bought even in the demo
        r.Wait(1f);
        // In the demo, tapping Plains, which was not bought, points to the full version rather
        // than to a download.
        r.Tap(320, 430);
        r.Wait(0.3f);
        Assert.True(r.Shows("This firing range is available in the full game version only"));
        r.Tap("{myButtonBackStyle}");
        r.Wait(1f);
        Assert.Equal(menuStates.WEAPON_LIST, Menu.menuState);
    }
}
