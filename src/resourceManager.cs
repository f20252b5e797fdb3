/*
 * Tracks a per-asset download and purchase state, saves it in PlayerPrefs, and fetches missing
 * asset bundles from the fastest of several web storages. Start counts the assets, restores or
 * initialises the state array, and re-applies the platform rules in ResStatesInit. It then either
 * starts the game at once or shows a first-run screen that OnGUI draws until CONTINUE calls
 * StartGame. InitResourcesDownload probes the storages, then ResManagerGetMissingResources
 * downloads each missing bought item in turn. After each item it saves the bundle to disk and
 * writes the whole state array back to PlayerPrefs. Index 0 of the state array is reserved, and
 * every loop over it starts at 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

[System.Serializable]

public class ResourceManager : MonoBehaviour {

	/// <summary>
	/// When set in a debug build, Start treats the saved state as absent and rebuilds it from
	/// ResStatesInit.
	/// </summary>
	bool DEBUG_CLEAR_RES_ON_START = false;
	/// <summary>
	/// When set, each missing item is marked present after a short wait instead of being
	/// downloaded.
	/// </summary>
	bool DEBUG_EMULATE_DOWNLOAD = false;
	float DEBUG_DOWNLOAD_SPEED_PER_RES = 0.01f;

	/// <summary>
	/// Saved as Prefs_GameVersion; a full-version player on iOS sees the first-run screen when the
	/// stored value differs.
	/// </summary>
	string currentGameVer = "1.0";

	public string[] dataStorages;

	int testAssetLength=76212;


	string resLocalPath;

	string textToShow;

	public GameObject splashImage;

	bool showAllowDownloadButton = true;
	
	[System.NonSerialized]
	public static bool allowDownload ;
	
	string allowDownloadButtText;
	
	bool showAllowOFButton = true;
	
	[System.NonSerialized]
	public static bool allowOF;
	
	string allowOFButtText;
	
	string firstTimeRunText = "Welcome to Arma 2: Firing Range.\nBefore you can start playing we need to download additional game assets (~104MB).\nYou can interrupt the download at any time and resume later.";

	string slowConnectText = "Warning: You seem to be connected via 3G service.\nYou may want to consider downloading over WiFi network if possible.";

	string noConnectText = "Error: No Internet connection found.";

	string optionsRemindText = "These settings can be changed in options menu any time.";

	public FontRefs fontRefScript;

	string txtFirstTimeRun = "We need to (re)download additional game assets but you can start playing the game right now as the download process will run in background.\n\nWeapons and firing ranges will be downloaded one by one and will become available for you gradually.\n\n You can check the overall download progress (or pause it) in OPTIONS section.";
	string txtNewVersionFirstTimeRun = "Pusteno uplne poprve, mel starsi verzi.";
	/// <summary>
	/// A coroutine cannot return a value, so ResManagerGetResourceFile leaves its request here for
	/// the caller to read after the yield.
	/// </summary>
	[System.NonSerialized]
	public static WWW lastWWWDownloaded;

	/// <summary>
	/// Set while ResManagerGetMissingResources runs, so InitResourcesDownload does not start a
	/// second download loop.
	/// </summary>
	[System.NonSerialized]
	public static bool resDownloadActive;

	[System.NonSerialized]
	public static resourceLoadingMode resourceGetMode = resourceLoadingMode.RESMODE_GET_FROM_WEB_BUNDLES;
	
	[System.NonSerialized]
	public static int resourcesDownloaded;
	
	int validBundleVersion = 1;

	/// <summary>
	/// Becomes the "ver" folder in every bundle URL, e.g. ver3 for the value 3.
	/// </summary>
	[System.NonSerialized]
	public static int currentResourceVer = 3; // ver resources on server

	/// <summary>
	/// Index into dataStorages of the fastest storage that answered; -1 means none answered and no
	/// download is attempted.
	/// </summary>
	[System.NonSerialized]
	public static int bestDataStorageIdx = -1;

	/// <summary>
	/// OnGUI draws the first-run screen only while this is true.
	/// </summary>
	[System.NonSerialized]
	public static bool isActive;

	public bool startGame = false;

	public GUISkin myGUISkin;

	[System.NonSerialized]
	public static bool gameVerIsFull;

	public GUIStyle initScreenGUIButtStyle;
	public GUIStyle initScreenGUIStyle;
	public Rect imageRect;
	public Texture2D blackBcg;
	[System.NonSerialized]
	public static resourceState[] resourceItems;

	/// <summary>
	/// Replaced in Start by the number of entries in AssetLoading.AssetList; the state array holds
	/// one more element than this.
	/// </summary>
	[System.NonSerialized]
	public static int resourceItemsCount = 200;

	/// <summary>
	/// Applied once by ResStatesInit: 1 forces the full version, 0 forces it off, and it is then
	/// reset to -1.
	/// </summary>
	public int forceGameFullVersion = -1;	//	set from options, -1 none of the OPTIONS branch is called

	public void Awake()
	{
		// On this build the full-version flag is set before any Start runs, so every later check
		// sees a full version.
		if (IntroMenu.isTegraVersion)
		{
			PlayerPrefs.SetInt("Prefs_GIF", 1);
		}
	}

	/// <summary>
	/// Rewrites the in-memory states only; the caller must call StoreResourceItemsArray to persist
	/// them.
	/// </summary>
	public void ResStatesInit()
	{
		int i;
		// Receivers may update Prefs_GIF before it is read on the next line.
		gameObject.BroadcastMessage ( "StoreKitIsGameFull", SendMessageOptions.DontRequireReceiver);	//	part of the code for autochecking if user bought FULL version - iOS
		gameVerIsFull = PlayerPrefs.GetInt ("Prefs_GIF", 0) == 1;
		if (forceGameFullVersion == 1)
		{
			gameVerIsFull = true;
			PlayerPrefs.SetInt ( "Prefs_GIF", 1);
		}
		else if (forceGameFullVersion == 0)
		{
			gameVerIsFull = false;
			PlayerPrefs.SetInt ( "Prefs_GIF", 0);
		}
		forceGameFullVersion = -1; // else bypass

		// On iPhone every item is treated as present, either bought or not bought.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			for (i = 1; i < resourceItems.Length; i++)
			{
				if (gameVerIsFull)
				{
					resourceItems[i] = resourceState.RES_STATE_PRESENT_BOUGHT;	
				}
				else
				{
					resourceItems[i] = resourceState.RES_STATE_PRESENT_NOT_BOUGHT;	
				}
			}
		}
		else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
		{
			// On Android and in the editor, items already present and bought keep that state; all
			// other items become missing, bought or not bought according to the full flag.
			for (i = 1; i < resourceItems.Length; i++)
			{
				if (resourceItems[i] != resourceState.RES_STATE_PRESENT_BOUGHT)
				{
					if (gameVerIsFull)
					{
						resourceItems[i] = resourceState.RES_STATE_MISSING_BOUGHT;	
					}
					else
					{
						resourceItems[i] = resourceState.RES_STATE_MISSING_NOT_BOUGHT;	
					}	
				}
			}
		}
		else
		{
			// Other platforms, such as the web players, treat every item as shipped with the game.
			for (i = 1; i < resourceItems.Length; i++)
			{
				resourceItems[i] = resourceState.RES_STATE_INTEGRAL;
				
			}
		}
		
		// this is only for the main firing range part of the game
		resourceItems[AssetLoading.GetAssetIdxForName("AK107 PSO")]= resourceState.RES_STATE_INTEGRAL;
		// These assets are always integral whatever the platform, so they never show up as items
		// to download.
		resourceItems[AssetLoading.GetAssetIdxForName("Desert95")]= resourceState.RES_STATE_INTEGRAL;
		resourceItems[AssetLoading.GetAssetIdxForName("Colt1911")]= resourceState.RES_STATE_INTEGRAL;
		resourceItems[AssetLoading.GetAssetIdxForName("MK16 Short Holo Lamp")]= resourceState.RES_STATE_INTEGRAL;
		
		PlayerPrefs.SetString ("Prefs_GameVersion", currentGameVer);
		PlayerPrefs.SetInt ("Prefs_ResStatesSet", 1);	

	}

	/// <summary>
	/// Flips the bought twin of each state first, then re-runs ResStatesInit with the forced flag,
	/// so the override and the saved pref agree.
	/// </summary>
	public void DebugSetFullVer(bool isFull)
	{
		if (isFull)
		{
			forceGameFullVersion = 1;
			SetResourcesAsBought (true);

		}
		else
		{
			forceGameFullVersion = 0;
			SetResourcesAsBought (false);
		}
		ResStatesInit ();
	}

	public void PurchaseFailed()
	{
		MessageSystem.ShowMessage("iTunes transaction has failed.", 5f);
	}

	public void PurchaseCancelled()
	{
		MessageSystem.ShowMessage("iTunes transaction has been cancelled.", 5f);		
	}

	/// <summary>
	/// Waits briefly before rebuilding the states, then lets other components refresh their weapon
	/// data.
	/// </summary>
	public IEnumerator PurchaseDone()
	{
		MessageSystem.ShowMessage("Thank you for your purchase!", 5f);
		yield return new WaitForSeconds(0.1f);
		ResStatesInit ();
		gameObject.BroadcastMessage ( "SetWeapInfoVars");
	}

	public IEnumerator Start()
	{
		WWW www = null;
		// Read before ResStatesInit stores the current version, for the check of a new version below.
		String storedGameVer = PlayerPrefs.GetString("Prefs_GameVersion", "1.1");

		// Built on every start, so only these three storages are ever probed.
		dataStorages = new String[3];
		dataStorages [0] = "http://downloads.example/A2FR";
		dataStorages [1] = "http://203.0.113.10/android/firingrange";
		dataStorages [2] = "http://203.0.113.20/android/firingrange";
		
		resLocalPath = "file://" + Application.persistentDataPath + "/";

		resDownloadActive = false;

		resourceItemsCount = 0;


		yield return new WaitForSeconds(0.1f);

		// Counts entries from index 1 up to the first null, e.g. entries at 1..3 with index 4 null
		// give 3 items and a state array of length 4.
		for (int i=1; AssetLoading.AssetList[i]!=null; i++)
		{
			resourceItemsCount++;
		}
		
		resourceItems = new resourceState[resourceItemsCount + 1];

		// With no saved state, or on a debug reset, the states are built from the platform rules
		// and saved; otherwise the saved string is parsed back.
		if (PlayerPrefs.HasKey("Prefs_ResStatesSet") == false || (Debug.isDebugBuild && DEBUG_CLEAR_RES_ON_START))
		{
			ResStatesInit();
			StoreResourceItemsArray();
		}
		else
		{
			RestoreResourceItemsArray ();
		}

		// Runs again after a restore, so the platform rules and the integral assets override what
		// was saved.
		ResStatesInit ();
		
		fontRefScript = GetComponent(typeof(FontRefs)) as FontRefs;
		initScreenGUIStyle.font = fontRefScript.GetProperFont(fontRefScript.fontMedium1024);


		if (PlayerPrefs.GetInt("Prefs_AllowOF", 0) == 0)
		{
			allowOF = false;
		}
		else
		{
			allowOF = true;
		}
		
		if (PlayerPrefs.GetInt("Prefs_AllowDownload", 0) == 0)
		{
			allowDownload = false;
		}
		else
		{
			allowDownload = true;
		}

		// In the range level the intro screen is skipped and downloading begins at once when
		// allowed.
		if (Application.loadedLevelName == "Firing Range")
		{
			if (allowDownload && PlayerPrefs.GetInt("Prefs_GIF", 0) == 1)
			{
				StartCoroutine(InitResourcesDownload());
			}
			if (splashImage != null)
			{
				splashImage.guiTexture.enabled = false;
			}
			startGame = true;
			isActive = false;
		}
		else
		{
			
			if (PlayerPrefs.GetInt("Prefs_GIF", 0) == 0)
			{
				StartGame();
			}
			else
			{
				// On iOS and the other non-Android platforms, the first-run screen appears only
				// when the stored game version differs from this one, and never on web players.
				if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor)
				{
					if ((storedGameVer == currentGameVer) || (Application.platform == RuntimePlatform.WindowsWebPlayer) || Application.platform == RuntimePlatform.OSXWebPlayer)
					{
						StartGame();
					}
					else
					{
						splashImage.guiTexture.enabled = true;
						
						PlayerPrefs.SetString("Prefs_GameVersion", currentGameVer);
						textToShow = txtFirstTimeRun;
						
						PlayerPrefs.SetString("Prefs_ForceShowInitScreen", "true");
						
						isActive = true;
					}
				}
				else
				{				
					// Android shows the first-run screen once, with both toggles hidden, so
					// pressing CONTINUE enables downloading.
					if (PlayerPrefs.GetString("Prefs_ShowDLScreen", "true") == "true")
					{
						PlayerPrefs.SetString("Prefs_ShowDLScreen", "false");
						
						showAllowDownloadButton = false;
						showAllowOFButton = false;
						
						textToShow = txtFirstTimeRun;
						
						isActive = true;
						
						PlayerPrefs.SetString("Prefs_ForceShowInitScreen", "true");
						
					}
					else
					{
						
						StartGame();	// not first run and prefs say - download(!)
					}
				}
			}
		}


	}

	/// <summary>
	/// Each guard ends the coroutine quietly: no full version, nothing missing, a download already
	/// running, or downloads disabled.
	/// </summary>
	public IEnumerator InitResourcesDownload()
	{
		if (PlayerPrefs.GetInt("Prefs_GIF", 0) == 0)
		{
			yield break;	//player does not have full version
		}
		if (ResManagerGetItemsToBeDnlCount() == 0)
		{
			yield break;	//all items are present
		}
		if (resDownloadActive || allowDownload == false)	//download is in progress || user does no want to download resources
		{
			yield break;
		}
		yield return StartCoroutine(ResManagerGetBestStorageIdx());
		if (bestDataStorageIdx == -1)
			yield break;

		// Set only after a storage has been found, so a failed probe leaves the flag false.
		resDownloadActive = true;
		
		yield return StartCoroutine(ResManagerGetMissingResources(bestDataStorageIdx));

		resDownloadActive = false;
	}
	
	public void StartGame()
	{
		splashImage.guiTexture.enabled = false;
		
		startGame = true;
		isActive = false;
		StartCoroutine(InitResourcesDownload());
	}
	
	/// <summary>
	/// Probes each non-empty storage in turn by fetching a test bundle and timing it with real
	/// time, which includes the wait for the request. For example, 0.8s, an error and 0.5s pick
	/// index 2; if every probe errors, the result stays -1.
	/// </summary>
	public IEnumerator ResManagerGetBestStorageIdx()
	{
		float testTime;
		WWW testData = null;
		float testResult;
		int bestResIdx = -1;
		float bestResTime = 999999999999;
		String testAssetPath = null;
		
		print("[RESOURCE MANAGER] Getting best storage");
		
		for (int i=0; i < dataStorages.Length ; i++)
		{
			if (dataStorages[i] != String.Empty)
			{
				testTime = Time.realtimeSinceStartup;
				
				testData = null;
				testAssetPath = dataStorages[i] + "/bundles/ver" + currentResourceVer + "/A2FR_DL_test.unity3d";
				print ("[RESOURCE MANAGER] .. trying " + testAssetPath);
				testData = new WWW(testAssetPath);
				yield return testData;
				
				testResult = Time.realtimeSinceStartup - testTime;
				
				if (testData.error == null)
				{
					if (testResult < bestResTime)
					{
						bestResTime = testResult;
						bestResIdx = i;
					}
				}
				else
				{
					print ("[RESOURCE MANAGER] .. error:  " + testData.error);
				}
			}
		}
		print ("[RESOURCE MANAGER]  best storage : " + bestResIdx);
		bestDataStorageIdx = bestResIdx;

	}

	public void StoreResourceItemsArray()
	{
		StoreResourceItemsArray (false);
	}
	/// <summary>
	/// Encodes one digit per item, including the reserved index 0, so the string length is
	/// resourceItemsCount + 1. The digit order must match the integer values of resourceState,
	/// because RestoreResourceItemsArray parses each digit back by casting. With resetAll, every
	/// item gets digit 3 and the downloaded count is cleared.
	/// </summary>
	public void StoreResourceItemsArray(bool resetAll)
	{
		String newResItemStr= null;
		print ("StoreArray " + resetAll);
				
		for (int i=0; i <= resourceItemsCount ; i++)
		{	
			if (i==0)	// idx 0 is 0
			{	
				newResItemStr += "0";
				continue;
			}
			if (resetAll)
			{
				newResItemStr += "3";
			}
			else
			{				
				if (resourceItems[i] == resourceState.RES_STATE_NOT_DEFINED)
				{
					newResItemStr += "0";
				}
				else if (resourceItems[i] == resourceState.RES_STATE_NOT_NEEDED)
				{
					newResItemStr += "1";
				}
				else if (resourceItems[i] == resourceState.RES_STATE_PRESENT_BOUGHT)
				{
					newResItemStr += "2";
				}
				else if (resourceItems[i] == resourceState.RES_STATE_MISSING_BOUGHT)
				{
					newResItemStr += "3";
				}
				else if (resourceItems[i] == resourceState.RES_STATE_MISSING_NOT_BOUGHT)
				{
					newResItemStr += "4";
				}
				else if (resourceItems[i] == resourceState.RES_STATE_PRESENT_NOT_BOUGHT)
				{
					newResItemStr += "5";
				}
				else if (resourceItems[i] == resourceState.RES_STATE_INTEGRAL)
				{
					newResItemStr += "6";
				}
			}
		}
		
		PlayerPrefs.SetString("ResManager_ResourcesState", newResItemStr);
		
		if (resetAll)
		{
			resourcesDownloaded = 0;
		}
		
	}
	
	/// <summary>
	/// Returns false and logs an error when the name is not found, rather than indexing with a
	/// negative value.
	/// </summary>
	public static bool IsAssetIntegral(string assetName)
	{
		int assetIdx = AssetLoading.GetAssetIdxForName(assetName);
		if (assetIdx < 0)
		{
			Debug.LogError (" Problem in IsAssetIntegral - " + assetName);
			return false;
		}
		
		else if (resourceItems[assetIdx] == resourceState.RES_STATE_INTEGRAL)
		{
			return true;
		}
		return false;
		
	}
	
	/// <summary>
	/// Parses the saved string one digit per item. int.Parse throws on a non-digit character, and
	/// an unknown digit only logs an error and leaves that slot unchanged. Characters beyond
	/// resourceItemsCount + 1 are ignored.
	/// </summary>
	public void RestoreResourceItemsArray()
	{
		int itemState;
		String resArString = PlayerPrefs.GetString("ResManager_ResourcesState",String.Empty);
		// With nothing saved, a string of 2s is parsed instead, and the current in-memory array is
		// written back first.
		if ((resArString == String.Empty) || (resArString == null))
		{
			resArString = String.Empty;
			for (int i=0; i <= resourceItemsCount ; i++)
			{
				resArString += "2";
			}
			StoreResourceItemsArray();
		}
		// A state saved before assets were added is shorter: the new assets start not defined, and
		// ResStatesInit gives them their state.
		resArString = resArString.PadRight(resourceItemsCount + 1, '0');
		for (int i=0; i <= resourceItemsCount ; i++)
		{
			itemState = int.Parse(resArString.Substring(i,1));

			switch(itemState)
			{
				case ((int)resourceState.RES_STATE_NOT_DEFINED):
				{
					resourceItems[i] = resourceState.RES_STATE_NOT_DEFINED;
					break;
				}
				case ((int)resourceState.RES_STATE_NOT_NEEDED):
				{
					resourceItems[i] = resourceState.RES_STATE_NOT_NEEDED;
					break;
				}
				case ((int)resourceState.RES_STATE_PRESENT_BOUGHT):
				{
					resourceItems[i] = resourceState.RES_STATE_PRESENT_BOUGHT;
					break;
				}
				case ((int)resourceState.RES_STATE_MISSING_BOUGHT):
				{
					resourceItems[i] = resourceState.RES_STATE_MISSING_BOUGHT;
					break;
				}
				case ((int)resourceState.RES_STATE_MISSING_NOT_BOUGHT):
				{
					resourceItems[i] = resourceState.RES_STATE_MISSING_NOT_BOUGHT;
					break;	
				}
				case ((int)resourceState.RES_STATE_PRESENT_NOT_BOUGHT):
				{
					resourceItems[i] = resourceState.RES_STATE_PRESENT_NOT_BOUGHT;
					break;
				}
				case ((int)resourceState.RES_STATE_INTEGRAL):
				{
					resourceItems[i] = resourceState.RES_STATE_INTEGRAL;
					break;
				}		
				default:
				{
					Debug.LogError ( "Invalid state in RestoreResourceItemsArray: " + itemState);
					break;
				}
			}
		}
		
	}
	
	/// <summary>
	/// The request is reset to null first, so a caller never reads a stale result when no storage
	/// is set.
	/// </summary>
	public IEnumerator ResManagerGetResourceFile(int resIdx)
	{
		WWW www = null;
		float startTime = Time.realtimeSinceStartup;
		lastWWWDownloaded = null;
		
		if (bestDataStorageIdx == -1)
		{
			Debug.LogError("No online storage set in ResManagerGetResourceFile");
			yield break;
		}

		www = null;
		
		String resPath;
		
		resPath = null;
		
		print("[RES MANAGER] Receiving " + dataStorages[bestDataStorageIdx] + "/bundles/ver" + currentResourceVer + "/A2FR_Resource_" + resIdx + ".unity3d");
		// The URL's index matches the file name ResManagerGetMissingResources writes locally, e.g.
		// index 7 maps to A2FR_Resource_7.unity3d.
		resPath = dataStorages[bestDataStorageIdx] + "/bundles/ver" + currentResourceVer + "/A2FR_Resource_" + resIdx + ".unity3d";
		
		www = new WWW(resPath);
		
		yield return www;
		
		print("[RES MANAGER] Got result in " + (Time.realtimeSinceStartup - startTime) + "s, error: " + www.error);
		
		lastWWWDownloaded = www;
		
	}

	/// <summary>
	/// Switches only between the bought and not-bought twins of the present and missing states;
	/// other states are left as they are. The loop runs only while downloads are allowed, but the
	/// array is saved either way.
	/// </summary>
	public void SetResourcesAsBought(bool state)
	{
		for (int i=1; (i<resourceItems.Length) && (allowDownload == true); i++)
		{
			if (state)
			{
				if (resourceItems[i] == resourceState.RES_STATE_MISSING_NOT_BOUGHT)
				{
					resourceItems[i] = resourceState.RES_STATE_MISSING_BOUGHT;	
				}
				else if (resourceItems[i] == resourceState.RES_STATE_PRESENT_NOT_BOUGHT)
				{
					resourceItems[i] = resourceState.RES_STATE_PRESENT_BOUGHT;	
				}
			}
			else
			{
				if (resourceItems[i] == resourceState.RES_STATE_MISSING_BOUGHT)
				{
					resourceItems[i] = resourceState.RES_STATE_MISSING_NOT_BOUGHT;	
				}
				else if (resourceItems[i] == resourceState.RES_STATE_PRESENT_BOUGHT)
				{
					resourceItems[i] = resourceState.RES_STATE_PRESENT_NOT_BOUGHT;	
				}
			}
		}
		
		StoreResourceItemsArray();
	}
	
	/// <summary>
	/// Downloads missing bought items one at a time, checking allowDownload before each, so
	/// disabling downloads stops the loop between items.
	/// </summary>
	public IEnumerator ResManagerGetMissingResources(int useStorageIdx)
	{
		if (PlayerPrefs.GetInt("Prefs_GIF", 0) == 0)
		{
			yield break;	//player does not have full version
		}
		int itemsToDownloadCount = ResManagerGetItemsToBeDnlCount();
		int itemsDownloadedCount=0;
		
		WWW www=null;
		print("DWL GETTING MISSING RES");
		
		for (int i=1; (i<resourceItems.Length) && (allowDownload == true); i++)
		{
			if (resourceItems[i] == resourceState.RES_STATE_MISSING_BOUGHT)
			{
				if (DEBUG_EMULATE_DOWNLOAD)
				{
					print("DWL GETTING MISSING RES - EMUL");
					yield return new WaitForSeconds(DEBUG_DOWNLOAD_SPEED_PER_RES);
					if (resourceItems[i] == resourceState.RES_STATE_MISSING_BOUGHT)
					{
						resourceItems[i] = resourceState.RES_STATE_PRESENT_BOUGHT;	
					}
					else if (resourceItems[i] == resourceState.RES_STATE_MISSING_NOT_BOUGHT)
					{
						resourceItems[i] = resourceState.RES_STATE_PRESENT_NOT_BOUGHT;	
					}
					resourcesDownloaded ++;
					// Saving after every item keeps the progress already made if the download is
					// interrupted.
					StoreResourceItemsArray();
					itemsDownloadedCount++;
				}
				else
				{
					yield return StartCoroutine(ResManagerGetResourceFile(i));
					www = lastWWWDownloaded;
					if (www == null || www.error != null)
					{
						// A failed item stays missing and is retried on the next run; the counts
						// then differ, so the data is not marked up to date.
						continue;
					}
					
					if (resourceItems[i] == resourceState.RES_STATE_MISSING_BOUGHT)
					{
						resourceItems[i] = resourceState.RES_STATE_PRESENT_BOUGHT;	
					}
					else if (resourceItems[i] == resourceState.RES_STATE_MISSING_NOT_BOUGHT)
					{
						resourceItems[i] = resourceState.RES_STATE_PRESENT_NOT_BOUGHT;	
					}
					resourcesDownloaded ++;
					
					File.WriteAllBytes(Application.persistentDataPath + "/A2FR_Resource_" + i + ".unity3d", www.bytes);
					// Unload(false) releases the bundle but keeps any objects already loaded from
					// it.
					www.assetBundle.Unload(false);
					
					StoreResourceItemsArray();
					

					// Sent after each item, so content becomes available as it arrives.
					gameObject.BroadcastMessage ("RefreshMapContent");

					itemsDownloadedCount++;
				}
			}
			
		}
		
		// Set only when every item counted at the start has arrived in this run.
		if (itemsToDownloadCount == itemsDownloadedCount)
		{
			PlayerPrefs.SetInt("ResManager_DataUpToDate", 1);
		}
		
	}
	
	/// <summary>
	/// As a side effect, resets resourcesDownloaded to the number of items not waiting. For
	/// example, five items with two missing and bought return 2 and set the count to 3.
	/// </summary>
	public int ResManagerGetItemsToBeDnlCount()
	{
		int output = 0;
		resourcesDownloaded = 0;
		
		for (int i=1; (i<resourceItems.Length); i++)
		{
			if (resourceItems[i] == resourceState.RES_STATE_MISSING_BOUGHT)
			{
				output++;
			}
			else
			{
				resourcesDownloaded ++;	
			}
		}
		
		return output;
	}

	
	
	/// <summary>
	/// Marks every item with digit 3, reads that back, then re-applies the platform rules so
	/// present and integral items are set again.
	/// </summary>
	public void ResetResources()
	{
		StoreResourceItemsArray(true);
		RestoreResourceItemsArray();
		ResStatesInit ();
	}
	
	/// <summary>
	/// Immediate-mode GUI drawn every frame; the screen shows only while isActive is true and there
	/// is text to show.
	/// </summary>
	public void OnGUI()
	{
		GUI.depth = 1;
		GUI.color = Color.white;
		if (isActive == false)
			return;
		
		
		if (textToShow == null || textToShow == String.Empty)
			return;

		// Clicks are ignored while a confirm dialog is open.
		if (GUI.Button(new Rect(Screen.width*0.5f-64, Screen.height*0.725f, 128, 50), "CONTINUE") && ConfirmDialog.isActive==false)
		{
			// Where the download toggle is shown, the player's choice on it stands.
			if (!showAllowDownloadButton)
			{
				PlayerPrefs.SetInt("Prefs_AllowDownload", 1);
				allowDownload = true;
			}
			StartGame();
		}
		else
		{
			GUI.contentColor = Color.white;

			
			GUI.Label(new Rect(Screen.width*0.10f, Screen.height*0.40f, Screen.width*0.80f, 0), textToShow, initScreenGUIStyle);
		
		
			if (showAllowDownloadButton)
			{
				if(allowDownload)
				{
					allowDownloadButtText = "Download ENABLED";
				}
				else
				{
					allowDownloadButtText = "Download DISABLED";
					Color tmpColor = GUI.color;
					// A disabled toggle is drawn at 35% alpha, and the alpha is restored to 1
					// after the button.
					tmpColor.a = 0.35f;
					GUI.color = tmpColor;
				}
				if (GUI.Button(new Rect(Screen.width*0.30f - 128, Screen.height*0.72f, 256, 50), allowDownloadButtText) && ConfirmDialog.isActive==false)
				{											
					allowDownload = !allowDownload;				
				}
				
				// The pref is written every frame, so it always matches the toggle.
				if(allowDownload)
				{
					PlayerPrefs.SetInt("Prefs_AllowDownload", 1);
				}
				else
				{
					PlayerPrefs.SetInt("Prefs_AllowDownload", 0);
				}
				
				Color tmpColor2 = GUI.color;
				tmpColor2.a = 1f;
				GUI.color = tmpColor2;
			}
			
			if (showAllowOFButton)
			{
				if(allowOF)
				{
					allowOFButtText = "OpenFeint ENABLED";
				}
				else
				{
					allowOFButtText = "OpenFeint DISABLED";
					Color tmpColor = GUI.color;
					tmpColor.a = 0.35f;
					GUI.color = tmpColor;				
				}
				if (GUI.Button(new Rect(Screen.width*0.70f - 128, Screen.height*0.725f, 256, 50), allowOFButtText) && ConfirmDialog.isActive==false)
				{
					
					allowOF = !allowOF;
					
				}
				
				if (allowOF)
				{
					PlayerPrefs.SetInt("Prefs_AllowOF", 1);
				}
				else
				{
					PlayerPrefs.SetInt("Prefs_AllowOF", 0);
				}
				
				
				Color tmpColor2 = GUI.color;
				tmpColor2.a = 1f;
				GUI.color = tmpColor2;
			}
			
			if (allowDownload)
			{
				GUI.color = Color.red;

				Color tmpColor3 = GUI.color;
				tmpColor3.a = 0.35f;
				GUI.color = tmpColor3;
				// Network warnings appear only while downloading is enabled: one for a carrier
				// data connection, another when there is no connection.
				if	(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
				{
					GUI.Label(new Rect(Screen.width*0.5f, Screen.height*0.92f, 0, 0), slowConnectText, initScreenGUIStyle);
				}
				else if (Application.internetReachability == NetworkReachability.NotReachable)
				{
					GUI.Label(new Rect(Screen.width*0.5f, Screen.height*0.92f, 0, 0), noConnectText, initScreenGUIStyle);
				}
			}
		}
	}
	
	public void Main(){}
}
