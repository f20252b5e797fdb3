/*
 * Draws the top menu bar and handles its clicks, along with the full-screen overlays it opens: the
 * help image, options toggles, weapon-list sorting and the career screen. The layout is designed
 * at 1024x768 and scaled to the screen height. Start finds the sibling components, computes the
 * overlay rects and waits for the resource manager's startGame before it activates the bar.
 * DelayedInits sets fonts and bar positions a tenth of a second later. OnGUI redraws everything
 * each pass from shared state: curOverlay names the last chosen overlay, overlayActive says
 * whether it is shown, and most buttons toggle that pair or hand work to the sibling screens.
 * Static flags and PlayerPrefs keys carry settings, a pending career opening and a forced restart
 * across scene loads, while the static music source is paused, faded or resumed around app pauses.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class MenuBarGUI : MonoBehaviour
{
    [NonSerialized]
    public static bool debugAllBought = false;//для быстрых тестов
    /// <summary>
    /// Update calls the virtual debugCheckForBuyTest every frame while this is true; the base
    /// method does nothing.
    /// </summary>
    public static bool debugAllowPackBuyOnSpace = true;//for temp debug only
    public static bool debugAllFRAvailable = true;
    
    /// <summary>
    /// Seconds the app may stay in the background before a resume reloads the Menu level;
    /// OnApplicationPause compares against it.
    /// </summary>
    float inactTimeToForceRestart = 300;
    /// <summary>
    /// pauseTime keeps its default DateTime.MinValue until the first pause, and the resume check
    /// treats that value as "never paused".
    /// </summary>
    DateTime pauseTime, resumeTime;
    /// <summary>
    /// Alpha of the overlay background texture for every overlay except the career one, which OnGUI
    /// draws at 0.96.
    /// </summary>
    public static float overlayAlpha = 0.9f;
    
    string downloadText;

    /// <summary>
    /// Indexed by pack number; Start fills only entries 1 and 2, so the other entries stay null.
    /// </summary>
    public static string[] expPackName = new string[10];
    public static string[] expPackDesc = new string[10];
    
    /// <summary>
    /// The overlay chosen last. It keeps its value after the overlay closes, so every toggle tests
    /// it together with overlayActive.
    /// </summary>
    [HideInInspector]
    public overlays curOverlay = overlays.OVER_NONE;

    //INTRO MENU SMTH
    public Texture2D buttWeaponsTexture;

    public Texture2D buttBackTexture;
    public Texture2D buttAchievTexture;
    public Texture2D buttOptTexture;
    public Texture2D buttHelpTexture;

    public Texture2D cropBlackTile;

    public GUIStyle myButtonWeaponsStyle;
    public GUIStyle myButtonBackStyle;
    public GUIStyle myButtonAchievStyle;
    public GUIStyle myButtonFilterStyle;
    public GUIStyle myButtonOptStyle;
    public GUIStyle myButtonHelpStyle;
    public GUIStyle myTextSwitchNameStyle;
    public GUIStyle myTextSwitchContentStyle;
    public GUIStyle myNoSortingTextStyle;
    public GUIStyle myDownloadTextStyle;
    public GUIStyle myBasicToggleButtStyle;
    public GUIStyle mySoundToggleButtStyle;
    public Texture2D careerGlowTexture;

    public GUIStyle myHelpTextStyle;

    float defMusicSourceVolume = 1.0f;

    /// <summary>
    /// Best score per map, filled by GetLocalScores from the keys PersBest_Map0 to PersBest_Map3.
    /// </summary>
    [NonSerialized]
    public static int[] bestScore = new int[4];
    [NonSerialized]
    public static bool ignoreGUIbarClicks = false;//Ключ, при наличии которого не работают кнопки меню.
    //Введен для блокировки функционала при открытой форме "Preview"
    [NonSerialized]
    public static bool overlayActive = false;//Открыта ли "полноэкранная" форма

    /// <summary>
    /// Top-left of the bar in screen pixels, set in DelayedInits; the four sizes below are the
    /// scaled width and height of each bar button, laid out left to right.
    /// </summary>
    Vector2 weaponListMenuPos;//Общее количество пикселей между краями
    Vector2 weaponListMenuBackSize;
    Vector2 weaponListMenuAchievSize;
    Vector2 weaponListMenuOptSize;
    Vector2 weaponListMenuHelpSize;

    Vector2 downloadTextPos;

    Rect SFXButtonRect;
    Rect MusicButtonRect;

    Rect CollapseButtonRect;

    Rect helpTextAreaRect;

    Rect sortTextRect1;
    Rect sortTextRect2;
    Rect sortTextRect3;

    Rect sortButtSoundRect;
    Rect sortButtMusicRect;
    Rect sortButtPostFB;
    Rect sortButtPostOF;
    Rect sortButtDownload;
    Rect sortButtReset;

    Rect sortButtRect1;
    Rect sortButtRect2;
    Rect sortButtRect3;

    float sortOptionValuesOffs;

    WeaponDetail WeaponDetailScript;
    WeaponInfo WeaponInfoScript;
    WeaponMap WaponMapScript;

    [HideInInspector]
    public Achievements AchievementScript;
    IntroMenu IntroScreenScript;
    OnlineCom OnlineComScript;
    Menu WeaponListScript;
    ConfirmDialog confirmDialogScript;
    ResourceManager resourceManagerScript;
    [HideInInspector]
    public CareerScreen careerScreenScript;

    public GUISkin myGUISkin;

    public string noSortingText;

    public FontRefs fontRefScript;

    public Texture2D bcgOverlayTxtr;
    /// <summary>
    /// Captured from the weapon list when the sort overlay opens and flipped by the open/close-all
    /// button; it picks that button's label and the argument passed to ToggleAllFamilyGroups.
    /// </summary>
    public bool weaponListHasOpenGrps = true;

    public string helpStringIntro = "helpStringIntro";
    public string helpStringWeaponList = "helpStringWeaponList";
    public string helpStringWeaponInfo = "helpStringWeaponInfo";
    public string helpStringWeaponPreview = "helpStringWeaponPreview";
    public string helpStringSRMap = "helpStringSRMap";

    public string optStringIntro = "optStringIntro";
    public string optStringWeaponList = "optStringWeaponList";
    public string optStringWeaponInfo = "optStringWeaponInfo";
    public string optStringWeaponPreview = "optStringWeaponPreview";
    public string optStringSRMap = "optStringSRMap";

    public string achievString = "achievString";

    /// <summary>
    /// Design resolution set by SetAspectRatio. With aspectRatio it drives every GetAspAdjusted
    /// helper, so SetAspectRatio must run before those helpers are used, or they scale everything
    /// by 0.
    /// </summary>
    [NonSerialized]
    public static Vector2 baseRes;
    [NonSerialized]
    public static float aspectRatio;
    [NonSerialized]
    public static bool aspectRatioSet;

    /// <summary>
    /// Reset to 0 at the start of each OnGUI pass and advanced by each bar button's width,
    /// truncated to int.
    /// </summary>
    int xOffs = 0; //Смещение по оси X для выравнивания кнопок под разные экраны

    public Texture2D fadeBcg;
    /// <summary>
    /// Opacity of the fade-in cover that OnGUI draws last once menuInitDone is set; it falls from 1
    /// to 0 in about two seconds.
    /// </summary>
    public float fadeBcgAlpha = 1.0f;
    [NonSerialized]
    public static bool menuInitDone = false;

    public Texture2D helpScreenImage;
    /// <summary>
    /// True between LoadHelpScreen and ReleaseHelpScreen; it gates both drawing the image and
    /// unloading it.
    /// </summary>
    public bool helpScreenLoaded = false;
    public Rect helpScreenImageRect;


    /// <summary>
    /// Armed while Escape is up. Update runs the back action only on the first frame Escape is down
    /// after being up, so holding the key does not repeat it.
    /// </summary>
    public bool BackKeyReset = false;

    public bool MenuKeyReset = false;
    public bool HomeKeyReset = false;
    /// <summary>
    /// While true, OnGUI paints only bcgOverlayTxtr and returns before drawing the bar.
    /// </summary>
    bool keepBlackBcg = false;//Оставлять ли текуший бэкграунд (чёрный одноцветный) до того, как будет готова меню база.

    [NonSerialized]
    public static GameObject MusicSourceObj;

    /// <summary>
    /// Set once Start has seen startGame; OnGUI draws nothing while both this and keepBlackBcg are
    /// false.
    /// </summary>
    public bool isActive = false;
    /// <summary>
    /// Pulses a glow over the career button until the player first opens it, which is recorded in
    /// Pref_CareerEntered.
    /// </summary>
    bool careerGlowActive = false;

    /// <summary>
    /// Scratch label reused by the overlay buttons in OnGUI.
    /// </summary>
    public string str = "AAA";
    
    // inactTimeToForceRestart
    //При сворачивании приложения, засекает время. При возвращении - проверяет, сколько с момента сворачивания прошло времени.
    // Если больше 5 минут - перезапускает игру
    public virtual void OnApplicationQuit()
    {
        // Ends the analytics session when the app quits, just as a pause does in
        // OnApplicationPause.
        print("FLURRY DATA SENT");
        FlurryAndroid.onEndSession();
    }

    public virtual IEnumerator OnApplicationPause(bool pause)
    {
        // Unity runs this as a coroutine, so the reload below can wait 0.1 s. The analytics
        // session ends on pause and restarts on resume on every platform; everything after the
        // platform check runs only on Android and iPhone.
        TimeSpan span = new TimeSpan(); //задаём пустой таймспан
        //При сворачивании приложения
        if (pause){
            print("FLURRY DATA SENT");
            FlurryAndroid.onEndSession();
        }
        else{
            print("FLURRY INIT SESSION");
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
        }

        if ((Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.IPhonePlayer)){
            yield break;
        }

        // Music is paused or resumed only when the player has it enabled, so a disabled track
        // stays silent after a resume.
        if (PersDataHolder.musicEnabled){
            if (pause){
                ToggleMenuMusic(false);
            }
            else{
                ToggleMenuMusic(true);
            }
        }

        // On pause the music volume is zeroed, the time is taken and the main camera viewport
        // shrinks to nothing so no frame renders. Resume restores the full viewport and
        // defMusicSourceVolume.
        if (pause){
            //отключить звук плеера
            if (MusicSourceObj != null) MusicSourceObj.audio.volume = 0;

            // pauseTime is only written on pause, so the resume check below measures the time spent in
            // background.
            pauseTime = DateTime.UtcNow; //Засекаем текущее время

            //отключить отображение камеры
            Camera.main.rect = new Rect(0, 0, 0, 0);
        }
        else{
            //включить звук плеера
            if (MusicSourceObj != null) MusicSourceObj.audio.volume = defMusicSourceVolume;

            //включить отображение камеры
            Camera.main.rect = new Rect(0, 0, 1, 1);

            // Example: 301 s in the background gives TotalSeconds 301 > 300, so after 0.1 s
            // GameForceRestarts is set to 1 and Menu loads again; 299 s just resumes.
            resumeTime = DateTime.UtcNow; //Засекаем текущее  время
            span = resumeTime - pauseTime; //высчитываем разницу между временем
            // A value of exactly 300 seconds does not restart; only a longer absence does. A resume
            // with no pause before it (pauseTime never set) does not restart either.
            if (pauseTime != DateTime.MinValue && span.TotalSeconds > inactTimeToForceRestart){ //inactTimeToForceRestart == 5 минут == 300 секунд
                yield return new WaitForSeconds(0.1f);
                // The flag stays in PlayerPrefs for the reloaded scene to read.
                PlayerPrefs.SetInt("GameForceRestarts", 1);
                Application.LoadLevel("Menu");
            }
        }
    }

    // Update is called once per frame
    public virtual void Update()
    {
        //Если кнопка назад
        if (BackKeyReset == true && Input.GetKey(KeyCode.Escape)){
            // Runs the shared back action once per Escape press, then disarms until the key is
            // released.
            PressedBack();
            BackKeyReset = false;
        }
        else if (!Input.GetKey(KeyCode.Escape)){
            BackKeyReset = true;
        }

        //Если кнопка меню
        if (MenuKeyReset == true && Input.GetKey(KeyCode.Menu)){
            // The Menu key uses the same once-per-press arming through MenuKeyReset, opening or
            // closing the options or sort overlay.
            OpenOptions();
            MenuKeyReset = false;
        }
        else if (!Input.GetKey(KeyCode.Menu)){
            MenuKeyReset = true;
        }

        if (debugAllowPackBuyOnSpace){
            debugCheckForBuyTest();
        }
    }

    public virtual void debugCheckForBuyTest()
    {
    }

    public static Rect GetAspAdjustedRect(Rect rect)
    {
        // Scales a rect given in 1024x768 design pixels by the height ratio and centres the
        // 1024-wide design horizontally. Example: on 1136x640, aspectRatio is 640/768 ≈ 0.833 and
        // the left margin is 568 − 426.7 = 141.3, so Rect(312,200,400,100) becomes x 401.3, y
        // 166.7, w 333.3, h 83.3. Screen.width / 2 is integer division, and screens narrower than
        // 4:3 give a negative margin.
        return new Rect(Screen.width / 2 - baseRes.x * aspectRatio / 2 + rect.x * aspectRatio,
            rect.y * aspectRatio,
            rect.width * aspectRatio,
            rect.height * aspectRatio);
    }

    public virtual void GetLocalScores()
    {
        // A missing key reads as 0.
        for (int i = 0; i < 4; i++) bestScore[i] = PlayerPrefs.GetInt("PersBest_Map" + i, 0);
    }

    public virtual void LoadHelpScreen()
    {
        string imagePostfix = null;
        // Only these five menu states have a help image. Any other state returns early and leaves
        // helpScreenLoaded unchanged.
        if (Menu.menuState == menuStates.GAME_INTRO) imagePostfix = "help_intro";
        else
            if (Menu.menuState == menuStates.WEAPON_LIST) imagePostfix = "help_list";
            else
                if (Menu.menuState == menuStates.WEAPON_INFO) imagePostfix = "help_info";
                else
                    if (Menu.menuState == menuStates.WEAPON_PREVIEW) imagePostfix = "help_model";
                    else
                        if (Menu.menuState == menuStates.SR_MAP) imagePostfix = "help_map";
                        else return;


        helpScreenImage = new Texture2D(800, 600);
        // Loads from Resources/Help Images/; OnGUI then draws the result in helpScreenImageRect
        // while the help overlay is shown.
        helpScreenImage = Resources.Load("Help Images/" + imagePostfix, typeof(Texture2D)) as Texture2D;
        helpScreenLoaded = true;
    }

    public virtual void ReleaseHelpScreen()
    {
        // Dropping the reference first lets UnloadUnusedAssets free the texture; the guard skips
        // the unload when nothing was loaded.
        if (!helpScreenLoaded) return;
        helpScreenImage = null;
        Resources.UnloadUnusedAssets();
        helpScreenLoaded = false;
    }

    public static Vector2 GetAspAdjustedPos(Vector2 vect)
    {
        // Same mapping as GetAspAdjustedRect, applied to a point: x gets the centring margin and y
        // is only scaled.
        return new Vector2(Screen.width / 2 - baseRes.x * aspectRatio / 2 + vect.x * aspectRatio, 
            vect.y * aspectRatio);
    }

    public static Vector2 GetAspAdjustedSize(Vector2 vect)
    {
        // Sizes and distances are only scaled, never offset.
        return new Vector2(vect.x * aspectRatio, vect.y * aspectRatio);
    }

    public static float GetAspAdjustedDist(float dist)
    {
        return dist * aspectRatio;
    }

    public virtual void SetAspectRatio()
    {
        baseRes.x = 1024;
        baseRes.y = 768;
        // This is a height ratio only; baseRes.y is a float, so the division is not integer.
        // Example: a screen 768 high gives 1.0, and 1536 gives 2.0.
        aspectRatio = Screen.height / baseRes.y;
        aspectRatioSet = true;
    }

    // Use this for initialization

    //2CHAPSTART
    public virtual IEnumerator Start()
    {
        // Less than 10 s since launch counts as a fresh start, so a leftover WillOpenCareer flag
        // is cleared. On a later scene reload the flag survives and the career overlay opens
        // below.
        if (Time.realtimeSinceStartup < 10){
            PlayerPrefs.SetInt("WillOpenCareer", 0);//ставится сервером, если была выполнена 10е, 20е или 30е задача
        }

        GetLocalScores();

        // Only packs 1 and 2 get a name and description here.
        expPackName[1] = "Expansion Pack #1";
        expPackDesc[1] = "Contains additional 23 rifles and extra shooting range";
        expPackName[2] = "Expansion Pack #2";
        expPackDesc[2] = "Contains additional 5 sniper rifles and extra shooting range";


        // DelayedInits runs 0.1 s later and sets the fonts and bar positions; until then those
        // rects are all zero.
        Invoke("DelayedInits", 0.1f);

        // Each sibling screen is looked up on this same GameObject; a missing component leaves its
        // field null.
        WeaponDetailScript = GetComponent(typeof(WeaponDetail)) as WeaponDetail;
        WeaponInfoScript = GetComponent(typeof(WeaponInfo)) as WeaponInfo;
        WaponMapScript = GetComponent(typeof(WeaponMap)) as WeaponMap;
        OnlineComScript = GetComponent(typeof(OnlineCom)) as OnlineCom;
        IntroScreenScript = GetComponent(typeof(IntroMenu)) as IntroMenu;
        WeaponListScript = GetComponent(typeof(Menu)) as Menu;
        careerScreenScript = GetComponent(typeof(CareerScreen)) as CareerScreen;
        AchievementScript = GetComponent(typeof(Achievements)) as Achievements;
        confirmDialogScript = GetComponent(typeof(ConfirmDialog)) as ConfirmDialog;
        resourceManagerScript = GetComponent(typeof(ResourceManager)) as ResourceManager;
        fontRefScript = GetComponent(typeof(FontRefs)) as FontRefs;

        // fontRefScript must be found first, because the skin's button font comes from it.
        myGUISkin.button.font = fontRefScript.GetProperFont(fontRefScript.fontSmall1024);

        helpScreenImageRect = GetAspAdjustedRect(new Rect(112, 184, 800, 500));

        sortButtRect1 = GetAspAdjustedRect(new Rect(312, 200, 400, 100));//Значения высчитываются для полноэкранного перехватывающего GUI
        sortButtRect2 = GetAspAdjustedRect(new Rect(312, 400, 400, 100));
        sortButtRect3 = GetAspAdjustedRect(new Rect(312, 600, 400, 100));

        // On iPhone the sound and music buttons sit 100 design pixels lower. The rest of the
        // options column is shared, spaced 110 pixels apart.
        if (Application.platform == RuntimePlatform.IPhonePlayer){
            sortButtSoundRect = GetAspAdjustedRect(new Rect(312, 275, 400, 80));
            sortButtMusicRect = GetAspAdjustedRect(new Rect(312, 385, 400, 80));
        }
        else{
            sortButtSoundRect = GetAspAdjustedRect(new Rect(312, 175, 400, 80));
            sortButtMusicRect = GetAspAdjustedRect(new Rect(312, 285, 400, 80));
        }
        sortButtPostOF = GetAspAdjustedRect(new Rect(312, 395, 400, 80));
        sortButtDownload = GetAspAdjustedRect(new Rect(312, 505, 400, 80));
        sortButtReset = GetAspAdjustedRect(new Rect(312, 615, 400, 80));

        // A stored 0 means scores were saved locally but never sent, so they are posted now; a
        // missing key counts as up to date.
        if (PlayerPrefs.GetInt("CloudsScoresUpToDate", 1) == 0){
            OnlineComScript.PostLocalScores();
        }

        //Пытаемся найти плеер по имени объекта (плеер в данном случае - объект с привязанным к нему музыкальным компонентом)
        MusicSourceObj = GameObject.Find("Music Source");

        // Until startGame becomes true, keepBlackBcg keeps OnGUI painting only the plain
        // background; the loop yields once per frame.
        ResourceManager resourceManager = GetComponent(typeof(ResourceManager)) as ResourceManager;
        keepBlackBcg = true;
        while (!resourceManager.startGame) yield return null;
        keepBlackBcg = false;
        isActive = true;

        // Reset here so the career overlay opens only once per flag, with its stats refreshed
        // before it shows.
        if (PlayerPrefs.GetInt("WillOpenCareer", 0) == 1){//после 10ой задачи 2го chap
            PlayerPrefs.SetInt("WillOpenCareer", 0);
            careerScreenScript.RefreshStatValues();
            curOverlay = overlays.OVER_CAREER;
            overlayActive = true;
            careerScreenScript.isActive = true;
            isActive = true;
        }
        // A player who has never opened the career screen gets the pulsing glow on its button.
        if (PlayerPrefs.GetInt("Pref_CareerEntered", 0) == 0){
            careerGlowActive = true;
        }
    }
    //2CHAPEND


    public virtual void DelayedInits()
    {
        // The font is picked by exact resolution: 1024x768 uses the 1024 fonts, 480x320 the 480
        // fonts, and any other screen the 960 fonts.
        if ((Screen.width == 1024) && (Screen.height == 768))
        {
            myTextSwitchNameStyle.font = fontRefScript.fontLarge1024;
            myTextSwitchContentStyle.font = fontRefScript.fontLarge1024;
            myNoSortingTextStyle.font = fontRefScript.fontMedium1024;
        }
        else
        {
            if ((Screen.width == 480) && (Screen.height == 320)){
                myTextSwitchNameStyle.font = fontRefScript.fontLarge480;
                myTextSwitchContentStyle.font = fontRefScript.fontLarge480;
                myNoSortingTextStyle.font = fontRefScript.fontLarge480;
            }
            else{
                myTextSwitchNameStyle.font = fontRefScript.fontLarge960;
                myTextSwitchContentStyle.font = fontRefScript.fontLarge960;
                myNoSortingTextStyle.font = fontRefScript.fontLarge960;
            }
        }



        downloadTextPos = GetAspAdjustedPos(new Vector2(512, 730));

        // Bar buttons are laid out from x 30, y 63 in design pixels; each size gives a button's
        // width and the shared height of 87.
        weaponListMenuPos = GetAspAdjustedPos(new Vector2(30, 63));//Значения высчитываются для полноэкранного перехватывающего GUI
        weaponListMenuBackSize = GetAspAdjustedSize(new Vector2(229, 87));
        weaponListMenuAchievSize = GetAspAdjustedSize(new Vector2(351, 87));
        weaponListMenuOptSize = GetAspAdjustedSize(new Vector2(225, 87));
        weaponListMenuHelpSize = GetAspAdjustedSize(new Vector2(155, 87));

        helpTextAreaRect = GetAspAdjustedRect(new Rect(150, 200, 800, 350));

        SFXButtonRect = GetAspAdjustedRect(new Rect(400, 250, 80, 80));
        MusicButtonRect = GetAspAdjustedRect(new Rect(400, 450, 80, 80));

        CollapseButtonRect = GetAspAdjustedRect(new Rect(300, 450, 80, 80));

        sortTextRect1 = GetAspAdjustedRect(new Rect(150, 200, 480, 100));
        sortTextRect2 = GetAspAdjustedRect(new Rect(150, 350, 480, 100));
        sortTextRect3 = GetAspAdjustedRect(new Rect(400, 600, 480, 100));
        sortOptionValuesOffs = GetAspAdjustedDist(350);
    }

    /// <summary>
    /// Plays the click and toggles, so the button that opened the overlay also closes it. In the
    /// weapon list it drives the sort overlay and first records whether any groups are open;
    /// elsewhere it drives the options overlay. If a different overlay is showing, this one
    /// replaces it instead of closing.
    /// </summary>
    public virtual void OpenOptions()
    {
        WeaponListScript.PlayClickSound();
        if (Menu.menuState == menuStates.WEAPON_LIST)
        {
            if ((curOverlay == overlays.OVER_SORT)&&(overlayActive)){
                overlayActive = false;
            }
            else{
                weaponListHasOpenGrps = WeaponListScript.IsAnyGroupsOpen();
                curOverlay = overlays.OVER_SORT;
                overlayActive = true;
            }
        }
        else //Всё, кроме списка оружия
        {
            if ((curOverlay == overlays.OVER_OPTIONS)&&(overlayActive)){
                overlayActive = false;
            }
            else{
                curOverlay = overlays.OVER_OPTIONS;
                overlayActive = true;
            }
        }
    }

    public virtual void OnGUI()
    {
        // OnGUI runs once per GUI event, several times a frame. Depth, colour and skin are set
        // again each pass because the branches below leave GUI.color faded or red.
        GUI.depth = 10;
        GUI.color = Color.white;
        GUI.skin = myGUISkin;

        // Inactive until Start has finished waiting for resources. Before that only the black
        // background below is drawn.
        if (!isActive && !keepBlackBcg) return;
        
        xOffs = 0;
        GUIStyle style;
        string helpText;

        //Самый первый фон под всё остальное, когда информация об элементах извне готова
        if ((overlayActive) && (bcgOverlayTxtr != null) && !keepBlackBcg)
        {
            // Background for an open overlay: the career overlay at 0.96 alpha, others at
            // overlayAlpha, stretched over the whole screen beneath the bar.
            if (curOverlay == overlays.OVER_CAREER){
                SetGUIAlpha(0.96f);
            }
            else{
                SetGUIAlpha(overlayAlpha);
            }
            GUI.DrawTexture(new Rect(0, 0, Screen.width , Screen.height), bcgOverlayTxtr);
            SetGUIAlpha(1);
        }
        else{
            if (keepBlackBcg){
                GUI.DrawTexture(new Rect(0, 0, Screen.width , Screen.height), bcgOverlayTxtr);
                return;//пропускает вывод бара до того, как всё окончательно загрузится
            }
        }

        // && binds tighter than ||, so on the intro screen the weapons button shows when no
        // overlay is open, or when the open one is not help, options or career. Otherwise the same
        // slot shows the back button.
        if ((Menu.menuState == menuStates.GAME_INTRO) && ((!overlayActive) || (curOverlay != overlays.OVER_HELP) && (curOverlay != overlays.OVER_OPTIONS) && (curOverlay != overlays.OVER_CAREER)))
        {
            // The button is drawn before the checks, so it always stays visible. A click acts only
            // when no confirm dialog is up and bar clicks are not blocked. It reuses the back
            // button's size.
            if (GUI.Button(new Rect(weaponListMenuPos.x, weaponListMenuPos.y, weaponListMenuBackSize.x, weaponListMenuBackSize.y), "", myButtonWeaponsStyle) && !ConfirmDialog.isActive && !ignoreGUIbarClicks){
                WeaponListScript.PlayClickSound();
                overlayActive = false;
                PressedWeapons();
            }
        }
        else
            if (GUI.Button(new Rect(weaponListMenuPos.x, weaponListMenuPos.y, weaponListMenuBackSize.x, weaponListMenuBackSize.y), "", myButtonBackStyle) && !ConfirmDialog.isActive && !ignoreGUIbarClicks)
            {
                PressedBack();
            }

        // Example at aspectRatio 1: the four bar buttons start at x 30, 259, 610 and 835 and end
        // at 990, inside the 1024 design width.
        xOffs += (int)weaponListMenuBackSize.x;

        // Bar buttons behind the help, options, sort or career overlays are dimmed to 0.35 alpha;
        // they are only dimmed and still take clicks.
        if (overlayActive){
            if ((curOverlay == overlays.OVER_HELP) || (curOverlay == overlays.OVER_OPTIONS) || (curOverlay == overlays.OVER_SORT) || (curOverlay == overlays.OVER_CAREER)){
                SetGUIAlpha(0.35f);
            }
            else{
                SetGUIAlpha(1);
            }
        }
        else{
            SetGUIAlpha(1);
        }
        if (GUI.Button(new Rect(weaponListMenuPos.x + xOffs, weaponListMenuPos.y, weaponListMenuAchievSize.x, weaponListMenuAchievSize.y), "", myButtonAchievStyle) && !ConfirmDialog.isActive && !ignoreGUIbarClicks)
        {
            WeaponListScript.PlayClickSound();
            // A second click closes the career overlay. Otherwise the overlay opens with refreshed
            // stats and the saved career step, replacing any other overlay.
            if ((curOverlay == overlays.OVER_CAREER)&&(overlayActive))
            {
                overlayActive = false;
                careerScreenScript.isActive = false;
            }
            else{
                careerScreenScript.RefreshStatValues();
                curOverlay = overlays.OVER_CAREER;
                overlayActive = true;

                careerScreenScript.isActive = true;
                CareerScreen.currCareerStep = PlayerPrefs.GetInt("CareerCurrState", 0);

                // The first visit turns the glow off for good through Pref_CareerEntered.
                if (careerGlowActive){
                    careerGlowActive = false;
                    PlayerPrefs.SetInt("Pref_CareerEntered", 1);
                }
            }
            if (MessageSystem.showingMessage) MessageSystem.HideCurrMessage();
        }

        if (!overlayActive){
            if (careerGlowActive){
                // The glow pulses with a period of about 2.1 s (2π/3) and peaks near alpha 0.53.
                SetGUIAlpha(0.2f + Mathf.Sin(Time.realtimeSinceStartup * 3) / 3);
                GUI.DrawTexture(new Rect(weaponListMenuPos.x + xOffs, weaponListMenuPos.y, weaponListMenuAchievSize.x, weaponListMenuAchievSize.y), careerGlowTexture);
                SetGUIAlpha(1);
            }
        }

        xOffs += (int)weaponListMenuAchievSize.x;

        style = null;
        // The third slot shows Options outside the weapon list and the sort filter inside it; both
        // call OpenOptions.
        if (Menu.menuState != menuStates.WEAPON_LIST)
        {
            style = myButtonOptStyle;
        }
        else
        {
            style = myButtonFilterStyle;
        }

        if (overlayActive)
        {
            if ((curOverlay == overlays.OVER_HELP) || (curOverlay == overlays.OVER_OPTIONS) || (curOverlay == overlays.OVER_SORT) || (curOverlay == overlays.OVER_CAREER))
            {
                SetGUIAlpha(0.35f);
            }
            else
            {
                SetGUIAlpha(1);
            }
        }
        else
        {
            SetGUIAlpha(1);
        }

        if (GUI.Button(new Rect(weaponListMenuPos.x + xOffs, weaponListMenuPos.y, weaponListMenuOptSize.x, weaponListMenuOptSize.y), "", style) && !ConfirmDialog.isActive && !ignoreGUIbarClicks)
        {
            // The career screen is deactivated because another overlay is about to replace it.
            if ((curOverlay == overlays.OVER_CAREER)&&(overlayActive)) careerScreenScript.isActive = false;
            OpenOptions();
        }

        xOffs += (int)weaponListMenuOptSize.x;

        if (overlayActive)
        {
            if ((curOverlay == overlays.OVER_HELP) || (curOverlay == overlays.OVER_OPTIONS) || (curOverlay == overlays.OVER_SORT) || (curOverlay == overlays.OVER_CAREER))
            {
                SetGUIAlpha(0.35f);
            }
            else
            {
                SetGUIAlpha(1);
            }
        }
        else
        {
            SetGUIAlpha(1);
        }

        if (GUI.Button(new Rect(weaponListMenuPos.x + xOffs, weaponListMenuPos.y, weaponListMenuHelpSize.x, weaponListMenuHelpSize.y), "", myButtonHelpStyle) && !ConfirmDialog.isActive && !ignoreGUIbarClicks)
        {
            WeaponListScript.PlayClickSound();
            // Help toggles like the other buttons: closing releases the image, and opening loads
            // the image for the current menu state.
            if ((curOverlay == overlays.OVER_HELP) && (overlayActive))
            {
                overlayActive = false;
                ReleaseHelpScreen();
            }
            else
            {
                if ((curOverlay == overlays.OVER_CAREER) && (overlayActive)) careerScreenScript.isActive = false;
                LoadHelpScreen();
                curOverlay = overlays.OVER_HELP;
                overlayActive = true;
            }
        }

        if (overlayActive){//Текст помощи по "странице"
            helpText = null;
            if (curOverlay == overlays.OVER_HELP)
            {
                // The image is drawn at full alpha, then the previous alpha is restored.
                if (helpScreenLoaded){
                    float colMem = GUI.color.a;
                    SetGUIAlpha(1);
                    GUI.DrawTexture(helpScreenImageRect, helpScreenImage);
                    SetGUIAlpha(colMem);
                }
            }
            else
                if (curOverlay == overlays.OVER_OPTIONS) //Доп. параметры: Вк/Выкл. Эфекты, Вкл./Выкл. фоновая музыка, (Вкл./Выкл. резрешения постить на Open Feint) 
                {
                    // Each toggle shows its current state and draws at 0.5 alpha when off. A click
                    // flips the static setting and stores it in PlayerPrefs as 1 or 0.
                    if (PersDataHolder.SFXEnabled){
                        str = "SOUND EFFECTS: ON";
                        SetGUIAlpha(1);
                    }
                    else
                    {
                        str = "SOUND EFFECTS: OFF";
                        SetGUIAlpha(0.5f);
                    }
                    if (GUI.Button(sortButtSoundRect, str) && !ConfirmDialog.isActive)//SFX
                    {
                        PersDataHolder.SFXEnabled = !PersDataHolder.SFXEnabled;
                        if (PersDataHolder.SFXEnabled) PlayerPrefs.SetInt("SFXEnabled", 1);
                        else PlayerPrefs.SetInt("SFXEnabled", 0);
                        WeaponListScript.PlayClickSound();
                    }
                    if (PersDataHolder.musicEnabled){
                        str = "MUSIC: ON";
                        SetGUIAlpha(1);
                    }
                    else{
                        str = "MUSIC: OFF";
                        SetGUIAlpha(0.5f);
                    }
                    if (GUI.Button(sortButtMusicRect, str) && !ConfirmDialog.isActive)//Music
                    {
                        PersDataHolder.musicEnabled = !PersDataHolder.musicEnabled;
                        if (PersDataHolder.musicEnabled) PlayerPrefs.SetInt("musicEnabled", 1);
                        else PlayerPrefs.SetInt("musicEnabled", 0);
                        WeaponListScript.PlayClickSound();
                        // Takes effect at once by starting or pausing the music source.
                        ToggleMenuMusic(PersDataHolder.musicEnabled);
                    }

                    if (PersDataHolder.OFenabled){
                        str = "OPENFEINT ENABLED";
                        SetGUIAlpha(1);
                    }
                    else{
                        str = "OPENFEINT DISABLED";
                        SetGUIAlpha(0.5f);
                    }

                    if (GUI.Button(sortButtPostOF, str) && !ConfirmDialog.isActive)//OpenFeint
                    {
                        // Enabling broadcasts OF_ForceInit with false to this object and its
                        // children, then posts any scores still pending.
                        if (!PersDataHolder.OFenabled){
                            print(" init A");
                            gameObject.BroadcastMessage("OF_ForceInit", false);
                            PersDataHolder.OFenabled = true;
                            PlayerPrefs.SetInt("OFEnabled", 1);
                            if (PlayerPrefs.GetInt("CloudsScoresUpToDate", 1) == 0) OnlineComScript.PostLocalScores();
                        }
                        else{
                            print(" init AB");
                            PlayerPrefs.SetInt("OFEnabled", 0);
                            PersDataHolder.OFenabled = false;
                        }
                        WeaponListScript.PlayClickSound();
                    }

                    // The download controls and status line appear only in the full game version.
                    if (ResourceManager.gameVerIsFull){
                        if (ResourceManager.allowDownload){
                            str = "DOWNLOAD ENABLED";
                            SetGUIAlpha(1);
                        }
                        else{
                            str = "DOWNLOAD DISABLED";
                            SetGUIAlpha(0.5f);
                        }

                        if (GUI.Button(sortButtDownload, str) && !ConfirmDialog.isActive)
                        {
                            ResourceManager.allowDownload = !ResourceManager.allowDownload;
                            if (ResourceManager.allowDownload) PlayerPrefs.SetInt("Prefs_AllowDownload", 1);
                            else PlayerPrefs.SetInt("Prefs_AllowDownload", 0);
                            Debug.Log(" resDownloadActive ResourceManager.allowDownload " + ResourceManager.resDownloadActive + ResourceManager.allowDownload);
                            // A download coroutine starts on the resource manager only when
                            // downloads are being enabled and none is already running.
                            if ((ResourceManager.allowDownload) && (!ResourceManager.resDownloadActive))
                            {
                                Debug.Log("DL");
                                resourceManagerScript.StartCoroutine(resourceManagerScript.InitResourcesDownload());
                            }
                            WeaponListScript.PlayClickSound();
                        }

                        SetGUIAlpha(1);
                        if (GUI.Button(sortButtReset, "RESET GAME ASSETS") && !ConfirmDialog.isActive)
                        {
                            // The confirm dialog component is enabled first so it can show the
                            // forced-download prompt.
                            confirmDialogScript.enabled = true;
                            ConfirmDialog.ShowConfirmDialog(eWindowType.WIN_FORCE_DOWNLOAD);
                        }

                        // While the download is incomplete, the status checks in order: an active
                        // download (WiFi or other), then disabled downloads and no connection
                        // (both in red), then a plain count. Once downloaded reaches the item
                        // count, it reads COMPLETE.
                        if ((ResourceManager.resourcesDownloaded < ResourceManager.resourceItemsCount)){
                            if (ResourceManager.resDownloadActive){
                                if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) downloadText = "Downloading assets: " + ResourceManager.resourcesDownloaded + "/" + ResourceManager.resourceItemsCount + " (WiFI)";
                                else downloadText = "Downloading assets: " + ResourceManager.resourcesDownloaded + "/" + ResourceManager.resourceItemsCount + " (3G !)";
                            }
                            else if (!ResourceManager.allowDownload){
                                GUI.color = Color.red;
                                downloadText = "Assets downloaded: " + ResourceManager.resourcesDownloaded + "/" + ResourceManager.resourceItemsCount + " (DOWNLOAD DISABLED)";
                            }
                            else if (Application.internetReachability == NetworkReachability.NotReachable){
                                GUI.color = Color.red;
                                downloadText = "Assets downloaded: " + ResourceManager.resourcesDownloaded + "/" + ResourceManager.resourceItemsCount + " (NO CONNECTION)";
                            }
                            else downloadText = "Assets downloaded: " + ResourceManager.resourcesDownloaded + "/" + ResourceManager.resourceItemsCount;
                        }
                        else downloadText = "Assets downloaded: " + ResourceManager.resourcesDownloaded + "/" + ResourceManager.resourceItemsCount + " (COMPLETE)";
                        // Colour is reset after the label, so the red applies to the label only.
                        GUI.Label(new Rect(downloadTextPos.x, downloadTextPos.y, 0, 0), downloadText, myDownloadTextStyle);
                        GUI.color = Color.white;
                    }
                }
                else
                    if (curOverlay == overlays.OVER_SORT) //Фильтры для списка
                    {
                        // Outside the full version, the sort overlay shows only noSortingText
                        // across the whole screen.
                        if (!ResourceManager.gameVerIsFull) //Отображается текст при:
                        {
                            GUI.color = Color.white;
                            GUI.Label(new Rect(0, 0, Screen.width , Screen.height), noSortingText, myNoSortingTextStyle);
                        }
                        else//Отображаются доступные параметры
                        {
                            //Массив: Показывать всё, (Показывать только: Пистолеты, АК, АР, МГ, СВ), Грплы раскрыты/не раскрыты
                            GUI.color = Color.white;

                            // A click steps the filter from All to Handguns to Assault Rifles and
                            // back to All; other filter values are not changed by the click. The
                            // scroll then resets to the top and the shown list is rebuilt.
                            if (WeaponListScript.sortShowType == sortWeapType.SORT_TYPE_ALL) str = "All Weapons";
                            else
                                if (WeaponListScript.sortShowType == sortWeapType.SORT_TYPE_HANDGUNS) str = "Sidearms";
                                else
                                    if (WeaponListScript.sortShowType == sortWeapType.SORT_TYPE_ASSAULT_RIFLES) str = "Rifles";
                                    else
                                        if (WeaponListScript.sortShowType == sortWeapType.SORT_TYPE_MACHINEGUNS) str = "Machineguns";
                                        else
                                            if (WeaponListScript.sortShowType == sortWeapType.SORT_TYPE_SNIPER_RIFLES) str = "Sniper Rifles";
                            GUI.color = Color.white;
                            if (GUI.Button(sortButtRect1, "Showing: " + str) && !ConfirmDialog.isActive)
                            {
                                if (WeaponListScript.sortShowType == sortWeapType.SORT_TYPE_ALL){
                                    WeaponListScript.sortShowType = sortWeapType.SORT_TYPE_HANDGUNS;
                                }
                                else if (WeaponListScript.sortShowType == sortWeapType.SORT_TYPE_HANDGUNS){
                                    WeaponListScript.sortShowType = sortWeapType.SORT_TYPE_ASSAULT_RIFLES;
                                }
                                else if (WeaponListScript.sortShowType == sortWeapType.SORT_TYPE_ASSAULT_RIFLES){
                                    WeaponListScript.sortShowType = sortWeapType.SORT_TYPE_ALL;
                                }
                                WeaponListScript.currYDragOffset = 0;
                                WeaponListScript.InitShownWeaponsList();
                            }

                            // Flipping grouping rebuilds the list; the open/close-all button
                            // appears only while grouping is on.
                            if (!WeaponListScript.collapseWeaponListEnabled) str = "Group Modifications";
                            else str = "Ungroup Modifications";
                            GUI.color = Color.white;
                            if (GUI.Button(sortButtRect2, str) && !ConfirmDialog.isActive)
                            {
                                WeaponListScript.collapseWeaponListEnabled = !WeaponListScript.collapseWeaponListEnabled;
                                WeaponListScript.InitShownWeaponsList();
                            }

                            if (WeaponListScript.collapseWeaponListEnabled) {
                                if (weaponListHasOpenGrps) str = "Close all groups";
                                else str = "Open all groups";
                                GUI.color = Color.white;
                                if (GUI.Button(sortButtRect3, str) && !ConfirmDialog.isActive)
                                {
                                    // The coroutine receives the current flag, then the flag flips
                                    // so the button label swaps immediately.
                                    WeaponListScript.StartCoroutine(WeaponListScript.ToggleAllFamilyGroups(weaponListHasOpenGrps));
                                    weaponListHasOpenGrps = !weaponListHasOpenGrps;
                                    WeaponListScript.InitShownWeaponsList();
                                }
                            }
                        }
                    }
            if (helpText != string.Empty) GUI.Label(helpTextAreaRect, helpText, myHelpTextStyle);
        }

        // Any control that reports a change during this pass plays the click sound.
        if (GUI.changed)
        {
            WeaponListScript.PlayClickSound();
        }

        // The fade cover is drawn last so it covers the bar too: opaque until menuInitDone, then
        // fading out.
        if (!menuInitDone){
            if (fadeBcg != null) GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeBcg);
        }
        else{
            if (fadeBcgAlpha > 0){
                if (fadeBcg != null){
                    // Decremented only on Repaint, so the extra OnGUI events in a frame don't
                    // speed the fade; starting from 1 it reaches 0 after about 2 s.
                    if (Event.current.type == EventType.Repaint) fadeBcgAlpha -= Time.deltaTime / 2;
                    if (fadeBcgAlpha < 0) fadeBcgAlpha = 0;
                    SetGUIAlpha(fadeBcgAlpha);
                    GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeBcg);
                }
            }
        }
    }

    static void SetGUIAlpha(float alpha)
    {
        // Only alpha changes and RGB is kept, so a red label colour stays red.
        Color color = GUI.color;
        color.a = alpha;
        GUI.color = color;
    }

    //Включение/выключение музыки на звуковом источнике из кода
    public static void ToggleMenuMusic(bool play)
    {
        // The isPlaying checks stop Play from restarting a track that is already playing and skip
        // pausing one that is not playing.
        if (MusicSourceObj == null) return;
        if (play)
        {
            if (!MusicSourceObj.audio.isPlaying) MusicSourceObj.audio.Play();
        }
        else
        {
            if (MusicSourceObj.audio.isPlaying) MusicSourceObj.audio.Pause();
        }
    }

    public virtual bool ReadyToLoad()
    {
        // True when there is no music source or it is not playing, for example after FadeMusic
        // finishes, so a caller can poll this before loading.
        if (MusicSourceObj == null) return true;
        if (!MusicSourceObj.audio.isPlaying) return true;
        else return false;
    }

    public virtual void FadeOutMusic()
    {
        StartCoroutine(FadeMusic());
    }

    public virtual IEnumerator FadeMusic()
    {
        if (MusicSourceObj == null) yield break;
        // Each frame moves the volume Time.deltaTime*2 of the way toward 0. At 60 fps that is
        // about 3.3% per frame, so from 1.0 it drops below 0.02 after about 115 frames, near 1.9
        // s. The source then stops and its volume is reset, so the next Play starts at full level.
        while (MusicSourceObj.audio.volume > 0.02f)
        {
            MusicSourceObj.audio.volume = Mathf.Lerp(MusicSourceObj.audio.volume, 0, Time.deltaTime * 2);
            yield return null;
        }
        MusicSourceObj.audio.Stop();
        MusicSourceObj.audio.volume = defMusicSourceVolume;
    }

    //Непосредственные действия при обработке кнопок
    public virtual void PressedWeapons()
    {
        // The intro screen handles moving itself away toward the weapon list.
        IntroScreenScript.MoveIntroAway();
    }

    public virtual void PressedBack()
    {
        // Shared by the Escape key and the bar's back button. A showing confirm dialog resolves
        // the press itself.
        MessageSystem.HideCurrMessageInst();
        WeaponListScript.PlayClickSound();
        if (ConfirmDialog.isActive) confirmDialogScript.ResolveBackPress();
        else
        {
            // With no overlay open while the resource manager or intro menu reports active, back
            // asks whether to quit.
            if ((!overlayActive) && ((ResourceManager.isActive) || (IntroMenu.isActive)))
            {
                //Обработка в начальном окне
                confirmDialogScript.enabled = true;
                ConfirmDialog.ShowConfirmDialog(eWindowType.WIN_QUIT);
                return;
            }
            // Otherwise back closes the open overlay, and for the career overlay it also
            // deactivates the career screen.
            if ((curOverlay == overlays.OVER_CAREER) && (overlayActive))
            {
                careerScreenScript.isActive = false;
                overlayActive = false;
            }
            else if (overlayActive)
            {
                overlayActive = false;
            }
            else//Переход на одну страницу назад... кнопка ведёт по-разному в зависимости от того, что конкретно открыто
            {
                if (MessageSystem.showingMessage) MessageSystem.HideCurrMessage();
                // With nothing open, back steps one page: the preview animates away, info and map
                // return to the list, and the list returns to the intro; other states do nothing.
                if (Menu.menuState == menuStates.WEAPON_PREVIEW) WeaponDetailScript.StartCoroutine(WeaponDetailScript.MoveWeaponAway());
                else if (Menu.menuState == menuStates.WEAPON_INFO) WeaponInfoScript.ReturnToList();
                else if (Menu.menuState == menuStates.SR_MAP) WaponMapScript.ReturnToList();
                else if (Menu.menuState == menuStates.WEAPON_LIST) WeaponListScript.ReturnToIntro();
            }
        }
    }
}
