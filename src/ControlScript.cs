/*
 * Runs a firing-range session. Awake clears the shared statics and reads the level, weapon and
 * career task; Start wires up the sibling components and draws the weapon one frame later. Each OK
 * on the level settings starts a round through LevelReStart. Update gathers the touches, and once
 * the buttons have taken theirs, the next Update's HandleShooting fires from what is left. A round
 * ends only once, through ShootingDone, called by the countdown, by a delayed call after the last
 * shot, or by AdvanceCareer; it stores the best score and career time. OnGUI shows one screen at a
 * time by priority, or the HUD, with the fade on top.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The range controller, on "Game Controls" in the "Firing Range" scene. It takes the level, weapon
/// and career task from the menu, runs the rounds (level settings, restart, countdown, end), turns
/// the touches into button presses and shots, keeps score and best scores, advances the career and
/// draws the HUD and the range screens.
/// </summary>
[System.Serializable]
public class ControlScript : MonoBehaviour {

	// ***************************************************************************************
	// STATICS SHARED WITH THE OTHER RANGE SCRIPTS
	// ***************************************************************************************

	public static WeaponScript gCurrWeaponScript;			// the weapon the player picked, once drawn
	public static ShooterCam gShooterCamScript;				// set by ShooterCam.Start
	public static eCurrControlType gCurrControlType = eCurrControlType.TiltControl;

	public static int curScore;								// raw points; shown as Round(curScore * scoreMulti)
	public static bool readyToShoot;						// a round is running
	public static bool gameButtonsDisabled = true;			// range buttons ignore presses
	public static bool oneTargActiveOnly;
	public static bool targetsStartDown;
	public static int curActiveTargIdx = -1;
	public static int lastActiveTargIdx = -1;
	/// <summary>
	/// Only the first actTargScriptArrayCount entries are used; LevelReStart walks that many and
	/// skips empty slots.
	/// </summary>
	public static TargetScript[] actTargScriptArray = new TargetScript[100];
	public static int actTargScriptArrayCount;
	public static int civTargsInRow;

	// hit ring: x, y texture coordinates of the hit and z the target's index
	public static int targetMaxHitsCount = 50;
	/// <summary>
	/// RefreshHitDots scans the first targetHitsCount entries; LevelReStart zeroes both counters
	/// each round.
	/// </summary>
	public static Vector3[] targetHits = new Vector3[targetMaxHitsCount];
	public static int targetHitsRewrPos;
	public static int targetHitsCount;
	public static int curPreviewedTargIdx = -1;				// whose hits the HUD shows

	public static float curCDTime;							// seconds left in a timed round
	public static float levelFadeInAlpha = 1.0f;			// full-screen fade

	// touches of this frame; myButton.LateUpdate takes those on buttons off currTouchPoints
	public static Vector2[] currTouchesArray = new Vector2[10];
	/// <summary>
	/// Update sets this to the number of touches gathered. After the buttons lower it, the next
	/// Update passes it to HandleShooting as the free-touch count, so shots act on the previous
	/// frame's touches.
	/// </summary>
	public static int currTouchPoints;
	/// <summary>
	/// Cleared each Update and read in the next frame as prevButton; a pressed button marks the
	/// current drag tap as taken.
	/// </summary>
	public static bool anyButtonIsPressed;

	public static bool showCompleteWeaponsOnly = false;	// read by WeaponMenuDef in the menu

	// last hit's points, shown by the score for a moment
	private static int lastHitPoints;
	/// <summary>
	/// Counted down in Update; DrawHUD shows the points while this is positive and fades them over
	/// the last second.
	/// </summary>
	private static float lastHitShowTime;

	// ***************************************************************************************
	// INSTANCE MEMBERS
	// ***************************************************************************************

	// state from the menu (PersDataHolder)
	public gameLevels curLevel = gameLevels.levelDesert;
	public string selectedWeaponName = "";
	public bool isCareerTask;

	// references
	[HideInInspector] public LevelSettings SettingsScript;
	[HideInInspector] public Achievements AchievementScript;
	[HideInInspector] public SoldierScript SoldierCharScript;
	[HideInInspector] public FRLevel FRLevelScript;
	public GameObject targetMain;							// Desert target moved by the distance slider
	[HideInInspector] public GameObject resWeaponModel;	// model of the current weapon
	public Material SkyboxPlaneMat;
	public GameObject SkyboxPlane;							// shown behind a scope
	public GameObject RoofLightStreak;						// made where a roof with CreateLightStreak is hit
	public GameObject[] MuzzleFlashesAutomatic;

	// art and sound
	public Texture2D fadeTile;
	public Texture2D FlyoutNumBcg;
	public Vector2 FlyOutBcgRectSize = new Vector2(64, 40);
	public GUIStyle scoreTargetFlyoutTextStyle;
	public AudioClip genericShotSound;
	public AudioClip wrongTargetSound;
	public AudioClip sndTargetRaise;
	public AudioClip clickSound;

	// screens
	[HideInInspector] public bool showLevelSettings;
	[HideInInspector] public bool showOptionsScreen;
	[HideInInspector] public bool showStgMenu;
	[HideInInspector] public bool showControlStgMenu;
	[HideInInspector] public bool showChallengeEndScreen;
	[HideInInspector] public bool madeBestScore;
	[HideInInspector] public bool sceneReady;
	[HideInInspector] public bool skyboxesLoaded;
	[HideInInspector] public bool calibHintShown;
	[HideInInspector] public float noShootCD;
	/// <summary>
	/// Any value other than -1 starts the leaving sequence in Update.
	/// </summary>
	[HideInInspector] public int willLoadLevelIdx = -1;	// -1 none; 0 and 2 both lead back to the menu

	// round state
	[HideInInspector] public float scoreMulti = 1;
	[HideInInspector] public int targetsCount;
	[HideInInspector] public int maxBulletsToUse = -1;		// -1 unlimited
	[HideInInspector] public int totalBulletsFired;
	[HideInInspector] public int consecShotsCount;
	[HideInInspector] public int consecGoodShotsCount;
	[HideInInspector] public bool CareerShotSingle;
	[HideInInspector] public bool CareerShotSemi;
	[HideInInspector] public bool CareerShotAuto;
	[HideInInspector] public bool CareerZoomedShot;
	[HideInInspector] public Vector2 screenShootPoint;		// zero: no scope point
	[HideInInspector] public float scopeFadeAlpha;
	[HideInInspector] public bool aimInShootZone = true;
	[HideInInspector] public bool aimIsVisible;
	public bool dbgNoScript;
	[HideInInspector] public bool ignoreGestTillRelease;
	[HideInInspector] public Vector2 lastMouseDelta;		// drag aiming, used up by ShooterCam
	[HideInInspector] public bool weapIsHighQuality;
	[HideInInspector] public int weapIsHighQualityStg = -1;	// -1 automatic, 0 basic, 1 enhanced
	[HideInInspector] public bool soldierShown;
	[HideInInspector] public int soldierShownStg = -1;		// -1 automatic, 0 hidden, 1 shown

	// private
	private GUIInGameMenu InGameMenuScript;
	private GUIStgMenu StgMenuScript;
	private GUICtrlStgMenu CtrlStgMenuScript;
	private GUIShootingDone ShootingDoneScript;
	private OnlineCom OnlineComScript;
	private Optics OpticsScript;
	private AudioSource musicSource;
	private bool musicFadeStarted;
	private bool musicFadeDone;

	/// <summary>
	/// Raised by each LevelReStart; a delayed end compares its captured value, so it cannot end a
	/// later round.
	/// </summary>
	private int roundNum;
	private bool roundIsTimed;
	private float roundTime;
	private bool shootingIsDone;
	/// <summary>
	/// Limits the career to one step per round.
	/// </summary>
	private bool careerAdvanced;
	private bool optOverlayOn;
	private scoreTargetTypes previewTargType = scoreTargetTypes.SHORT_RANGE_BASIC;

	private string scoreString = "";
	private string ammoString = "";
	private string targetsToGoString = "";
	/// <summary>
	/// Rebuilt by RefreshHitDots and drawn by DrawHUD on the previewed target's picture.
	/// </summary>
	private List<Vector2> hitDots = new List<Vector2>();
	/// <summary>
	/// Cache of the buttons FindButton has found, keyed by object name.
	/// </summary>
	private Dictionary<string, myButton> buttons = new Dictionary<string, myButton>();

	// touches between frames
	private int lastTouchCount;
	/// <summary>
	/// Latched by a two-finger tilt calibration and cleared only when every finger lifts, so that
	/// press neither recalibrates again nor fires.
	/// </summary>
	private bool twoFingerDone;
	/// <summary>
	/// -1 when no finger drags; a touch adds to lastMouseDelta only while it keeps this id.
	/// </summary>
	private int dragFingerId = -1;
	private Vector2 lastDragPos;
	/// <summary>
	/// Tap state for drag control: a release fires only if the tap was short, did not move and was
	/// not taken by a button.
	/// </summary>
	private float tapStartTime;
	private Vector2 tapStartPos;
	private bool tapMoved;
	private bool tapTakenByButton;

	// ***************************************************************************************
	// START
	// ***************************************************************************************

	// The level must be known before the other scripts start (FRLevel picks its skybox by it), and
	// the statics still hold the last visit's values.
	public virtual void Awake()
	{
		gCurrWeaponScript = null;
		curScore = 0;
		readyToShoot = false;
		gameButtonsDisabled = true;
		oneTargActiveOnly = false;
		targetsStartDown = false;
		curActiveTargIdx = -1;
		lastActiveTargIdx = -1;
		actTargScriptArray = new TargetScript[100];
		actTargScriptArrayCount = 0;
		civTargsInRow = 0;
		targetHits = new Vector3[targetMaxHitsCount];
		targetHitsRewrPos = 0;
		targetHitsCount = 0;
		curPreviewedTargIdx = -1;
		curCDTime = 0;
		levelFadeInAlpha = 1.0f;
		currTouchesArray = new Vector2[10];
		currTouchPoints = 0;
		anyButtonIsPressed = false;
		lastHitShowTime = 0;

		// Without the holder, as when the scene is opened directly, the inspector values stay: the
		// Desert level and an empty weapon name, which InitWeapon reports as missing.
		GameObject holder = GameObject.Find("Pers Data Holder");
		if (holder != null)
		{
			PersDataHolder persData = holder.GetComponent(typeof(PersDataHolder)) as PersDataHolder;
			curLevel = persData.curLevel;
			selectedWeaponName = persData.selectedWeaponName;
			isCareerTask = PersDataHolder.isCareerTask;
		}
		// -1 is free play, and OnGUI and AdvanceCareer test for it; a career task resumes from the
		// stored "CareerCurrState".
		if (isCareerTask)
			LevelSettings.currCareerStep = PlayerPrefs.GetInt("CareerCurrState", 0);
		else
			LevelSettings.currCareerStep = -1;
	}

	/// <summary>
	/// Runs as a coroutine, so everything before the yield happens in the first frame.
	/// </summary>
	public virtual IEnumerator Start()
	{
		SettingsScript = GetComponent(typeof(LevelSettings)) as LevelSettings;
		AchievementScript = GetComponent(typeof(Achievements)) as Achievements;
		InGameMenuScript = GetComponent(typeof(GUIInGameMenu)) as GUIInGameMenu;
		StgMenuScript = GetComponent(typeof(GUIStgMenu)) as GUIStgMenu;
		CtrlStgMenuScript = GetComponent(typeof(GUICtrlStgMenu)) as GUICtrlStgMenu;
		ShootingDoneScript = GetComponent(typeof(GUIShootingDone)) as GUIShootingDone;
		OnlineComScript = GetComponent(typeof(OnlineCom)) as OnlineCom;
		OpticsScript = GetComponent(typeof(Optics)) as Optics;

		// targets read targetsStartDown a moment after they start, before the first round
		SettingsScript.SetLevelSettings(curLevel);
		SettingsScript.ResetLevelSettings(curLevel);

		// settings stored by the other screens
		weapIsHighQualityStg = PlayerPrefs.GetInt("WeaponIsHQ", -1);
		soldierShownStg = PlayerPrefs.GetInt("ShowInstructor", -1);
		// -1 means no stored choice, so CanRunHighQ picks by platform; 0 and 1 force basic or
		// enhanced.
		if (weapIsHighQualityStg == -1)
			weapIsHighQuality = CanRunHighQ();
		else
			weapIsHighQuality = weapIsHighQualityStg == 1;
		if (soldierShownStg == -1)
			soldierShown = CanRunHighQ();
		else
			soldierShown = soldierShownStg == 1;

		ShooterCam cam = Camera.main.GetComponent(typeof(ShooterCam)) as ShooterCam;
		if (cam != null)
		{
			cam.tiltSensitAdj = PlayerPrefs.GetFloat("AdjSensTilt", 1.0f);
			cam.dragSensitAdj = PlayerPrefs.GetFloat("AdjSensDrag", 1.0f);
		}

		// The automatic muzzle flashes, the sky plane and the scope backdrop all start hidden.
		for (int i = 0; i < MuzzleFlashesAutomatic.Length; i++)
			if (MuzzleFlashesAutomatic[i] != null && MuzzleFlashesAutomatic[i].renderer != null)
				MuzzleFlashesAutomatic[i].renderer.enabled = false;
		ToggleSkyBoxPlane(false);
		if (OpticsScript != null && OpticsScript.GUIEopticsBcg != null)
			OpticsScript.GUIEopticsBcg.enabled = false;

		GameObject musicObj = GameObject.Find("Music Source");
		if (musicObj != null)
			musicSource = musicObj.audio;
		ToggleMenuMusic(PersDataHolder.musicEnabled);

		// No round runs until the level settings' OK calls LevelReStart.
		showLevelSettings = true;
		gameButtonsDisabled = true;

		// the weapons and the instructor must have run their own Start first
		yield return null;

		GameObject sold = GameObject.Find("Soldier");
		if (sold != null)
			SoldierCharScript = sold.GetComponent(typeof(SoldierScript)) as SoldierScript;

		// InitWeapon runs first because it sets resWeaponModel, whose materials ApplySettings
		// changes, and the HUD texts read the weapon.
		InitWeapon();
		ApplySettings();
		UpdateScoreString();
		RefreshTargetsToGoText();
	}

	// draw the weapon the player picked in the menu
	public virtual void InitWeapon()
	{
		// The weapon is found by the object name picked in the menu, and GameObject.Find sees only
		// active objects. On failure gCurrWeaponScript stays null, which blocks firing and most
		// buttons.
		GameObject weapObj = null;
		if (selectedWeaponName != null && selectedWeaponName != "")
			weapObj = GameObject.Find(selectedWeaponName);
		if (weapObj == null)
		{
			Debug.LogError("No weapon object named '" + selectedWeaponName + "' in the range");
			return;
		}
		WeaponScript weap = weapObj.GetComponent(typeof(WeaponScript)) as WeaponScript;
		if (weap == null)
		{
			Debug.LogError("Weapon " + selectedWeaponName + " has no WeaponScript");
			return;
		}
		// set together with InitWeapon, so the weapon is active before its Update sees a current weapon
		weap.InitWeapon();
		gCurrWeaponScript = weap;
		resWeaponModel = weap.WeaponModel;
		RefreshAmmoText();
	}

	// ***************************************************************************************
	// UPDATE: touches, firing, countdown, fades, leaving
	// ***************************************************************************************

	public virtual void Update()
	{
		// Desktop builds read the left mouse button as a single touch.
		bool mobile = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		bool screenUp = showLevelSettings || showOptionsScreen || showChallengeEndScreen;

		// what the buttons left of last frame's touches
		int prevFree = currTouchPoints;
		bool prevButton = anyButtonIsPressed;
		int prevTotal = lastTouchCount;

		// this frame's touches
		int n = 0;
		int firstFinger = -1;
		bool firstBegan = false;	// a new touch: it neither continues a drag nor the last tap
		for (int i = 0; i < currTouchesArray.Length; i++)
			currTouchesArray[i] = Vector2.zero;
		// While a screen is up, the buttons are off or the scene is leaving, no touch is read; n
		// stays 0 and HandleShooting treats that as a release.
		if (!screenUp && !gameButtonsDisabled && willLoadLevelIdx == -1)
		{
			if (mobile)
			{
				foreach (Touch touch in Input.touches)
				{
					// Cancelled touches are dropped and at most ten are kept; the first kept touch
					// decides the drag finger and whether this is a new press.
					if (touch.phase == TouchPhase.Canceled || n >= currTouchesArray.Length)
						continue;
					if (n == 0)
					{
						firstFinger = touch.fingerId;
						firstBegan = touch.phase == TouchPhase.Began;
					}
					currTouchesArray[n] = touch.position;
					n++;
				}
			}
			else if (Input.GetMouseButton(0))
			{
				currTouchesArray[0] = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				firstFinger = 0;
				n = 1;
			}
		}
		currTouchPoints = n;
		anyButtonIsPressed = false;
		lastTouchCount = n;

		// Gets last frame's counts after the buttons took theirs, plus this frame's raw count.
		HandleShooting(prevFree, prevButton, prevTotal, n, firstFinger, firstBegan);

		// Time.deltaTime is zero while Time.timeScale is 0, so these timers, the round time and
		// the countdown all hold during a pause.
		if (noShootCD > 0)
			noShootCD = Mathf.Max(0, noShootCD - Time.deltaTime);
		if (lastHitShowTime > 0)
			lastHitShowTime -= Time.deltaTime;

		// level settings or a restart stop the round
		if (showLevelSettings)
			readyToShoot = false;
		if (SettingsScript != null)
			SettingsScript.forcePositionTarget = showLevelSettings;

		// The countdown runs only in timed rounds. When a 60-second countdown reaches 0 it calls
		// ShootingDone, which clears readyToShoot, so this block stops running.
		if (readyToShoot && !showOptionsScreen)
		{
			roundTime += Time.deltaTime;
			if (roundIsTimed)
			{
				curCDTime -= Time.deltaTime;
				if (curCDTime <= 0)
				{
					curCDTime = 0;
					ShootingDone();
				}
				RefreshTargetsToGoText();
			}
		}

		// the reticle goes while aiming over the "aimDisabler" object
		if (gShooterCamScript != null && gCurrWeaponScript != null)
		{
			// Acts only on changes; coming back into the zone shows the reticle again only with
			// the weapon at the hip and Ready.
			bool inZone = !gShooterCamScript.AimingOverAimDisabler;
			if (inZone != aimInShootZone)
			{
				aimInShootZone = inZone;
				if (!inZone)
					gShooterCamScript.ToggleReticule(false);
				else if (!gCurrWeaponScript.weaponIsNear && gCurrWeaponScript.weaponState == eWeaponState.Ready)
					gShooterCamScript.ToggleReticule(true);
			}
		}

		// On leaving, the screen is held black and the music fades. Then time is restored, since a
		// pause sets it to 0, the return flag is stored and "Empty Scene" loads. Otherwise, once
		// the skyboxes are in, the fade-in takes one second from alpha 1.
		if (willLoadLevelIdx != -1)
		{
			levelFadeInAlpha = 1.0f;
			if (!musicFadeStarted)
				FadeOutMusic();
			if (musicFadeDone)
			{
				willLoadLevelIdx = -1;
				Time.timeScale = 1;
				PlayerPrefs.SetString("Prefs_ReturnFromFR", "true");
				PersDataHolder.isLoadingLvlNum = 0;
				Application.LoadLevel("Empty Scene");
			}
		}
		else if (skyboxesLoaded && levelFadeInAlpha > 0)
			levelFadeInAlpha = Mathf.Max(0, levelFadeInAlpha - Time.deltaTime);
	}

	// A touch no button took fires. Tilt: any free touch fires, two fingers at once recalibrate.
	// Drag: one finger aims, a quick tap or two fingers fire.
	private void HandleShooting(int prevFree, bool prevButton, int prevTotal, int n, int firstFinger, bool firstBegan)
	{
		// Every condition must hold to fire, but calibration and drag aiming still work while they
		// do not.
		bool canShoot = readyToShoot && !showLevelSettings && !showOptionsScreen && !showChallengeEndScreen
			&& noShootCD <= 0 && gCurrWeaponScript != null && !ignoreGestTillRelease;

		if (gCurrControlType == eCurrControlType.TiltControl)
		{
			// Two free touches calibrate once per press, and waitForTriggerRelease keeps the
			// weapon from firing until release. Otherwise a single free touch fires in every frame
			// it is held.
			if (prevFree >= 2 && !twoFingerDone)
			{
				twoFingerDone = true;
				Calibrate();
				WeaponScript.waitForTriggerRelease = true;
			}
			else if (prevFree >= 1 && canShoot && !twoFingerDone)
				gCurrWeaponScript.FireWeapon();
		}
		else
		{
			// A tap starts on the first touch after none, or when the first touch is a new one.
			if (n > 0 && (prevTotal == 0 || firstBegan))
			{
				tapStartTime = Time.time;
				tapStartPos = currTouchesArray[0];
				tapMoved = false;
				tapTakenByButton = false;
			}
			if (prevButton)
				tapTakenByButton = true;
			// Moving more than 20 canvas pixels, scaled to the screen, turns the tap into a drag.
			if (n > 0 && Vector2.Distance(currTouchesArray[0], tapStartPos) > MiscTools.GetAspAdjustedSize(new Vector2(20, 20)).x)
				tapMoved = true;

			// one finger drags the view
			if (n == 1 && !prevButton)
			{
				// Only a finger that was already dragging adds movement, so a new touch does not
				// make the view jump; going from (100,200) to (110,195) adds (10,-5).
				if (firstFinger == dragFingerId && !firstBegan)
					lastMouseDelta += currTouchesArray[0] - lastDragPos;
				dragFingerId = firstFinger;
				lastDragPos = currTouchesArray[0];
			}
			else
				dragFingerId = -1;

			// Two free fingers fire in every frame. A single tap fires on release when it lasted
			// under 0.3 s, did not move and no button took it.
			if (prevFree >= 2 && canShoot)
				gCurrWeaponScript.FireWeapon();
			else if (n == 0 && prevTotal == 1 && !tapMoved && !tapTakenByButton && Time.time - tapStartTime < 0.3f && canShoot)
				gCurrWeaponScript.FireWeapon();
		}

		// trigger released
		if (n == 0)
		{
			// With no touch at all, the latches clear and the weapon's fire is reset.
			twoFingerDone = false;
			ignoreGestTillRelease = false;
			if (gCurrWeaponScript != null)
				gCurrWeaponScript.ResetFire();
		}
	}

	// ***************************************************************************************
	// BUTTONS
	// ***************************************************************************************

	// press and release events of the range buttons (their myButton event names)
	public virtual void EvaluateTouchEvent(string eventName, bool logEvent)
	{
		if (logEvent)
			Debug.Log("Touch event: " + eventName);

		// Switching the control type works in any state and drops any pending drag movement.
		if (eventName == "ChangeControlerType")
		{
			if (gCurrControlType == eCurrControlType.TiltControl)
				gCurrControlType = eCurrControlType.JoystickControl;
			else
				gCurrControlType = eCurrControlType.TiltControl;
			lastMouseDelta = Vector2.zero;
			return;
		}

		// The remaining events need a drawn weapon and a running round.
		if (gCurrWeaponScript == null || !readyToShoot)
			return;

		if (eventName == "Reload")
			gCurrWeaponScript.ReloadWeapon();
		else if (eventName == "ChangeRate")
			gCurrWeaponScript.ChangeFireMode();
		else if (eventName == "Zoom")
			gCurrWeaponScript.ZoomWeapon(!gCurrWeaponScript.weaponIsNear);
		else if (eventName == "Pause")
		{
			// Pause works only from the plain HUD; Time.timeScale 0 stops the round until
			// UnpauseGame.
			if (showLevelSettings || showOptionsScreen || showChallengeEndScreen)
				return;
			PlayClickSound();
			showOptionsScreen = true;
			Time.timeScale = 0;
		}
	}

	/// <summary>
	/// A cached entry whose object was destroyed compares as null and is looked up again.
	/// GameObject.Find skips inactive objects, so a button must be found once while active for
	/// ToggleButton to turn it back on later.
	/// </summary>
	private myButton FindButton(string buttonName)
	{
		myButton btn;
		if (buttons.TryGetValue(buttonName, out btn) && btn != null)
			return btn;
		GameObject go = GameObject.Find(buttonName);
		if (go == null)
			return null;
		btn = go.GetComponent(typeof(myButton)) as myButton;
		if (btn != null)
			buttons[buttonName] = btn;
		return btn;
	}

	public virtual void ToggleButton(string buttonName, bool on)
	{
		myButton btn = FindButton(buttonName);
		if (btn == null)
			return;
		// Both the button's own flag and its object are switched, so a hidden button neither draws
		// nor takes touches.
		btn.isActive = on;
		btn.gameObject.active = on;
	}

	public virtual void SetButtonAltTexture(string buttonName, int txtrId)
	{
		myButton btn = FindButton(buttonName);
		if (btn != null)
			btn.SetButtonAltTexture(txtrId);
	}

	// ***************************************************************************************
	// ROUNDS
	// ***************************************************************************************

	// a new round, started by the level settings' OK
	public virtual IEnumerator LevelReStart()
	{
		readyToShoot = false;
		gameButtonsDisabled = true;
		roundNum++;
		shootingIsDone = false;
		careerAdvanced = false;
		madeBestScore = false;
		showChallengeEndScreen = false;
		if (ShootingDoneScript != null)
			ShootingDoneScript.isCareerSuccess = false;

		curScore = 0;
		totalBulletsFired = 0;
		consecShotsCount = 0;
		consecGoodShotsCount = 0;
		CareerShotSingle = false;
		CareerShotSemi = false;
		CareerShotAuto = false;
		CareerZoomedShot = false;
		targetHitsCount = 0;
		targetHitsRewrPos = 0;
		curPreviewedTargIdx = -1;
		civTargsInRow = 0;
		lastHitShowTime = 0;
		roundTime = 0;

		// curCDTime is cleared first, so only a positive time set by ResetLevelSettings makes the
		// round timed; sandbox rounds are never timed.
		curCDTime = 0;
		SettingsScript.ResetLevelSettings(curLevel);
		roundIsTimed = curCDTime > 0 && !LevelSettings.isSandbox;

		// the Desert round outside sandbox has only 10 rounds
		if (curLevel == gameLevels.levelDesert && !LevelSettings.isSandbox)
			maxBulletsToUse = 10;
		else
			maxBulletsToUse = -1;

		if (gCurrWeaponScript != null)
		{
			// back from the scope before the weapon is redrawn at the hip
			if (gCurrWeaponScript.weaponIsNear)
			{
				gCurrWeaponScript.weaponIsNear = false;
				ToggleOptOverlay(false);
				ToggleSkyBoxPlane(false);
				SetScreenShootPoint(optics.OPTICS_NONE);
				if (gShooterCamScript != null)
					gShooterCamScript.opticsActive = false;
				if (resWeaponModel != null && resWeaponModel.renderer != null)
					resWeaponModel.renderer.enabled = true;
			}
			gCurrWeaponScript.ReDrawWeapon();
		}

		// targets: none may still end the round, and on the ranges whose targets start down the
		// raised ones go down
		for (int i = 0; i < actTargScriptArrayCount; i++)
		{
			TargetScript targ = actTargScriptArray[i];
			if (targ == null)
				continue;
			// Clears each target's end-of-round flag from the previous round.
			targ.InitShootEndOnThisDown = false;
			if (targetsStartDown && (targ.state == states.UP || targ.state == states.RAISING))
				targ.DropTarget();
		}

		// Each range started outside sandbox marks its Acquainted slot: Desert 1, Tajikistan 2,
		// Hangar 3. Ruins marks none.
		if (AchievementScript != null && AchievementScript.ACH_ACQUAINTED != null && !LevelSettings.isSandbox)
		{
			if (curLevel == gameLevels.levelDesert)
				AchievementScript.RefreshAchievementSpec(AchievementScript.ACH_ACQUAINTED, 1);
			else if (curLevel == gameLevels.levelTajikistan)
				AchievementScript.RefreshAchievementSpec(AchievementScript.ACH_ACQUAINTED, 2);
			else if (curLevel == gameLevels.levelHangar)
				AchievementScript.RefreshAchievementSpec(AchievementScript.ACH_ACQUAINTED, 3);
		}

		UpdateScoreString();
		RefreshAmmoText();
		RefreshTargetsToGoText();
		RefreshHitDots();

		// Buttons and shooting open one frame after the reset.
		yield return null;

		gameButtonsDisabled = false;
		readyToShoot = true;
	}

	// the last bullet is out: end the round a moment later
	public virtual void ShootingDoneDelayed()
	{
		// The round number is captured now; a restart within the 1.5 s raises roundNum, and the
		// late call is dropped.
		if (!shootingIsDone)
			StartCoroutine(ShootingDoneAfter(roundNum, 1.5f));
	}

	private IEnumerator ShootingDoneAfter(int round, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (round == roundNum)
			ShootingDone();
	}

	// the round is over (once a round): results, best score, career time
	public virtual void ShootingDone()
	{
		// The countdown, a delayed end and AdvanceCareer can all call this; only the first call in
		// a round counts.
		if (shootingIsDone)
			return;
		shootingIsDone = true;
		readyToShoot = false;
		gameButtonsDisabled = true;

		// curScore 37 with scoreMulti 1.5 gives 55.5, which Mathf.Round makes 56.
		int finalScore = (int)Mathf.Round(curScore * scoreMulti);
		madeBestScore = false;
		if (!LevelSettings.isSandbox)
		{
			// Best scores are kept per slot, from "PersBest_Map0" to "PersBest_Map3", and only
			// outside sandbox.
			string bestKey = "PersBest_Map" + GetLevelScoreSlot(curLevel);
			if (finalScore > PlayerPrefs.GetInt(bestKey, 0))
			{
				PlayerPrefs.SetInt(bestKey, finalScore);
				madeBestScore = true;
				// Marks the cloud scores stale before the local scores are posted.
				PlayerPrefs.SetInt("CloudsScoresUpToDate", 0);
				if (OnlineComScript != null)
					OnlineComScript.PostLocalScores();
				if (SoldierCharScript != null)
					SoldierCharScript.StartCoroutine(SoldierCharScript.TalkCheck(eTalkHitType.GoodScore));
			}
		}

		// Round time is added to the career total in whole seconds, sandbox rounds included.
		PlayerPrefs.SetInt("CareerShootTime", PlayerPrefs.GetInt("CareerShootTime", 0) + (int)Mathf.Round(roundTime));
		roundTime = 0;

		showChallengeEndScreen = true;
	}

	// best score slots as the menu reads them: 0 Desert, 1 Plains, 2 Hangar, 3 Ruins
	private int GetLevelScoreSlot(gameLevels level)
	{
		if (level == gameLevels.levelTajikistan)
			return 1;
		if (level == gameLevels.levelHangar)
			return 2;
		if (level == gameLevels.levelRuins)
			return 3;
		// Any other level shares slot 0 with Desert.
		return 0;
	}

	// the hit met the career task's goal: the career moves on as CareerScreen.DebugAdvanceCareer
	// does, and the round ends
	public virtual void AdvanceCareer()
	{
		// Advances once per round, only in career tasks, and not past the last step (7) or the
		// demo's limit (3).
		int step = LevelSettings.currCareerStep;
		if (!isCareerTask || step == -1 || careerAdvanced)
			return;
		// the demo stops at step 3, the career at step 7
		if (step == 7 || step == 3 && !ResourceManager.gameVerIsFull)
			return;
		careerAdvanced = true;

		// At step 4 the factory flag is stored and the step becomes 5 with rank 3; the Enemy check
		// below then finds the flag and unlocks.
		if (step == 4)
			PlayerPrefs.SetInt("CareerFactoryUnlocked", 1);
		if (step == 5)
			PlayerPrefs.SetInt("CareerFactorySpecTargsUnlocked", 1);
		step++;
		PlayerPrefs.SetInt("CareerCurrState", step);
		if (step == 3)
			PlayerPrefs.SetInt("Pref_CareerRank", 2);
		if (step == 5)
			PlayerPrefs.SetInt("Pref_CareerRank", 3);
		if (step == 7)
			PlayerPrefs.SetInt("Pref_CareerRank", 4);

		if (step == 5 && AchievementScript != null && AchievementScript.ACH_ENEMY != null)
			AchievementScript.RefreshAchievementSpec(AchievementScript.ACH_ENEMY, 0);

		// The career screen opens on return; isCareerSuccess is set before ShootingDone shows the
		// end screen.
		PlayerPrefs.SetInt("WillOpenCareer", 1);
		if (ShootingDoneScript != null)
			ShootingDoneScript.isCareerSuccess = true;
		ShootingDone();
	}

	// ***************************************************************************************
	// SCORE AND HUD TEXTS
	// ***************************************************************************************

	public static void AddPoints(int points)
	{
		// Changes only the raw score; the HUD text follows at the next UpdateScoreString.
		curScore += points;
	}

	public static void FlyOutHitNum(int points)
	{
		// The points show for 1.5 s and fade over the last second.
		lastHitPoints = points;
		lastHitShowTime = 1.5f;
	}

	public virtual void UpdateScoreString()
	{
		// The shown score is multiplied and rounded, as in ShootingDone, so the HUD and the stored
		// best agree.
		scoreString = "SCORE: " + Mathf.Round(curScore * scoreMulti);
	}

	public virtual void RefreshAmmoText()
	{
		if (gCurrWeaponScript == null)
		{
			ammoString = "";
			return;
		}
		ammoString = "AMMO: " + gCurrWeaponScript.ammoRoundsLeft + " / " + gCurrWeaponScript.maxAmmoRounds;
		// With 10 rounds allowed and 3 fired, this shows "ROUNDS LEFT: 7"; the count never goes
		// below 0.
		if (maxBulletsToUse != -1)
			ammoString = ammoString + "   ROUNDS LEFT: " + Mathf.Max(0, maxBulletsToUse - totalBulletsFired);
	}

	public virtual void RefreshTargetsToGoText()
	{
		// A timed round shows the clock. Otherwise a range with a target limit shows
		// maxTargetsToShow - targetsShownCount, never below 0, and sandbox shows nothing.
		if (roundIsTimed)
		{
			// Seconds round up, so 65.2 s shows "1:06" and the clock reads "0:00" only at zero.
			int secs = (int)Mathf.Ceil(curCDTime);
			int s = secs % 60;
			targetsToGoString = "TIME LEFT: " + (secs / 60) + ":" + (s < 10 ? "0" : "") + s;
		}
		else if (SettingsScript != null && SettingsScript.maxTargetsToShow > 0 && !LevelSettings.isSandbox)
			targetsToGoString = "TARGETS TO GO: " + Mathf.Max(0, SettingsScript.maxTargetsToShow - SettingsScript.targetsShownCount);
		else
			targetsToGoString = "";
	}

	// the hits of the previewed target, as texture coordinates
	public virtual void RefreshHitDots()
	{
		hitDots.Clear();
		if (curPreviewedTargIdx == -1)
			return;
		// Keeps the hits whose stored index matches the previewed target, as x, y texture
		// coordinates.
		for (int i = 0; i < targetHitsCount; i++)
			if ((int)targetHits[i].z == curPreviewedTargIdx)
				hitDots.Add(new Vector2(targetHits[i].x, targetHits[i].y));
	}

	// show the hits of this target (aimed at, or hit)
	public virtual void SetPreviewTarget(GameObject target, bool fromHit)
	{
		GameObject go = GetParentWTargetScript(target);
		if (go == null)
			return;
		TargetScript targ = go.GetComponent(typeof(TargetScript)) as TargetScript;
		// Only scored targets without a terrorist plane script are previewed.
		if (targ == null || targ.scoredTargetScript == null || targ.myTerroristPlaneScript != null)
			return;
		previewTargType = targ.scoredTargetScript.targetType;
		// Aiming refreshes only when the target changes; a hit always refreshes so its new dot
		// shows.
		if (fromHit || curPreviewedTargIdx != targ.myIdx)
		{
			curPreviewedTargIdx = targ.myIdx;
			RefreshHitDots();
		}
	}

	// the object, or its nearest ancestor, that has a TargetScript
	public static GameObject GetParentWTargetScript(GameObject go)
	{
		if (go == null)
			return null;
		Transform t = go.transform;
		// Walks up from the object itself to the root, and gives null if none has a TargetScript.
		while (t != null)
		{
			if (t.gameObject.GetComponent(typeof(TargetScript)) != null)
				return t.gameObject;
			t = t.parent;
		}
		return null;
	}

	// ***************************************************************************************
	// SCOPE, SKYBOX PLANE, EFFECTS
	// ***************************************************************************************

	// screen centre with a scope, zero without
	public virtual void SetScreenShootPoint(optics opt)
	{
		// The centre uses integer halves, so 1024x768 gives (512, 384).
		if (opt == optics.OPTICS_NONE)
			screenShootPoint = Vector2.zero;
		else
			screenShootPoint = new Vector2(Screen.width / 2, Screen.height / 2);
	}

	public virtual void ToggleOptOverlay(bool on)
	{
		optOverlayOn = on;
		if (OpticsScript != null && OpticsScript.GUIEopticsBcg != null)
			OpticsScript.GUIEopticsBcg.enabled = on;
	}

	public virtual void ToggleSkyBoxPlane(bool on)
	{
		if (SkyboxPlane != null && SkyboxPlane.renderer != null)
			SkyboxPlane.renderer.enabled = on;
	}

	public virtual void CreateRoofLigthStreak(Vector3 point)
	{
		if (RoofLightStreak != null)
			Instantiate(RoofLightStreak, point, Quaternion.identity);
	}

	// ***************************************************************************************
	// SETTINGS, SOUND, PAUSE
	// ***************************************************************************************

	public virtual void PlayClickSound()
	{
		if (!PersDataHolder.SFXEnabled || clickSound == null || audio == null)
			return;
		// A one-shot click, so repeated clicks overlap instead of cutting each other off.
		audio.PlayOneShot(clickSound);
	}

	// time runs again and the pause screens close
	public virtual void UnpauseGame()
	{
		// Only the time scale and the pause screens are reset; the round's own state is left as it
		// was.
		Time.timeScale = 1;
		showOptionsScreen = false;
		showStgMenu = false;
		showControlStgMenu = false;
	}

	public virtual void FadeOutMusic()
	{
		if (musicFadeStarted)
			return;
		musicFadeStarted = true;
		StartCoroutine(FadeMusic());
	}

	private IEnumerator FadeMusic()
	{
		if (musicSource != null)
		{
			while (musicSource.isPlaying && musicSource.volume > 0.02f)
			{
				// Each frame the volume moves a share of 2 x deltaTime of the way to 0, so 1.0 at
				// 30 fps becomes about 0.93. Below 0.02, or once playback stops, the source stops
				// and leaving can go on.
				musicSource.volume = Mathf.Lerp(musicSource.volume, 0, Time.deltaTime * 2);
				yield return null;
			}
			musicSource.Stop();
		}
		musicFadeDone = true;
	}

	public virtual void ToggleMenuMusic(bool on)
	{
		// Nothing happens without a "Music Source" object; turning music off pauses it rather than
		// stopping it.
		if (musicSource == null)
			return;
		if (on)
		{
			if (!musicSource.isPlaying)
				musicSource.Play();
		}
		else if (musicSource.isPlaying)
			musicSource.Pause();
	}

	// the current tilt becomes the neutral one
	public virtual void Calibrate()
	{
		Vector3 acc = Input.acceleration;
		Quaternion calib = new Quaternion(0, 0, 0, 1);
		if (acc.sqrMagnitude > 0.0001f)
		{
			// The rotation from the screen's -z axis to gravity; its conjugate undoes the current
			// tilt. With no accelerometer reading, the identity is stored.
			Quaternion rot = Quaternion.FromToRotation(new Vector3(0, 0, -1), acc);
			calib = new Quaternion(-rot.x, -rot.y, -rot.z, rot.w);		// inverse of a unit rotation
		}
		// Stored for later sessions, and applied to the camera now if it is there.
		PlayerPrefs.SetFloat("CalibX", calib.x);
		PlayerPrefs.SetFloat("CalibY", calib.y);
		PlayerPrefs.SetFloat("CalibZ", calib.z);
		PlayerPrefs.SetFloat("CalibW", calib.w);
		if (gShooterCamScript != null)
		{
			gShooterCamScript.calibrationQuaternion = calib;
			gShooterCamScript.SetStoredTiltCalibration();
		}
	}

	// enhanced weapon shading and the instructor by default only where the device is known to cope
	public virtual bool CanRunHighQ()
	{
		// Always true on desktop; on mobile only when IntroMenu.isTegraVersion is set.
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
			return true;
		return IntroMenu.isTegraVersion;
	}

	// weapon shading and the instructor's visibility
	public virtual void ApplySettings()
	{
		if (resWeaponModel != null && resWeaponModel.renderer != null)
		{
			Shader sh;
			// Both shaders are looked up by name; if one is missing, the materials keep their
			// shader.
			if (weapIsHighQuality)
				sh = Shader.Find("Mobile/Bumped Specular (1 Directional Light)");
			else
				sh = Shader.Find("Mobile/Bumped Diffuse");
			if (sh != null)
				foreach (Material mat in resWeaponModel.renderer.materials)
					mat.shader = sh;
		}
		if (SoldierCharScript != null)
			SoldierCharScript.ToggleSoldier(soldierShown);
	}

	// ***************************************************************************************
	// GUI
	// ***************************************************************************************

	public virtual void OnGUI()
	{
		// Depth 2 sets how this component's GUI stacks against other OnGUI callers.
		GUI.depth = 2;
		GUI.color = Color.white;

		// One screen at a time, in this priority: level settings, then the pause screens, then the
		// end screen, else the HUD.
		if (showLevelSettings)
		{
			if (SettingsScript != null)
			{
				// A career task shows its task screen whatever the range.
				if (LevelSettings.currCareerStep != -1)
					SettingsScript.DrawCareerTaskGUI();
				else if (curLevel == gameLevels.levelDesert)
					SettingsScript.DrawDesertSettingsGUI();
				else if (curLevel == gameLevels.levelTajikistan)
					SettingsScript.DrawTajikistanSettingsGUI();
				else if (curLevel == gameLevels.levelHangar)
					SettingsScript.DrawHangarSettingsGUI();
				else
					SettingsScript.DrawRuinsSettingsGUI();
			}
		}
		else if (showOptionsScreen)
		{
			if (showStgMenu && StgMenuScript != null)
				StgMenuScript.DrawStgMenu();
			else if (showControlStgMenu && CtrlStgMenuScript != null)
				CtrlStgMenuScript.DrawCtrlStgMenu();
			else if (InGameMenuScript != null)
				InGameMenuScript.DrawInGameMenu();
		}
		else if (showChallengeEndScreen)
		{
			if (ShootingDoneScript != null)
				ShootingDoneScript.DrawShootEndGUI();
		}
		else
			DrawHUD();

		// full-screen fade
		if (levelFadeInAlpha > 0 && fadeTile != null)
		{
			// Drawn last so the fade covers every screen.
			SetGUIAlpha(levelFadeInAlpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTile, ScaleMode.StretchToFill, true);
		}
		GUI.color = Color.white;
	}

	private void DrawHUD()
	{
		DrawScopeOverlay();

		GUI.color = Color.white;
		Rect r = MiscTools.GetAspAdjustedRect(new Rect(20, 15, 400, 40));
		DrawShadowLabel(r, scoreString, 1);
		if (lastHitShowTime > 0)
		{
			// Negative points keep their own minus sign.
			string hitText = (lastHitPoints >= 0 ? "+" : "") + lastHitPoints;
			DrawShadowLabel(MiscTools.GetAspAdjustedRect(new Rect(240, 15, 100, 40)), hitText, Mathf.Min(1, lastHitShowTime));
		}
		DrawShadowLabel(MiscTools.GetAspAdjustedRect(new Rect(20, 55, 500, 40)), ammoString, 1);
		if (targetsToGoString != "")
			DrawShadowLabel(MiscTools.GetAspAdjustedRect(new Rect(20, 95, 400, 40)), targetsToGoString, 1);

		// hit dots on the previewed target's picture
		Texture2D targPic = TargetDefs.GetTargetGUI(previewTargType);
		if (curPreviewedTargIdx != -1 && targPic != null)
		{
			Rect picRect = MiscTools.GetAspAdjustedRect(new Rect(20, 560, 190, 190));
			SetGUIAlpha(0.8f);
			GUI.DrawTexture(picRect, targPic, ScaleMode.StretchToFill, true);
			Texture2D dot = TargetDefs.GetTargetHitGUI(previewTargType);
			if (dot != null)
			{
				Vector2 dotSize = MiscTools.GetAspAdjustedSize(new Vector2(10, 10));
				SetGUIAlpha(1);
				for (int i = 0; i < hitDots.Count; i++)
				{
					// y is flipped because texture v grows upward and GUI y grows downward.
					// Unscaled, with picRect at y 560, height 190 and a 10-pixel dot, v 0.25 gives
					// 560 + 142.5 - 5 = 697.5.
					float x = picRect.x + hitDots[i].x * picRect.width - dotSize.x / 2;
					float y = picRect.y + (1 - hitDots[i].y) * picRect.height - dotSize.y / 2;
					GUI.DrawTexture(new Rect(x, y, dotSize.x, dotSize.y), dot, ScaleMode.StretchToFill, true);
				}
			}
		}
		GUI.color = Color.white;
	}

	// the current weapon's sight overlay, and its scope's textures faded by scopeFadeAlpha
	private void DrawScopeOverlay()
	{
		WeaponScript weap = gCurrWeaponScript;
		if (weap == null)
			return;
		float alpha;
		// Scoped weapons draw while the overlay is on, or while the weapon moves to or from the
		// eye, faded by scopeFadeAlpha. Open sights draw at full alpha only when raised and Ready.
		if (weap.weaponOptics != optics.OPTICS_NONE)
		{
			if (!optOverlayOn && weap.weaponState != eWeaponState.MovingClose && weap.weaponState != eWeaponState.MovingAway)
				return;
			alpha = Mathf.Clamp(scopeFadeAlpha, 0, 1);
		}
		else
		{
			if (!weap.weaponIsNear || weap.weaponState != eWeaponState.Ready)
				return;
			alpha = 1;
		}
		if (alpha <= 0)
			return;
		SetGUIAlpha(alpha);

		float w = Screen.width;
		float h = Screen.height;
		if (weap.weaponNearSightOverlay != null)
			GUI.DrawTexture(new Rect(0, 0, w, h), weap.weaponNearSightOverlay, ScaleMode.StretchToFill, true);
		Texture2D cntr = weap.weaponNearSightOverlayCenter;
		if (cntr != null)
		{
			Rect cr = weap.weaponNearSightOvrCntrRect;
			// A zero-width rect means none was set, so one is built around the centre position, or
			// hung from it when the pivot is on the texture's top.
			if (cr.width <= 0)
				cr = new Rect(weap.weaponNearSightOvrCntrPos.x - cntr.width / 2,
					weap.nearSightCenterPivotOnTxtTop ? weap.weaponNearSightOvrCntrPos.y : weap.weaponNearSightOvrCntrPos.y - cntr.height / 2,
					cntr.width, cntr.height);
			GUI.DrawTexture(cr, cntr, ScaleMode.StretchToFill, true);
		}

		if (OpticsScript == null)
			return;
		// The centred h by h square; on a 1024x768 screen it runs from x 128 to x 896.
		Rect square = new Rect((w - h) / 2, 0, h, h);
		switch (weap.weaponOptics)
		{
			case optics.OPTICS_ACOG:
				DrawCentered(OpticsScript.acogPointer);
				break;
			case optics.OPTICS_PSO:
				if (OpticsScript.PSOVLine != null)
					GUI.DrawTexture(new Rect(w / 2 - OpticsScript.PSOVLine.width / 2, 0, OpticsScript.PSOVLine.width, h), OpticsScript.PSOVLine, ScaleMode.StretchToFill, true);
				if (OpticsScript.PSOHLine != null)
					GUI.DrawTexture(new Rect(square.x, h / 2 - OpticsScript.PSOHLine.height / 2, h, OpticsScript.PSOHLine.height), OpticsScript.PSOHLine, ScaleMode.StretchToFill, true);
				DrawCentered(OpticsScript.PSOCross);
				DrawCentered(OpticsScript.PSONumbers);
				break;
			case optics.OPTICS_G36:
				DrawCentered(OpticsScript.G36Line);
				DrawCentered(OpticsScript.G36Numbers);
				DrawCentered(OpticsScript.G36Cross);
				break;
			case optics.OPTICS_HOLE:
				if (OpticsScript.HoleOverlay != null)
					GUI.DrawTexture(square, OpticsScript.HoleOverlay, ScaleMode.StretchToFill, true);
				// On screens wider than tall, the bars beside the hole overlay are filled with
				// fadeTile.
				if (fadeTile != null && square.x > 0)
				{
					GUI.DrawTexture(new Rect(0, 0, square.x, h), fadeTile, ScaleMode.StretchToFill, true);
					GUI.DrawTexture(new Rect(square.xMax, 0, w - square.xMax, h), fadeTile, ScaleMode.StretchToFill, true);
				}
				break;
			case optics.OPTICS_X8:
				DrawCentered(OpticsScript.X8Center);
				break;
		}
	}

	// a texture at its size on the 1024x768 canvas, centred on the screen
	private void DrawCentered(Texture2D tex)
	{
		if (tex == null)
			return;
		Vector2 sz = MiscTools.GetAspAdjustedSize(new Vector2(tex.width, tex.height));
		GUI.DrawTexture(new Rect(Screen.width / 2 - sz.x / 2, Screen.height / 2 - sz.y / 2, sz.x, sz.y), tex, ScaleMode.StretchToFill, true);
	}

	private void DrawShadowLabel(Rect r, string text, float alpha)
	{
		GUI.color = Color.black;
		SetGUIAlpha(alpha);
		// A black copy one pixel down and to the right makes the shadow; both copies share the
		// alpha.
		GUI.Label(new Rect(r.x + 1, r.y + 1, r.width, r.height), text);
		GUI.color = Color.white;
		SetGUIAlpha(alpha);
		GUI.Label(r, text);
		GUI.color = Color.white;
	}

	private void SetGUIAlpha(float alpha)
	{
		// Keeps the current tint and changes only the alpha.
		Color c = GUI.color;
		c.a = alpha;
		GUI.color = c;
	}
}
