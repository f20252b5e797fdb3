/*
 * Holds game start on mobile behind a download of external asset bundles, keeping progress in
 * PlayerPrefs across runs. Start chooses between skipping straight to the game, forcing a
 * re-download, and showing the init screen; first it waits on ExistsRefFile to probe for the first
 * bundle in persistent storage. OnGUI draws at most one action button and one status label, both
 * picked from shared flags, and the download buttons launch DownloadAssets. DownloadAssets walks
 * every bundle index, keeps local copies unless a re-download is forced, fetches missing ones from
 * three mirrors in turn, and then sets either the ready state or the error state. The public
 * startGame flag is set whenever the screen is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[System.Serializable]
public class InitScript : MonoBehaviour
{
    /// <summary>
    /// Put into each mirror path as a ver folder, so the value 1 builds paths ending in ver1/.
    /// </summary>
    private int validBundleVersion = 1;
    
    public GUIStyle initScreenGUIStyle;
    
    public GUIStyle initScreenGUIButtStyle;
    
    public Rect imageRect;
    
    public GameObject splashImage;
    
    public Texture2D blackBcg;
    
    /// <summary>
    /// Copied from the ExtAssetsDownloadStarted pref in Start; it makes OnGUI offer RESUME DOWNLOAD
    /// instead of DOWNLOAD NOW.
    /// </summary>
    private bool downloadAlreadyStarted;
    
    private string firstTimeRunText = "Welcome to Arma 2: Firing Range.\nBefore you can start playing we need to download additional game assets (~104MB).\nYou can interrupt the download at any time and resume later.";
    
    private string appNotGenuineText = "Application validation check failed.\nYour copy may not be genuine.\nIf in doubt, please contact us.";
    
    private string tryingToRepText = "Some of the game assets may be obsolete, missing or corrupted.\nIt is necessary to re-download them.";
    
    private string downloadingText = "Download progress:";
    
    private string downloadReadyText = "All assets have been downloaded";
    
    private string slowConnectText = "Warning: You seem to be connected via 3G service.\nYou may want to consider downloading over WiFi network if possible.";
    
    private string noConnectText = "Error: No Internet connection found.";
    
    /// <summary>
    /// errLogStr is appended to this text when displayErrorMessage is set.
    /// </summary>
    private string errorMessageText = "We are sorry.\nAn error has occured while downloading the assets.\nIf it persists, please report following error message:\n";
    
    /// <summary>
    /// DownloadAssets marks the download complete only when downloaded plus locally found bundles
    /// equal this count.
    /// </summary>
    private int totalFilesToDownload = 113;
    
    /// <summary>
    /// Number of bundle indices DownloadAssets walks (0 to 114), and the denominator of the
    /// progress percentage.
    /// </summary>
    private int totalResFiles = 115;
    
    /// <summary>
    /// OnGUI draws nothing while this is false; Start sets it only when the init screen is needed,
    /// and PLAY clears it.
    /// </summary>
    private bool isActive;
    
    /// <summary>
    /// Set by ExistsRefFile; it stays false off mobile platforms.
    /// </summary>
    private bool RefFileExists;
    
    private bool appIsGenuine;
    
    /// <summary>
    /// True for the whole run of DownloadAssets; every button needs it false, so no second download
    /// can start from the GUI meanwhile.
    /// </summary>
    private bool isDownloading;
    
    private int downloadedFiles;
    
    private bool downloadReady;
    
    private bool displayErrorMessage;
    
    /// <summary>
    /// When true, local bundles are ignored and every index is fetched again; it is cleared only
    /// after a complete download.
    /// </summary>
    public bool forceAssetDownload;
    
    public bool startGame;
    
    public GUISkin myGUISkin;
    
    private string errLogStr;
    
    /// <summary>
    /// A float, so the percentage in OnGUI is computed without integer division.
    /// </summary>
    private float resourcesProcdCount = 0;
    
    public InitScript() {}
    
    public virtual IEnumerator Start()
    {
        // A re-download flagged in an earlier run (see the missing-file branch below) resets both
        // progress prefs, so the screen starts over.
        if (PlayerPrefs.GetInt("ForceAssetsReDownload", 0) == 1)
        {
            print("ForceAssetsReDownload is true");
            PlayerPrefs.SetInt("ExtAssetsDownloaded", 0);
            PlayerPrefs.SetInt("ExtAssetsDownloadStarted", 0);
            forceAssetDownload = true;
        }
        
        // Skips the init screen on non-mobile platforms, or once more than 10 seconds have passed
        // since launch, unless a re-download is forced.
        if (!(forceAssetDownload) && (Time.realtimeSinceStartup > 10.0f || Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android))
        {
            gameObject.guiTexture.enabled = false;
            startGame = true;
            isActive = false;
            yield break;
        }
        
        // Defaults to genuine; only mobile platforms where the check is available can change it.
        appIsGenuine = true;
        
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (iPhoneUtils.isApplicationGenuineAvailable)
            {
                appIsGenuine = iPhoneUtils.isApplicationGenuine;
            }
        }
        
        // Waits for the probe, so RefFileExists is set before the branches below read it.
        yield return StartCoroutine(ExistsRefFile());
        
        if (!appIsGenuine)
        {
        }
        else if (!RefFileExists && PlayerPrefs.GetInt("ExtAssetsDownloaded", 0) == 1)
        {
            // The prefs say assets were downloaded but the first bundle can't be read, so a
            // re-download is forced; storing it in prefs keeps it forced even if the app restarts
            // before finishing.
            PlayerPrefs.SetInt("ForceAssetsReDownload", 1);
            PlayerPrefs.SetInt("ExtAssetsDownloaded", 0);
            PlayerPrefs.SetInt("ExtAssetsDownloadStarted", 0);
            forceAssetDownload = true;
        }
        else if (PlayerPrefs.GetInt("ExtAssetsDownloaded", 0) == 1 && !forceAssetDownload)
        {
            // Assets are complete and nothing forces a refresh, so the game starts without
            // enabling the screen.
            startGame = true;
            yield break;
        }
        
        isActive = true;
        
        if (PlayerPrefs.GetInt("ExtAssetsDownloadStarted", 0) == 1)
        {
            downloadAlreadyStarted = true;
        }
        else
        {
            downloadAlreadyStarted = false;
        }
        
        // Reached only when the init screen is needed; shows this object's GUITexture behind the
        // GUI.
        gameObject.guiTexture.enabled = true;
    }
    
    public virtual bool IsBundleVersionValid()
    {
        return true;
    }
    
    public virtual void LoadGame()
    {
        Application.LoadLevel(0);
    }
    
    public virtual void OnGUI()
    {
        // Depth 1 puts this GUI behind any GUI that uses a lower depth value.
        GUI.depth = 1;
        GUI.color = Color.white;
        
        if (!(isActive)) return;
        
        // At most one button shows: PLAY, DOWNLOAD NOW, RESUME DOWNLOAD or TRY AGAIN. None shows
        // while downloading or when the app is not genuine, and the download buttons also need a
        // network.
        if (downloadReady && appIsGenuine && !(isDownloading))
        {
            // A 256-pixel-wide button centred horizontally with its top at 60% of the height; on a
            // 1024x768 screen that gives x 384 and y 460.8.
            if (GUI.Button(new Rect(checked(Screen.width / 2 - 128), Screen.height - Screen.height * 0.40f, 256, 50), "PLAY"))
            {
                // Hides the background and hands over to the game; with isActive false, later
                // frames draw nothing.
                gameObject.guiTexture.enabled = false;
                startGame = true;
                isActive = false;
            }
        }
        else if (!displayErrorMessage && !downloadAlreadyStarted && appIsGenuine && !(isDownloading) && iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable)
        {
            if (GUI.Button(new Rect(checked(Screen.width / 2 - 128), Screen.height - Screen.height * 0.40f, 256, 50), "DOWNLOAD NOW"))
            {
                StartCoroutine(DownloadAssets());
            }
        }
        else if (!displayErrorMessage && downloadAlreadyStarted && appIsGenuine && !(isDownloading) && iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable)
        {
            if (GUI.Button(new Rect(checked(Screen.width / 2 - 128), Screen.height - Screen.height * 0.40f, 256, 50), "RESUME DOWNLOAD"))
            {
                StartCoroutine(DownloadAssets());
                displayErrorMessage = false;
            }
        }
        else if (displayErrorMessage && appIsGenuine && !(isDownloading) && iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable)
        {
            if (GUI.Button(new Rect(checked(Screen.width / 2 - 128), Screen.height - Screen.height * 0.40f, 256, 50), "TRY AGAIN"))
            {
                StartCoroutine(DownloadAssets());
                // Clearing the error makes the label switch to download progress instead of the
                // old error text.
                displayErrorMessage = false;
            }
        }
        
        // Label priority: re-download notice, then error, ready, progress, first-run text and
        // lastly the not-genuine text.
        if (forceAssetDownload && !(isDownloading))
        {
            // A zero-size rect at mid-width and half height, so placement rests on
            // initScreenGUIStyle.
            GUI.Label(new Rect(checked(Screen.width / 2), Screen.height - Screen.height * 0.50f, 0, 0), tryingToRepText, initScreenGUIStyle);
        }
        else if (displayErrorMessage)
        {
            GUI.Label(new Rect(checked(Screen.width / 2), Screen.height - Screen.height * 0.50f, 0, 0), errorMessageText + errLogStr, initScreenGUIStyle);
        }
        else if (downloadReady)
        {
            GUI.Label(new Rect(checked(Screen.width / 2), Screen.height - Screen.height * 0.50f, 0, 0), downloadReadyText, initScreenGUIStyle);
        }
        else if (isDownloading)
        {
            // After 23 of 115 indices, 23 / 115 * 100 gives 20.00, shown with two decimals.
            GUI.Label(new Rect(checked(Screen.width / 2), Screen.height - Screen.height * 0.50f, 0, 0), downloadingText + " " + (resourcesProcdCount / totalResFiles * 100.0f).ToString("F2") + "%", initScreenGUIStyle);
        }
        else if (appIsGenuine)
        {
            GUI.Label(new Rect(checked(Screen.width / 2), Screen.height - Screen.height * 0.50f, 0, 0), firstTimeRunText, initScreenGUIStyle);
        }
        else if (!appIsGenuine)
        {
            GUI.Label(new Rect(checked(Screen.width / 2), Screen.height - Screen.height * (float)(0.50f), (float)(0), (float)(0)), appNotGenuineText, initScreenGUIStyle);
        }
        
        // On mobile, a connection warning is drawn at 90% of the height, on top of the status
        // label.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.ReachableViaCarrierDataNetwork)
            {
                GUI.Label(new Rect(checked(Screen.width / 2), Screen.height - Screen.height * 0.10f, 0, 0), slowConnectText, initScreenGUIStyle);
            }
            else if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable)
            {
                GUI.Label(new Rect(checked(Screen.width / 2), Screen.height - Screen.height * 0.10f, 0, 0), noConnectText, initScreenGUIStyle);
            }
        }
    }
    
    public virtual IEnumerator ExistsRefFile()
    {
        // Off mobile the probe is skipped and the file counts as missing.
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
        {
            RefFileExists = false;
            yield break;
        }
        
        string localPath;
        localPath = "file://" + Application.persistentDataPath + "/" + "A2FR_res0.unity3d";
        WWW www;
        www = new WWW(localPath);
        
        yield return www;
        
        if (www.error == null)
        {
            RefFileExists = true;
        }
        else
        {
            RefFileExists = false;
        }
    }
    
    /// <summary>
    /// Walks indices 0 to totalResFiles - 1, trying the local copy first and then up to three
    /// mirrors in order, and writes each downloaded bundle into persistent storage.
    /// </summary>
    public virtual IEnumerator DownloadAssets()
    {
        string localPath;
        localPath = "file://" + Application.persistentDataPath + "/";
        
        string webPath1;
        string webPath2;
        string webPath3;
        webPath1 = "http://203.0.113.10/android/firingrange/bundles/ver" + validBundleVersion + "/";
        webPath2 = "http://apps.downloads.example/downloads/A2FR/bundles/ver" + validBundleVersion + "/";
        webPath3 = "http://mirror.example/A2FR/bundles/ver" + validBundleVersion + "/";
        
        // initializing web request;
        WWW www = null;
        int downloadedCount;
        downloadedCount = 0;
        int notLoadedCount;
        notLoadedCount = 0;
        int foundLocallyCount;
        foundLocallyCount = 0;
        
        // initializing assetbundle;
        AssetBundle assetBundle = null;
        isDownloading = true;
        downloadedCount = 0;
        foundLocallyCount = 0;
        notLoadedCount = 0;
        resourcesProcdCount = 0;
        // Set before any request, so a run cut short offers RESUME DOWNLOAD on the next launch.
        PlayerPrefs.SetInt("ExtAssetsDownloadStarted", 1);
        yield return new WaitForSeconds(0.1f);
        
        for (int i=0; i<totalResFiles; i++)
        {
            // first try to find locally
            www = new WWW(localPath + "A2FR_res" + i + ".unity3d");
            
            // yield for download to complete;
            yield return www;

            // A forced re-download ignores local copies even when they load without error.
            if (www.error == null && !forceAssetDownload)
            {
                foundLocallyCount++;
            }
            else
            {
                // get asset from webPath;
                www = null;
                www = new WWW(webPath1 + "A2FR_res" + i + ".unity3d");
                
                // yield for download to complete;
                yield return www;

                if (www.error == null)
                {
                    // Saved under the same name the local check and ExistsRefFile read, so later
                    // runs find it.
                    File.WriteAllBytes(Application.persistentDataPath + "/" + "A2FR_res" + i + ".unity3d", www.bytes);
                    downloadedCount++;
                    // Reading assetBundle loads the bundle; it is unloaded at the end of this
                    // iteration.
                    assetBundle = www.assetBundle;
                }
                else
                {
                    www = null;
                    // Second mirror, tried only when the first returned an error.
                    www = new WWW(webPath2 + "A2FR_res" + i + ".unity3d");
                    
                    // yield for download to complete;
                    yield return www;
                    
                    if (www.error == null)
                    {
                        File.WriteAllBytes(Application.persistentDataPath + "/" + "A2FR_res" + i + ".unity3d", www.bytes);
                        downloadedCount++;
                        assetBundle = www.assetBundle;
                    }
                    else
                    {
                        www = null;
                        // Third mirror, the last try for this index.
                        www = new WWW(webPath3 + "A2FR_res" + i + ".unity3d");
                        
                        // yield for download to complete;
                        yield return www;
                        
                        if (www.error == null)
                        {
                            File.WriteAllBytes(Application.persistentDataPath + "/" + "A2FR_res" + i + ".unity3d", www.bytes);
                            downloadedCount++;
                            assetBundle = www.assetBundle;
                        }
                        else
                        {
                            // All three mirrors failed; the index counts as not loaded and the
                            // loop goes on.
                            notLoadedCount++;
                        }
                    }
                }
            }
            
            www = null;
            // Counts every processed index, whether it succeeded or not, which drives the progress
            // percentage.
            resourcesProcdCount += 1;
            
            // Only downloaded bundles are loaded here; for a locally found one assetBundle is
            // still null.
            if (assetBundle != null)
            {
                // frees up memory taken by assetBundle file
                assetBundle.Unload(true);
            }
            
            assetBundle = null;
        }

        // Only a complete count updates the prefs, so that Start skips the screen next time.
        if (checked(downloadedCount + foundLocallyCount) == totalFilesToDownload)
        {
            PlayerPrefs.SetInt("ForceAssetsReDownload", 0);
            PlayerPrefs.SetInt("ExtAssetsDownloaded", 1);
            downloadReady = true;
            isDownloading = false;
            forceAssetDownload = false;
        }
        else
        {
            displayErrorMessage = true;
            isDownloading = false;
            // Lists the downloaded, local, not loaded and expected counts; for example, 100
            // downloaded, 10 local and 5 failed give ERR-100-10-5-113.
            errLogStr = "ERR-" + downloadedCount + "-" + foundLocallyCount + "-" + notLoadedCount + "-" + totalFilesToDownload;
        }
    }
    
    public virtual void Main() {}
}
