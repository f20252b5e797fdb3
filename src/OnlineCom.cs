/// <summary>
/// Handles analytics logging and the online leaderboard by broadcasting named messages to
/// components on this GameObject and its children, never calling those services directly.
/// OpenDashBoard and the Update poll together make a deferred open: when the facade isn't
/// initialized, it requests init once and opens the dashboard as soon as Update sees initialization
/// finish. PostLocalScores sends each map's stored personal best when CanPostScores allows it.
/// </summary>
[System.Serializable]
public class OnlineCom : UnityEngine.MonoBehaviour
{
  private string OFname = "Arma 2: Fire Range";
  private string OFkey = "YOUR_OPENFEINT_KEY";
  private string OFsecret = "YOUR_OPENFEINT_SECRET";
  private string OFid = "YOUR_OPENFEINT_APP_ID";
  
  private OpenFeintFacade openFeint;
  
  private bool OFplayerUsesOF;
  
  private bool OFLoginWhenInited;
  
  private bool DashBoardWhenLoggedIn;
  
  private bool PostScoresWhenLoggedIn;
  
  private bool initializing;

  
  private eCurrOnlineStorage currOnlineStorage = eCurrOnlineStorage.OpenFeint;
  /// <summary>
  /// The first event is logged three seconds after the init broadcast, in a separate coroutine.
  /// </summary>
  public virtual System.Collections.IEnumerator InitTrackTools (  )  {
    gameObject.BroadcastMessage("FlurryAndroid_Init");

    yield return new UnityEngine.WaitForSeconds(3);
    StartCoroutine(TrackBasicEvent("Game Started"));

    yield break;
  }

  /// <summary>
  /// Sends the same event name to two receivers, the second one second later. Run it through
  /// StartCoroutine, since calling an iterator method directly executes none of its body.
  /// </summary>
  public virtual System.Collections.IEnumerator TrackBasicEvent ( string eventName  )  {
    gameObject.BroadcastMessage("FlurryAndroid_LogBasicEvent", eventName);
    yield return new UnityEngine.WaitForSeconds(1);
    gameObject.BroadcastMessage("Localytics_LogBasicEvent", eventName);
    yield break;
  }

  /// <summary>
  /// Checked every frame; each flag is cleared before its action so the action runs once. The
  /// dashboard waits on isInitialized, and score posting waits on a logged-in user.
  /// </summary>
  public virtual void  Update (  )  {
    if (currOnlineStorage == eCurrOnlineStorage.OpenFeint) {
      if (DashBoardWhenLoggedIn && openFeint.isInitialized()) {
	DashBoardWhenLoggedIn = false;
	initializing = false;
	gameObject.BroadcastMessage("OF_OpenDashboard");
      }

      if (PostScoresWhenLoggedIn && openFeint.isUserLoggedIn()) {
	PostScoresWhenLoggedIn = false;
	PostLocalScores();
      }
    }

  }

  public virtual bool  IsOFActive (  )  {
    return openFeint.isUserLoggedIn();
  }

  public virtual void  Start (  )  {
    openFeint = new OpenFeintFacade();
  }

  /// <summary>
  /// The "OFEnabled" preference defaults to 0, so nothing happens until it is set nonzero. The
  /// initializing flag stops repeated calls during init from sending OF_Init again.
  /// </summary>
  public virtual void  OpenDashBoard (  )  {
    if (UnityEngine.PlayerPrefs.GetInt("OFEnabled", 0) == 0)
      return;

    if (currOnlineStorage == eCurrOnlineStorage.OpenFeint) {
      if (openFeint.isInitialized())
	gameObject.BroadcastMessage("OF_OpenDashboard");
      else if (!initializing) {
				initializing = true;
				DashBoardWhenLoggedIn = true;
				gameObject.BroadcastMessage("OF_Init");
      }
    }  
  }

  /// <summary>
  /// Posting needs both a reachable network and a nonzero "OFEnabled" preference.
  /// </summary>
  public virtual bool  CanPostScores (  )  {
    bool canPost;
    if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
      canPost = false;
    else if (UnityEngine.PlayerPrefs.GetInt("OFEnabled", 0) == 0)
      canPost = false;
    else
      canPost = true;

    return canPost;
  }

  public virtual void  PostLocalScores (  )  {
    if (!CanPostScores()) return;

    // Maps with no stored best (0 or absent) are skipped. The analytics message gets the score as
    // text, so 1250 becomes "1250".
    if (UnityEngine.PlayerPrefs.GetInt("PersBest_Map0", 0) > 0) {
    	gameObject.BroadcastMessage("OF_PostScore_Desert", UnityEngine.PlayerPrefs.GetInt("PersBest_Map0", 0));
    	gameObject.BroadcastMessage("FlurryAndroid_LogPersBestDesert", string.Empty + UnityEngine.PlayerPrefs.GetInt("PersBest_Map0", 0));
    }

    if (UnityEngine.PlayerPrefs.GetInt("PersBest_Map1", 0) > 0) {
    	gameObject.BroadcastMessage("OF_PostScore_Plains", UnityEngine.PlayerPrefs.GetInt("PersBest_Map1", 0));
    	gameObject.BroadcastMessage("FlurryAndroid_LogPersBestPlains", string.Empty + UnityEngine.PlayerPrefs.GetInt("PersBest_Map1", 0));
    }

    if (UnityEngine.PlayerPrefs.GetInt("PersBest_Map2", 0) > 0) {
    	gameObject.BroadcastMessage("OF_PostScore_Hangar", UnityEngine.PlayerPrefs.GetInt("PersBest_Map2", 0));
    	gameObject.BroadcastMessage("FlurryAndroid_LogPersBestHangar", string.Empty + UnityEngine.PlayerPrefs.GetInt("PersBest_Map2", 0));
    }

    if (UnityEngine.PlayerPrefs.GetInt("PersBest_Map3", 0) > 0) {
    	gameObject.BroadcastMessage("OF_PostScore_Ruins", UnityEngine.PlayerPrefs.GetInt("PersBest_Map3", 0));
    	gameObject.BroadcastMessage("FlurryAndroid_LogPersBestRuins", string.Empty + UnityEngine.PlayerPrefs.GetInt("PersBest_Map3", 0));
    }

    // Set after the broadcasts whether or not any map had a score.
    UnityEngine.PlayerPrefs.SetInt("CloudsScoresUpToDate", 1);
  }
 
}
