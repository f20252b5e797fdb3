/// <summary>
/// Holds settings and current game choices on an object that survives scene loads. Start copies
/// four on/off preferences from PlayerPrefs into static flags that other code reads.
/// </summary>
[System.Serializable]
public class PersDataHolder : UnityEngine.MonoBehaviour
{
  [System.NonSerialized]
  public static bool musicEnabled = true;
  
  [System.NonSerialized]
  public static bool SFXEnabled = true;
  
  [System.NonSerialized]
  public static string plrGCName;
  [System.NonSerialized]
  public static bool plrGCLoggedName;
  
  [System.NonSerialized]
  public static bool FBenabled;
  
  [System.NonSerialized]
  public static bool OFenabled;
  
  [System.NonSerialized]
  public static bool isCareerTask;
  
  [System.NonSerialized]
  public static int levelLoadings;
  public string selectedWeaponName;
  public gameModes curGameMode = gameModes.countDownBasic;
  public gameLevels curLevel = gameLevels.levelTajikistan;
  [System.NonSerialized]
  public static int isLoadingLvlNum;
 
  public virtual void  Awake (  )  {
    // Keeps this GameObject across scene loads, so its instance fields persist between levels.
    UnityEngine.Object.DontDestroyOnLoad(this.transform.gameObject);
  }

  public virtual void  Update (  )  {
  }

  /// <summary>
  /// Only a stored 1 counts as on. Music and SFX default to on when no key exists, and FB and OF
  /// default to off.
  /// </summary>
  public virtual void  Start (  )  {
    if (UnityEngine.PlayerPrefs.GetInt("musicEnabled", 1) == 1)
      musicEnabled = true;
    else
      musicEnabled = false;
    if (UnityEngine.PlayerPrefs.GetInt("SFXEnabled", 1) == 1)
      SFXEnabled = true;
    else
      SFXEnabled = false;
    if (UnityEngine.PlayerPrefs.GetInt("FBEnabled", 0) == 1)
      FBenabled = true;
    else
      FBenabled = false;
    if (UnityEngine.PlayerPrefs.GetInt("OFEnabled", 0) == 1)
      OFenabled = true;
    else
      OFenabled = false;
    }
 
}
