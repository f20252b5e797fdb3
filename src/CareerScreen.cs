/*
 * Runs a Unity immediate-mode career screen. It shows the soldier's current orders and a
 * three-rung rank ladder, plus career stats read back from PlayerPrefs, and a play or purchase
 * button that depends on the career step and on whether the full game version is owned. Start
 * loads the persisted step, rank and acknowledgement flag, then schedules DelayedInits a tenth of
 * a second later; DelayedInits builds the layout rects and fonts and finds the persistent data
 * holder. Stat text is cached in fields by RefreshStatValues rather than read every frame.
 * PressedPlay checks the step's weapon and level downloads, bumps the use and run counters the
 * stats read, and loads a scene.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CareerScreen : MonoBehaviour
{
    public Texture2D SoldierImage;
    /// <summary>
    /// Layout rects are filled only by DelayedInits; until it runs they hold the default all-zero
    /// Rect.
    /// </summary>
    private Rect SoldierImageRect;
    private Rect SoldierTextRect;
    private Rect SoldierNameRect;
    private Rect SoldierNameRect2;
    private Rect SoldierNameRect3;
    private Rect OrdersHeadlineRect;
    private Rect OFRect;
    private Rect StatResetRect;
    private Rect StatsInfoRect;
    private Rect UnlocksInfoRect;
    private Rect CareerStatsHeadlineRect;
    private Rect UnlocksHeadlineRect;
    private Rect StatItemShotsRect;
    private Rect StatItemTimeRect;
    private Rect StatItemAccRect;
    private Rect StatItemWeaponRect;
    private Rect StatItemFRangeRect;
    private Rect StatItemShotsValRect;
    private Rect StatItemTimeValRect;
    private Rect StatItemAccValRect;
    private Rect StatItemWeaponValRect;
    private Rect StatItemWeaponAttachValRect;
    private Rect StatItemFRangeValRect;
    private Rect acknowTextRect;
    private Rect UnlockedEntry1Rect;
    private Rect UnlockedEntry2Rect;
    private Rect PlayButtonRect;
    private Rect SoldierTextButtRect;
    /// <summary>
    /// Set in DelayedInits only when still null. PressedPlay writes the chosen weapon and level
    /// into it before loading a scene.
    /// </summary>
    private PersDataHolder persDataHolderScript;
    private ConfirmDialog confirmDialogScript;
    /// <summary>
    /// Static, so shared by every instance; mirrored from the "OrdersAcknowledged" pref. When true,
    /// the orders panel button is drawn at 0.6 alpha.
    /// </summary>
    [NonSerialized]
    public static bool ordersAcknowledged;
    /// <summary>
    /// Career progress, persisted under "CareerCurrState". It selects the orders text, the mission
    /// PressedPlay launches, and whether the play or the buy button is drawn; the shown code moves
    /// it between 0 and 7.
    /// </summary>
    [NonSerialized]
    public static int currCareerStep;
    /// <summary>
    /// Mirrored from the "CareerFactoryUnlocked" and "CareerFactorySpecTargsUnlocked" prefs by
    /// RefreshStatValues; any nonzero value means true.
    /// </summary>
    private bool FactoryUnlocked;
    private bool FactorySpecTargetsUnlocked;
    public GUIStyle soldierTextStyle;
    public GUIStyle soldierNameStyle;
    public GUIStyle basicButtonStyle;
    public GUIStyle headlineTextStyle;
    public GUIStyle statsTextStyle;
    public GUIStyle acknowlTextStyle;
    public GUIStyle unlockedEntriesTextStyle;
    public GUIStyle statsValTextStyle;
    public FontRefs fontRefScript;
    public MenuBarGUI MenuBarGUIScript;
    public GUIStyle playButtStyle;
    public GUIStyle buyButtStyle;
    public GUIStyle OFButtStyle;
    public bool isActive;
    public GUISkin myGUISkin;
    private OnlineCom OnlineComScript;
    /// <summary>
    /// Cached display strings and numbers, filled by RefreshStatValues and drawn unchanged on every
    /// OnGUI pass.
    /// </summary>
    private string WeaponMostUsedName;
    private string LevelMostRanName;
    private float Accuracy;
    private int TotalShots;
    private string TotalTime;
    /// <summary>
    /// Written as a side effect of GetMostUsedWeaponName, not by RefreshStatValues directly.
    /// </summary>
    private string mostUsedWeapAttaches;
    /// <summary>
    /// Indexed by currentRankIdx. Slot 0 is empty, so at the lowest rank the ladder's bottom rung
    /// draws blank.
    /// </summary>
    public string[] soldierRankNames;
    /// <summary>
    /// From "Pref_CareerRank", default 1. OnGUI reads the slots at idx-1, idx and idx+1, so the
    /// value must stay between 1 and the array length minus 2.
    /// </summary>
    public int currentRankIdx;
    private Menu WeaponListScript;

    public CareerScreen()
    {
        // Ten slots are allocated here; Start fills the names.
        soldierRankNames = new string[10];
    }

    static CareerScreen()
    {
    }

    public virtual void Start()
    {
        MenuBarGUIScript = GetComponent(typeof(MenuBarGUI)) as MenuBarGUI;
        // Layout, fonts and the data-holder lookup are deferred by 0.1 s, so OnGUI's first passes
        // use zero-sized rects and a null confirm dialog reference.
        Invoke("DelayedInits", 0.1f);
        // Only a stored value of exactly 1 counts as acknowledged.
        if (PlayerPrefs.GetInt("OrdersAcknowledged", 0) == 1) ordersAcknowledged = true;
        else ordersAcknowledged = false;
        OnlineComScript = GetComponent(typeof(OnlineCom)) as OnlineCom;
        currCareerStep = PlayerPrefs.GetInt("CareerCurrState", 0);
        WeaponListScript = GetComponent(typeof(Menu)) as Menu;
        soldierRankNames[0] = string.Empty;
        soldierRankNames[1] = "Private";
        soldierRankNames[2] = "Private II";
        soldierRankNames[3] = "Private First Class";
        soldierRankNames[4] = "Specialist";
        soldierRankNames[5] = "Corporal";
        soldierRankNames[6] = "Sergeant";
        soldierRankNames[7] = "Staff Sergeant";
        soldierRankNames[8] = "Sergeant First Class";
        // Defaults to rank 1, "Private". DebugAdvanceCareer stores 2, 3 and 4 on reaching steps 3,
        // 5 and 7.
        currentRankIdx = PlayerPrefs.GetInt("Pref_CareerRank", 1);
    }

    public virtual void DelayedInits()
    {
        // Each rect is written in fixed design coordinates, and MenuBarGUI.GetAspAdjustedRect
        // converts it for the current screen.
        SoldierImageRect = MenuBarGUI.GetAspAdjustedRect(new Rect(20, 160, 512, 512));
        SoldierTextRect = MenuBarGUI.GetAspAdjustedRect(new Rect(280, 260, 660, 230));
        SoldierTextButtRect = MenuBarGUI.GetAspAdjustedRect(new Rect(260, 200, 720, 250));
        acknowTextRect = MenuBarGUI.GetAspAdjustedRect(new Rect(960, 420, 0, 0));
        OrdersHeadlineRect = MenuBarGUI.GetAspAdjustedRect(new Rect(280, 215, 710, 250));
        SoldierNameRect = MenuBarGUI.GetAspAdjustedRect(new Rect(115, 670, 0, 0));
        SoldierNameRect2 = MenuBarGUI.GetAspAdjustedRect(new Rect(115, 702, 0, 0));
        SoldierNameRect3 = MenuBarGUI.GetAspAdjustedRect(new Rect(115, 734, 0, 0));
        OFRect = MenuBarGUI.GetAspAdjustedRect(new Rect(735, 670, 250, 87));
        PlayButtonRect = MenuBarGUI.GetAspAdjustedRect(new Rect(735, 470, 250, 150));
        confirmDialogScript = GetComponent(typeof(ConfirmDialog)) as ConfirmDialog;
        fontRefScript = GetComponent(typeof(FontRefs)) as FontRefs;
        myGUISkin.button.font = fontRefScript.GetProperFont(fontRefScript.fontSmall1024);
        soldierNameStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
        headlineTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontMedium1024);
        statsTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
        statsValTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
        unlockedEntriesTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSmall1024);
        acknowlTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSmall1024);
        // GUIStyle is a class, so this shares MenuBarGUI's style object instead of copying it.
        // Later changes to either one affect both.
        basicButtonStyle = MenuBarGUIScript.myDownloadTextStyle;
        soldierTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
        StatsInfoRect = MenuBarGUI.GetAspAdjustedRect(new Rect(260, 470, 455, 285));
        StatResetRect = MenuBarGUI.GetAspAdjustedRect(new Rect(270, 720, 230, 45));
        CareerStatsHeadlineRect = MenuBarGUI.GetAspAdjustedRect(new Rect(275, 480, 440, 250));
        StatItemShotsRect = MenuBarGUI.GetAspAdjustedRect(new Rect(275, 525, 340, 200));
        StatItemTimeRect = MenuBarGUI.GetAspAdjustedRect(new Rect(275, 563, 340, 200));
        StatItemAccRect = MenuBarGUI.GetAspAdjustedRect(new Rect(275, 601, 350, 200));
        StatItemFRangeRect = MenuBarGUI.GetAspAdjustedRect(new Rect(275, 639, 340, 200));
        StatItemWeaponRect = MenuBarGUI.GetAspAdjustedRect(new Rect(275, 677, 340, 200));
        StatItemShotsValRect = MenuBarGUI.GetAspAdjustedRect(new Rect(360, 525, 340, 200));
        StatItemTimeValRect = MenuBarGUI.GetAspAdjustedRect(new Rect(360, 563, 340, 200));
        StatItemAccValRect = MenuBarGUI.GetAspAdjustedRect(new Rect(360, 601, 350, 200));
        StatItemFRangeValRect = MenuBarGUI.GetAspAdjustedRect(new Rect(360, 639, 340, 200));
        StatItemWeaponValRect = MenuBarGUI.GetAspAdjustedRect(new Rect(360, 677, 340, 200));
        StatItemWeaponAttachValRect = MenuBarGUI.GetAspAdjustedRect(new Rect(360, 715, 340, 200));
        UnlocksInfoRect = MenuBarGUI.GetAspAdjustedRect(new Rect(735, 470, 245, 210));
        UnlocksHeadlineRect = MenuBarGUI.GetAspAdjustedRect(new Rect(750, 480, 440, 290));
        UnlockedEntry1Rect = MenuBarGUI.GetAspAdjustedRect(new Rect(750, 530, 245, 210));
        UnlockedEntry2Rect = MenuBarGUI.GetAspAdjustedRect(new Rect(750, 555, 245, 210));
        // Button padding scales with screen height. At 768 px, left and right padding are 20, and
        // top is floor(768/1024*63) = floor(47.25) = 47.
        myGUISkin.button.padding.left = Mathf.FloorToInt(Screen.height / 768f * 20f);
        myGUISkin.button.padding.right = Mathf.FloorToInt(Screen.height / 768f * 20f);
        myGUISkin.button.padding.top = Mathf.FloorToInt(Screen.height / 1024f * 63f);
        // "Pers Data Holder" must exist in the scene at this point. Otherwise Find yields null and
        // the GetComponent call throws.
        if (persDataHolderScript == null) persDataHolderScript = GameObject.Find("Pers Data Holder").GetComponent(typeof(PersDataHolder)) as PersDataHolder;
    }

    /// <summary>
    /// Zeroes the totals, the 4 per-level counters and the 200 per-weapon counters, matching the
    /// ranges GetMostRunLevel and GetMostUsedWeaponName scan. It then rebuilds the cached display
    /// values.
    /// </summary>
    public virtual void ResetStatValues()
    {
        PlayerPrefs.SetInt("CareerShotsCount", 0);
        PlayerPrefs.SetInt("CareerShootTime", 0);
        PlayerPrefs.SetInt("CareerHitCount", 0);
        for (int i = 0; i < 4; i++)
        {
            // The key is the prefix with the index appended, e.g. "CareerRunCountLevel2".
            PlayerPrefs.SetInt(RuntimeServices.op_Addition("CareerRunCountLevel", i), 0);
        }

        for (int j = 0; j < 200; j++)
        {
            PlayerPrefs.SetInt(RuntimeServices.op_Addition("CareerUseCountWeapon", j), 0);
        }

        RefreshStatValues();
    }

    public virtual void RefreshStatValues()
    {
        TotalShots = PlayerPrefs.GetInt("CareerShotsCount", 0);
        // Guards against dividing by zero when no shots are stored.
        if (TotalShots == 0)
        {
            Accuracy = 0;
        }
        else
        {
            float hitCnt = PlayerPrefs.GetInt("CareerHitCount", 0);
            // hitCnt is a float, so the division is not integer division. For example, 45 hits
            // over 60 shots gives 75.0.
            Accuracy = hitCnt / TotalShots * 100f;
        }

        int time = PlayerPrefs.GetInt("CareerShootTime", 0);
        // The stored time is in seconds. Zero shows a dash, and anything under 60 shows a fixed
        // text.
        if (time == 0)
        {
            TotalTime = " - ";
        }
        else if (time < 60)
        {
            TotalTime = " < 1 minute";
        }
        else
        {
            // For example, 3725 s gives hr 1 and minsFull 125/60 = 2, padded to "02", so TotalTime
            // is "1:02". Seconds are dropped.
            int hr = time / 3600;
            int minsFull = time % 3600 / 60;
            object minPrefix;
            if (minsFull < 10) minPrefix = RuntimeServices.op_Addition("0", minsFull);
            else minPrefix = RuntimeServices.op_Addition(string.Empty, minsFull);
            TotalTime = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, hr), ":"), minPrefix);
        }

        // Each refresh scans 200 weapon keys and 4 level keys in PlayerPrefs.
        WeaponMostUsedName = GetMostUsedWeaponName();
        LevelMostRanName = GetMostRunLevel();
        if (PlayerPrefs.GetInt("CareerFactoryUnlocked", 0) != 0) FactoryUnlocked = true;
        else FactoryUnlocked = false;
        if (PlayerPrefs.GetInt("CareerFactorySpecTargsUnlocked", 0) != 0) FactorySpecTargetsUnlocked = true;
        else FactorySpecTargetsUnlocked = false;
    }

    /// <summary>
    /// Returns the stat slot with the highest run count. The comparison is strict, so ties keep the
    /// lower slot and all-zero counts give "none". For example, counts {2,5,5,0} give slot 1,
    /// "Plains".
    /// </summary>
    public virtual string GetMostRunLevel()
    {
        int highestCount = 0;
        int highestActualNum = -1;
        for (int i = 0; i < 4; i++)
        {
            int runCnt = PlayerPrefs.GetInt(RuntimeServices.op_Addition("CareerRunCountLevel", i), 0);
            if (runCnt > highestCount)
            {
                highestCount = runCnt;
                highestActualNum = i;
            }
        }

        // These are the stat slot numbers that PressedPlay writes through statLvlLoaded, not
        // gameLevels values.
        switch (highestActualNum)
        {
        case 0:
            return "Desert";
        case 1:
            return "Plains";
        case 2:
            return "Hangar";
        case 3:
            return "Ruins";
        default:
            return "none";
        }
    }

    /// <summary>
    /// Same strict-maximum scan as GetMostRunLevel. The winning index points into
    /// AssetLoading.AssetList.
    /// </summary>
    public virtual string GetMostUsedWeaponName()
    {
        int highestUseCnt = 0;
        int mostUsedWeapIdx = -1;
        for (int i = 0; i < 200; i++)
        {
            int currentUseCnt = PlayerPrefs.GetInt(RuntimeServices.op_Addition("CareerUseCountWeapon", i), 0);
            if (currentUseCnt > highestUseCnt)
            {
                highestUseCnt = currentUseCnt;
                mostUsedWeapIdx = i;
            }
        }

        if (mostUsedWeapIdx == -1)
        {
            mostUsedWeapAttaches = string.Empty;
            return "none";
        }
        // Only the part of the asset name before the first "." is kept, and it is used as the name
        // of a scene object to find.
        string[] parsed = AssetLoading.AssetList[mostUsedWeapIdx].Split(new string[] {"."}, StringSplitOptions.RemoveEmptyEntries);
        GameObject weapObj = GameObject.Find(parsed[0]);
        // If no such object exists, "uknown" is returned and mostUsedWeapAttaches keeps whatever
        // value it held before.
        if (weapObj != null)
        {
            WeaponMenuDef weaponScript = weapObj.GetComponent(typeof(WeaponMenuDef)) as WeaponMenuDef;
            // Joins the first four attachment names with spaces, so WeaponAttachmentNames needs at
            // least four entries.
            mostUsedWeapAttaches =
 RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(
                                        RuntimeServices.op_Addition(
                                            RuntimeServices.op_Addition(weaponScript.WeaponAttachmentNames[0], " "),
                                            weaponScript.WeaponAttachmentNames[1]), " "),
                                    weaponScript.WeaponAttachmentNames[2]), " "),
                            weaponScript.WeaponAttachmentNames[3]);
            return weaponScript.WeaponNameBasic;
        }
        else
        {
            return "uknown";
        }
    }

    /// <summary>
    /// Each GUI.color alpha change applies to every control drawn after it. The order of the colour
    /// changes therefore decides each element's transparency, and the method ends with alpha back
    /// at 1.
    /// </summary>
    public virtual void OnGUI()
    {
        if (!isActive) return;
        GUI.skin = myGUISkin;
        GUI.depth = 2;
        // Without acknowledgement, the orders panel inherits whatever alpha GUI.color already had.
        if (ordersAcknowledged)
        {
            Color tempColor = GUI.color;
            tempColor.a = 0.6f;
            GUI.color = tempColor;
        }

        // An empty-label button drawn as the orders panel background; clicking it does nothing.
        if (GUI.Button(SoldierTextButtRect, string.Empty))
        {
        }

        Color tempColor1 = GUI.color;
        tempColor1.a = 1f;
        GUI.color = tempColor1;
        // At step 3 in the demo version, the demo-end text replaces the orders. Otherwise
        // soldierTexts is indexed by step, so it needs an entry for each reachable step.
        if (currCareerStep == 3 && !ResourceManager.gameVerIsFull)
            GUI.Label(SoldierTextRect, CareerTexts.soldierTextDemoEnd, soldierTextStyle);
        else GUI.Label(SoldierTextRect, CareerTexts.soldierTexts[currCareerStep], soldierTextStyle);
        GUI.DrawTexture(SoldierImageRect, SoldierImage, ScaleMode.StretchToFill, true);
        // Next rank on top, current rank in the middle, previous rank below. For example, idx 3
        // gives "Specialist", "Private First Class", "Private II".
        string[] ranks = {soldierRankNames[currentRankIdx + 1], soldierRankNames[currentRankIdx], soldierRankNames[currentRankIdx - 1]};
        Color tempColor3 = GUI.color;
        tempColor3.a = 0.15f;
        GUI.color = tempColor3;
        GUI.Label(SoldierNameRect, ranks[0], soldierNameStyle);
        Color tempColor4 = GUI.color;
        tempColor4.a = 1f;
        GUI.color = tempColor4;
        GUI.Label(SoldierNameRect2, ranks[1], soldierNameStyle);
        Color tempColor5 = GUI.color;
        tempColor5.a = 0.15f;
        GUI.color = tempColor5;
        GUI.Label(SoldierNameRect3, ranks[2], soldierNameStyle);
        Color tempColor6 = GUI.color;
        tempColor6.a = 0.35f;
        GUI.color = tempColor6;
        // The stats panel is a 0.35-alpha button. Tapping it opens the reset-career confirmation;
        // the "TAP TO RESET" hint is drawn over it later.
        if (GUI.Button(StatsInfoRect, string.Empty))
        {
            WeaponListScript.PlayClickSound();
            confirmDialogScript.enabled = true;
            ConfirmDialog.ShowConfirmDialog(eWindowType.WIN_RESET_CAREER);
        }

        Color tempColor7 = GUI.color;
        tempColor7.a = 1f;
        GUI.color = tempColor7;
        GUI.skin = MenuBarGUIScript.myGUISkin;
        // Play is shown for steps 0 to 2 in any version and for steps 3 to 6 only in the full
        // version. The demo gets the buy button from step 3 on. A full version at step 7 draws
        // neither button.
        if ((currCareerStep < 3 || ResourceManager.gameVerIsFull) && currCareerStep < 7)
        {
            // GUI.Button is evaluated first, so the button still draws and takes the click while
            // the confirm dialog is open, but the click has no effect.
            if (GUI.Button(PlayButtonRect, string.Empty, playButtStyle) && !ConfirmDialog.isActive)
            {
                WeaponListScript.PlayClickSound();
                PressedPlay();
            }
        }
        else if (!ResourceManager.gameVerIsFull && GUI.Button(PlayButtonRect, string.Empty, buyButtStyle) &&
                 !ConfirmDialog.isActive)
        {
            WeaponListScript.PlayClickSound();
            string message = null;
            // message starts null; every branch below assigns it before it is shown.
            if (!IntroMenu.IsOnline())
            {
                message = "Internet connection could not be established.";
            }
            else
            {
                // The purchase-click event is tracked only when online.
                OnlineComScript.StartCoroutine(OnlineComScript.TrackBasicEvent("Clicked Purchase (Career Screen) "));
                if (Application.platform == RuntimePlatform.Android)
                {
                    // The billing flag is stored as a string. Any value except exactly "false"
                    // counts as enabled.
                    if (PlayerPrefs.GetString("Prefs_AndroidBillingEnabled", "false") == "false")
                    {
                        message = "Problem while connecting to Market store";
                    }
                    else
                    {
                        message = "Contacting Android Market store. This may take some time.";
                        // On Android the purchase request goes to the in-app manager held by Menu,
                        // not to this GameObject.
                        WeaponListScript.androidInappMan.BroadcastMessage("BuyFullVersionAndroid");
                    }
                }
                else
                {
                    message = "Contacting iTunes store. This may take some time.";
                    // Other platforms broadcast the purchase request to this GameObject and its
                    // children.
                    gameObject.BroadcastMessage("BuyFullVersion");
                }
            }

            // Whichever message was picked is shown for 4 seconds.
            MessageSystem.ShowMessage(message, 4f);
            MessageSystem.useLightBcg = true;
        }

        // Without a nonzero "OFEnabled" pref the button is drawn but cannot be clicked.
        // GUI.enabled is restored right after it so later controls stay usable. A click only plays
        // the sound.
        if (PlayerPrefs.GetInt("OFEnabled", 0) == 0) GUI.enabled = false;
        if (GUI.Button(OFRect, "OPENFEINT", OFButtStyle) && !ConfirmDialog.isActive) WeaponListScript.PlayClickSound();
        GUI.enabled = true;
        Color tempColor9 = GUI.color;
        tempColor9.a = 1f;
        GUI.color = tempColor9;
        GUI.Label(OrdersHeadlineRect, "CURRENT ORDERS", headlineTextStyle);
        GUI.Label(CareerStatsHeadlineRect, "CAREER STATS", headlineTextStyle);
        Color tempColor10 = GUI.color;
        tempColor10.a = 0.65f;
        GUI.color = tempColor10;
        // Stat names are drawn at 0.65 alpha, their values at 0.85, and the attachment line at
        // 0.25.
        GUI.Label(StatItemShotsRect, "Shots fired: ", statsTextStyle);
        GUI.Label(StatItemTimeRect, "Shooting time:", statsTextStyle);
        GUI.Label(StatItemAccRect, "Accuracy:", statsTextStyle);
        GUI.Label(StatItemWeaponRect, "Weapon:", statsTextStyle);
        GUI.Label(StatItemFRangeRect, "Favorite firing range:", statsTextStyle);
        Color tempColor8 = GUI.color;
        tempColor8.a = 0.85f;
        GUI.color = tempColor8;
        GUI.Label(StatItemShotsValRect, RuntimeServices.op_Addition(string.Empty, TotalShots), statsValTextStyle);
        GUI.Label(StatItemTimeValRect, TotalTime, statsValTextStyle);
        // Two decimals, e.g. 75 becomes "75.00%".
        GUI.Label(StatItemAccValRect, RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, Accuracy.ToString("f2")), "%"), statsValTextStyle);
        GUI.Label(StatItemWeaponValRect, WeaponMostUsedName, statsValTextStyle);
        GUI.Label(StatItemFRangeValRect, LevelMostRanName, statsValTextStyle);
        Color tempColor11 = GUI.color;
        tempColor11.a = 0.25f;
        GUI.color = tempColor11;
        GUI.Label(StatItemWeaponAttachValRect, mostUsedWeapAttaches, statsValTextStyle);
        // Development builds only: an Advance button near the top right, at 70% of the screen
        // width and full alpha.
        if (Debug.isDebugBuild)
        {
            Color tempColor12 = GUI.color;
            tempColor12.a = 1f;
            GUI.color = tempColor12;
            if (GUI.Button(new Rect(Screen.width * 0.7f, 0, Screen.width / 6, Screen.height / 15), "Advance "))
                DebugAdvanceCareer();
        }

        Color tempColor13 = GUI.color;
        tempColor13.a = 0.15f;
        GUI.color = tempColor13;
        GUI.Label(StatResetRect, "TAP TO RESET", statsTextStyle);
        Color tempColor2 = GUI.color;
        tempColor2.a = 1f;
        GUI.color = tempColor2;
    }

    /// <summary>
    /// Moves the career forward one step. It stops at 7, and at 3 in the demo. Unlock flags are
    /// written before the increment when leaving steps 4 and 5; ranks are written after it when
    /// reaching steps 3, 5 and 7. For example, step 4 sets the factory unlock, becomes 5 and stores
    /// rank 3. The in-memory rank and flag fields are not reloaded here.
    /// </summary>
    public virtual void DebugAdvanceCareer()
    {
        if (currCareerStep == 7 || currCareerStep == 3 && !ResourceManager.gameVerIsFull) return;
        if (currCareerStep == 4) PlayerPrefs.SetInt("CareerFactoryUnlocked", 1);
        if (currCareerStep == 5) PlayerPrefs.SetInt("CareerFactorySpecTargsUnlocked", 1);
        currCareerStep++;
        PlayerPrefs.SetInt("CareerCurrState", currCareerStep);
        if (currCareerStep == 3) PlayerPrefs.SetInt("Pref_CareerRank", 2);
        if (currCareerStep == 5) PlayerPrefs.SetInt("Pref_CareerRank", 3);
        if (currCareerStep == 7) PlayerPrefs.SetInt("Pref_CareerRank", 4);
        gameObject.BroadcastMessage("RefreshMapContent");
    }

    /// <summary>
    /// Maps the current step to a level, a stat slot and a weapon. Steps 0 and 1 skip the download
    /// checks, step 2 checks the weapon only, and steps 3 to 6 check the weapon and then the level.
    /// A failed check returns before any pref or holder field is written.
    /// </summary>
    public virtual void PressedPlay()
    {
        string weapName = null;
        int weapAssetIdx;
        int gameLevelToLoad = 0;
        int statLvlLoaded = 0;
        if (currCareerStep == 0)
        {
            gameLevelToLoad = (int) gameLevels.levelDesert;
            statLvlLoaded = 0;
            weapName = "Colt1911";
        }
        else if (currCareerStep == 1)
        {
            gameLevelToLoad = (int) gameLevels.levelDesert;
            statLvlLoaded = 0;
            weapName = "MK16 Short Holo Lamp";
        }
        else if (currCareerStep == 2)
        {
            gameLevelToLoad = (int) gameLevels.levelDesert;
            statLvlLoaded = 0;
            weapName = "AK107 PSO";
            if (!HasUsedWeapon(weapName)) return;
        }
        else if (currCareerStep == 3)
        {
            gameLevelToLoad = (int) gameLevels.levelTajikistan;
            // statLvlLoaded is the stat slot read by GetMostRunLevel (0 Desert, 1 Plains, 2
            // Hangar, 3 Ruins). It is kept separate from the gameLevels value. Steps 0..2 load
            // levelDesert and count toward slot 0.
            statLvlLoaded = 1;
            weapName = "G36K";
            if (!HasUsedWeapon(weapName)) return;
            if (!HasUsedLevel(gameLevelToLoad)) return;
        }
        else if (currCareerStep == 4)
        {
            gameLevelToLoad = (int) gameLevels.levelHangar;
            statLvlLoaded = 2;
            weapName = "AK74 Cobra";
            if (!HasUsedWeapon(weapName)) return;
            if (!HasUsedLevel(gameLevelToLoad)) return;
        }
        else if (currCareerStep == 5)
        {
            gameLevelToLoad = (int) gameLevels.levelRuins;
            statLvlLoaded = 3;
            weapName = "MK16 Short Holo Lamp";
            if (!HasUsedWeapon(weapName)) return;
            if (!HasUsedLevel(gameLevelToLoad)) return;
        }
        else if (currCareerStep == 6)
        {
            gameLevelToLoad = (int) gameLevels.levelRuins;
            statLvlLoaded = 3;
            weapName = "MK16 Short Holo Lamp";
            if (!HasUsedWeapon(weapName)) return;
            if (!HasUsedLevel(gameLevelToLoad)) return;
        }

        // The use counter is keyed by asset index, the same key GetMostUsedWeaponName scans, so a
        // launch counts before the level is actually played.
        weapAssetIdx = AssetLoading.GetAssetIdxForName(weapName);
        PlayerPrefs.SetInt(RuntimeServices.op_Addition("CareerUseCountWeapon", weapAssetIdx),
            PlayerPrefs.GetInt(RuntimeServices.op_Addition("CareerUseCountWeapon", weapAssetIdx), 0) + 1);
        persDataHolderScript.selectedWeaponName = weapName;
        // Static loading state on PersDataHolder is set together with the instance's weapon and
        // level, and every pref is written before the scene change below.
        PersDataHolder.levelLoadings++;
        PersDataHolder.isLoadingLvlNum = 1;
        persDataHolderScript.curLevel = (gameLevels) gameLevelToLoad;
        PlayerPrefs.SetInt(RuntimeServices.op_Addition("CareerRunCountLevel", statLvlLoaded),
            PlayerPrefs.GetInt(RuntimeServices.op_Addition("CareerRunCountLevel", statLvlLoaded), 0) + 1);
        PersDataHolder.isCareerTask = true;
        PlayerPrefs.SetInt("WillOpenCareer", 1);
        // Loads the scene named "Empty Scene" with the career flags already stored.
        Application.LoadLevel("Empty Scene");
    }

    /// <summary>
    /// A level passes when its asset's state is either bought-present or integral. Only the Hangar,
    /// Ruins and Tajikistan levels are checked; any other level value returns true. Each failure
    /// shows a 4-second message naming the range Hangar, Factory or Plains respectively.
    /// </summary>
    public virtual bool HasUsedLevel(int levelToLoad)
    {
        if (levelToLoad == (int) gameLevels.levelHangar &&
            ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("Hangar95")] !=
            resourceState.RES_STATE_PRESENT_BOUGHT &&
            ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("Hangar95")] !=
            resourceState.RES_STATE_INTEGRAL)
        {
            MessageSystem.ShowMessageInst("Firing range Hangar has to be downloaded first.", 4f);
            return false;
        }
        else if (levelToLoad == (int) gameLevels.levelRuins &&
                 ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("Ruins95")] !=
                 resourceState.RES_STATE_PRESENT_BOUGHT &&
                 ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("Ruins95")] !=
                 resourceState.RES_STATE_INTEGRAL)
        {
            MessageSystem.ShowMessageInst("Firing range Factory has to be downloaded first.", 4f);
            return false;
        }
        else if (levelToLoad == (int) gameLevels.levelTajikistan &&
                 ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("Tajikistan95")] !=
                 resourceState.RES_STATE_PRESENT_BOUGHT &&
                 ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName("Tajikistan95")] !=
                 resourceState.RES_STATE_INTEGRAL)
        {
            MessageSystem.ShowMessageInst("Firing range Plains has to be downloaded first.", 4f);
            return false;
        }
        else return true;
    }

    public virtual bool HasUsedWeapon(string weapName)
    {
        // Same rule for a weapon asset. On failure the message reads, e.g., "Weapon G36K has to be
        // downloaded first."
        if (ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName(weapName)] !=
            resourceState.RES_STATE_PRESENT_BOUGHT &&
            ResourceManager.resourceItems[AssetLoading.GetAssetIdxForName(weapName)] !=
            resourceState.RES_STATE_INTEGRAL)
        {
            MessageSystem.ShowMessageInst(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Weapon ", weapName),
                " has to be downloaded first."), 4f);
            return false;
        }
        else return true;
    }

    public virtual void Main()
    {
    }
}
