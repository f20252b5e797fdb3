/*
 * Drives the title screen: menu scene startup, the title background with its tappable areas, and
 * the sideways slide that hands over to the weapon list. The Start coroutine sets orientation,
 * gathers sibling components, creates a data holder object if none exists, and waits for
 * ResourceManager.startGame. It then either jumps straight to the map or activates this screen,
 * and finally prepares the weapon list. Slides are a small state machine in movingState that OnGUI
 * advances on each repaint and ends in GUImovedIn or GUImovedOut. The static isActive flag,
 * ConfirmDialog.isActive and MenuBarGUI flags gate drawing and input.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[Serializable]
public class IntroMenu : MonoBehaviour
{
	[System.NonSerialized]
	public static bool menuInitDone = false;

	[System.NonSerialized]
	public static bool isTegraVersion = true;

	[System.NonSerialized]
	public static UnityEngine.GameObject MusicSourceObj;

	[System.NonSerialized]
	public static bool isActive = false;

	[System.NonSerialized]
	public static string[] expPackName = new string[10];

	[System.NonSerialized]
	public static string[] expPackDesc = new string[10];

	[System.NonSerialized]
	public static int[] bestScore = new int[4];

	/// <summary>
	/// Fraction of a slide covered per second; at 2.5, a slide lasts 0.4 s.
	/// </summary>
	float guiMoveSpeed = 2.5f;
	float fadeBcgAlpha = 1f;
	string localPath;
	object bundleInstance;
	AssetBundle assetBundle;

	public Texture2D introBcg;
	public Rect introBcgRect;

	/// <summary>
	/// 0 idle, 1 sliding in, 2 sliding out; the buttons respond only at 0.
	/// </summary>
	public int movingState = 0;
	/// <summary>
	/// Horizontal shift applied to the background, moving between 0 and maxOffscreenXOffset, which
	/// is plus or minus Screen.width.
	/// </summary>
	public float curXOffset = 0f;
	public float maxOffscreenXOffset = 0f;
	public float curMoveTrackPerc;
	public Menu WeaponListScript;
	public WeaponMap weaponMapScript;
	public MenuBarGUI MenuBarGUIScript;
	public OnlineCom OnlineComScript;
	public PersDataHolder persDataHolderScript;
	public ResourceManager resourceManagerScript;

	public GUIStyle introScreenButtsStyle;
	public GUIStyle introScreenBuildTextStyle;

	public Rect gameCenterRect;
	public Rect tallazaRect;
	public Rect valrivexRect;
	public Rect fBRect;
	public Rect twitterRect;
	public Rect mainScreenTapRect;

	public Texture2D fadeBcg;
	public Texture2D helpScreenImage;
	public bool helpScreenLoaded;
	public Rect helpScreenImageRect;

	public bool BackKeyReset;
	public bool MenuKeyReset;
	public bool HomeKeyReset;

	[HideInInspector]
	string buildStr = "b13";

	public IEnumerator Start()
	{
		// Starts hidden; it becomes active only after resources are ready and the map shortcut is
		// not taken.
		isActive = false;
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;

		Resources.UnloadUnusedAssets();

		WeaponListScript = GetComponent(typeof(Menu)) as Menu;
		MenuBarGUIScript = GetComponent(typeof(MenuBarGUI)) as MenuBarGUI;
		weaponMapScript = GetComponent(typeof(WeaponMap)) as WeaponMap;
		OnlineComScript = GetComponent(typeof(OnlineCom)) as OnlineCom;
		resourceManagerScript = GetComponent(typeof(ResourceManager)) as ResourceManager;

		Menu.menuState = menuStates.GAME_INTRO;
		MenuBarGUIScript.SetAspectRatio();
		SetGUIPositions();

		// The holder is created only when no object of that name exists yet. On creation, the
		// music and SFX flags are loaded from PlayerPrefs, where a missing key counts as enabled.
		UnityEngine.GameObject persDataHolderObj = UnityEngine.GameObject.Find("Pers Data Holder");
		if (persDataHolderObj == null)
		{
			persDataHolderObj = new UnityEngine.GameObject("Pers Data Holder");
			persDataHolderObj.AddComponent(typeof(PersDataHolder));

			persDataHolderScript = persDataHolderObj.GetComponent(typeof(PersDataHolder)) as PersDataHolder;

			if (PlayerPrefs.GetInt("musicEnabled", 1) == 1)
				PersDataHolder.musicEnabled = true;
			else
				PersDataHolder.musicEnabled = false;

			if (PlayerPrefs.GetInt("SFXEnabled", 1) == 1)
				PersDataHolder.SFXEnabled = true;
			else
				PersDataHolder.SFXEnabled = false;
		}


		// Read and cleared at once, so the count affects only this launch.
		int restarts = PlayerPrefs.GetInt("GameForceRestarts", 0);
		PlayerPrefs.SetInt("GameForceRestarts", 0);

		ResourceManager resourceManager = GetComponent(typeof(ResourceManager)) as ResourceManager;
		// Waits one frame at a time until ResourceManager reports it can start.
		while (!resourceManager.startGame)
			yield return null;

		print(" RETURN FROM " + PlayerPrefs.GetString("Prefs_ReturnFromFR", "false"));
		// Goes straight to the map only when the return flag is "true", more than 10 s have passed
		// since startup, no forced restarts were recorded and no career opening is pending.
		// Otherwise the title shows and the online tools start. Either way, the flag is reset to
		// "false" afterwards.
		if (PlayerPrefs.GetString("Prefs_ReturnFromFR", "false") == "true" &&
			Time.realtimeSinceStartup > 10 && restarts == 0 && PlayerPrefs.GetInt("WillOpenCareer", 0) == 0)
		{
			MenuBarGUIScript.fadeBcgAlpha = 0;
			isActive = false;
			Menu.menuState = menuStates.SR_MAP;
			weaponMapScript.enabled = true;
			weaponMapScript.isActive = true;
			weaponMapScript.RefreshMapContent();
		}
		else
		{
			OnlineComScript.StartCoroutine(OnlineComScript.InitTrackTools());
			isActive = true;
		}
		PlayerPrefs.SetString("Prefs_ReturnFromFR", "false");

		yield return new WaitForSeconds(0.2f);

		// Expects an object named BlackTile to exist; Find returns null otherwise.
		GameObject blackTile = GameObject.Find("BlackTile");
		blackTile.guiTexture.enabled = false;

		if (PersDataHolder.musicEnabled)
			MenuBarGUI.ToggleMenuMusic(true);

		GetBoughtWeaponsInfo();

		// Weapon list setup runs after the bought flags have been refreshed;
		// MenuBarGUI.menuInitDone then marks the menu ready.
		WeaponListScript.SortWeaponList();
		WeaponListScript.InitShownWeaponsList();
		WeaponListScript.maxWeapOutlinesToKeepInMem = Menu.maxWeaponInList;
		WeaponListScript.LoadWeapListImgMulti(10);
		WeaponListScript.SetTogglerStrings();

		MenuBarGUI.menuInitDone = true;
		
		// Broadcasts to this object and its children only when the stored option is nonzero; a
		// missing receiver is not an error.
		if (PlayerPrefs.GetInt("OFEnabled", 0) != 0)
			gameObject.BroadcastMessage("OF_Init", SendMessageOptions.DontRequireReceiver);
	}


	/// <summary>
	/// Rects are given in a 1024-wide reference layout; for example, the tap area spans the full
	/// 1024 width from y 290 to 590 before adjustment.
	/// </summary>
	public void SetGUIPositions()
	{
		gameCenterRect = MenuBarGUI.GetAspAdjustedRect(new Rect(40, 595, 110, 110));
		tallazaRect = MenuBarGUI.GetAspAdjustedRect(new Rect(170, 595, 110, 110));
		valrivexRect = MenuBarGUI.GetAspAdjustedRect(new Rect(667, 162, 310, 130));
		fBRect = MenuBarGUI.GetAspAdjustedRect(new Rect(760, 595, 110, 110));
		twitterRect = MenuBarGUI.GetAspAdjustedRect(new Rect(880, 595, 110, 110));
		mainScreenTapRect = MenuBarGUI.GetAspAdjustedRect(new Rect(0, 290, 1024, 300));
		introBcgRect = MenuBarGUI.GetAspAdjustedRect(new Rect(0, 0, 1024, 1024));
	}

	public static bool IsOnline()
	{
		// Any reachability other than NotReachable counts as online.
		return (Application.internetReachability == NetworkReachability.NotReachable) ? false : true;
	}

	public void PurchasedPackage()
	{
		GetBoughtWeaponsInfo();
	}

	public void GetBoughtWeaponsInfo()
	{
		// In debug mode, or in the Windows editor with the editor flag set, all 11 packages are
		// marked bought. Otherwise every flag is cleared first. When online, the method stops
		// there; only offline does it restore purchases from the weapon list's offline record.
		if (MenuBarGUI.debugAllBought || (Application.platform == RuntimePlatform.WindowsEditor && Menu.allBoughtWhenInEditor))
		{
			for (int i = 0; i < 11; ++i)
			{
				Menu.BoughtPackages[i] = true;
			}
			WeaponListScript.SetWeaponsBoughtFlag();
		}
		else
		{
			for (int i = 0; i < 11; ++i)
				Menu.BoughtPackages[i] = false;

			if (IsOnline())
				return;

			WeaponListScript.GetBoughtFromOffline();
		}
	}

	/// <summary>
	/// Slides this screen out to the left, with the offset heading to -Screen.width, and starts the
	/// weapon list's slide in at the same time; menu bar clicks are ignored during the move.
	/// </summary>
	public void MoveIntroAway()
	{
		MenuBarGUI.ignoreGUIbarClicks = true;
		WeaponListScript.isActive = true;
		MoveGUIOut(false);
		WeaponListScript.MoveGUIIn(true);
	}

	public void MoveGUIIn(bool fromRight)
	{
		Menu.menuState = menuStates.GAME_INTRO;
		MenuBarGUI.ignoreGUIbarClicks = true;
		isActive = true;
		movingState = 1;
		// Coming from the right starts at +Screen.width, otherwise at -Screen.width; either way
		// the offset is lerped to 0.
		if (fromRight)
			maxOffscreenXOffset = Screen.width;
		else
			maxOffscreenXOffset = 0 - Screen.width;

		curXOffset = maxOffscreenXOffset;
		curMoveTrackPerc = 0;
	}

	public void MoveGUIOut(bool toRight)
	{
		MenuBarGUI.ignoreGUIbarClicks = true;
		movingState = 2;
		curXOffset = 0;
		if (toRight)
			maxOffscreenXOffset = Screen.width;
		else
			maxOffscreenXOffset = 0 - Screen.width;

		curMoveTrackPerc = 0;
	}

	/// <summary>
	/// Purchases are refreshed each time the screen finishes sliding in.
	/// </summary>
	public void GUImovedIn()
	{
		isActive = true;
		GetBoughtWeaponsInfo();
		MenuBarGUI.ignoreGUIbarClicks = false;
		movingState = 0;
	}

	public void GUImovedOut()
	{
		// Assets no longer referenced are unloaded once the screen is off.
		Resources.UnloadUnusedAssets();
		isActive = false;
		MenuBarGUI.ignoreGUIbarClicks = false;
		movingState = 0;
	}


	public void OnGUI()
	{
		if (!isActive)
			return;

		GUI.depth = 100;
		GUI.color = Color.white;

		// Nothing is drawn until MenuBarGUI has set the aspect ratio.
		if (!MenuBarGUI.aspectRatioSet)
			return;

		if (movingState == 1)
		{
			// Progress grows only on Repaint events, since OnGUI runs several times per frame.
			// Mathf.Lerp clamps progress to 1, so the offset lands exactly on its target and the
			// exact comparison ends the slide. For example, at 60 fps each repaint adds about
			// 0.042, reaching 1 after 24 frames.
			if (Event.current.type == EventType.Repaint) curMoveTrackPerc += Time.deltaTime * guiMoveSpeed;
			curXOffset = Mathf.Lerp(maxOffscreenXOffset, 0, curMoveTrackPerc);
			if (curXOffset == 0)
				GUImovedIn();
		}
		else if (movingState == 2)
		{
			if (Event.current.type == EventType.Repaint) curMoveTrackPerc += Time.deltaTime * guiMoveSpeed;
			curXOffset = Mathf.Lerp(0, maxOffscreenXOffset, curMoveTrackPerc);
			if (curXOffset == maxOffscreenXOffset)
				GUImovedOut();
		}

		GUI.DrawTexture(new Rect(introBcgRect.x + curXOffset, introBcgRect.y, introBcgRect.width, introBcgRect.height),
			introBcg, ScaleMode.StretchToFill, true);

		if (movingState == 0)
		{
			// Each button is drawn and tested first; the click is acted on only if no overlay or
			// confirmation dialog is open.
			if (GUI.Button(mainScreenTapRect, GUIContent.none, introScreenButtsStyle) && !MenuBarGUI.overlayActive &&
				!ConfirmDialog.isActive)
			{

				WeaponListScript.PlayClickSound();
				MoveIntroAway();

			}

			if (GUI.Button(gameCenterRect, GUIContent.none, introScreenButtsStyle) && !MenuBarGUI.overlayActive &&
				!ConfirmDialog.isActive)
			{
				WeaponListScript.PlayClickSound();
				// On iPhone, this broadcasts the leaderboard request. Elsewhere it opens the other
				// service's dashboard only when the option is enabled, and otherwise shows a
				// message asking the player to enable it.
				if (Application.platform == RuntimePlatform.IPhonePlayer)
					gameObject.BroadcastMessage("GC_ShowLeaderBoards");
				else if (PlayerPrefs.GetInt("OFEnabled", 0) == 0)
					MessageSystem.ShowMessageInst("OpenFeint is disabled. Enable it in Options menu.", 4);
				else
					gameObject.BroadcastMessage("OF_OpenDashboard");

			}

			if (GUI.Button(tallazaRect, GUIContent.none, introScreenButtsStyle) && !MenuBarGUI.overlayActive &&
				!ConfirmDialog.isActive)
			{
				WeaponListScript.PlayClickSound();
				Application.OpenURL("http://social.example/pages/studio-page");
			}

			if (GUI.Button(valrivexRect, GUIContent.none, introScreenButtsStyle) && !MenuBarGUI.overlayActive &&
				!ConfirmDialog.isActive)
			{
				WeaponListScript.PlayClickSound();
				Application.OpenURL("http://www.publisher.example/");
			}

			if (GUI.Button(fBRect, GUIContent.none, introScreenButtsStyle) && !MenuBarGUI.overlayActive &&
				!ConfirmDialog.isActive)
			{
				WeaponListScript.PlayClickSound();
				Application.OpenURL("http://social.example/pages/game-page");
			}

			if (GUI.Button(twitterRect, GUIContent.none, introScreenButtsStyle) && !MenuBarGUI.overlayActive &&
				!ConfirmDialog.isActive)
			{
				WeaponListScript.PlayClickSound();
				Application.OpenURL("http://microblog.example/publisher");
			}
		}

		GUI.color = Color.white;
		Color guiColor = GUI.color;
		// The build tag is drawn faintly, at 15% opacity, 105 px from the right edge and 25 px
		// from the bottom.
		guiColor.a = 0.15f;
		GUI.color = guiColor;
		GUI.Label(new Rect(Screen.width - 105, Screen.height - 25, 100, 20), buildStr, introScreenBuildTextStyle);
	}


	public void Main()
	{
	}
}
