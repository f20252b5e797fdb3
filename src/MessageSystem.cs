/// <summary>
/// Shows one timed on-screen text message at a time, held in static state so any code can call the
/// Show and Hide methods without a reference. The Show methods fill the shared static fields and
/// set a state. OnGUI then moves that state through fade in, displayed countdown, fade out and off
/// on each repainted frame, drawing a background strip, a shadowed label and an optional icon.
/// Start must run before any Show call, because the Show methods measure text with the style that
/// Start copies into messageStyleStatic.
/// </summary>
[System.Serializable]
public class MessageSystem : UnityEngine.MonoBehaviour
{
  public UnityEngine.GUIStyle messageStyle;
  [System.NonSerialized]
  public static UnityEngine.GUIStyle messageStyleStatic;
  public UnityEngine.GUIStyle messageShadowStyle;
  public UnityEngine.Texture2D messageBcg;
  public UnityEngine.Texture2D messageBcgLight;
  [System.NonSerialized]
  public static float messageCountDownTime = 0.0f;
  private float  fadeInTime = 0.5f;
  private float  fadeOutTime = 2.0f;
  /// <summary>
  /// Fade-out durations in seconds: at 2.0 alpha falls from 1 to 0 over two seconds, and at 0.3
  /// over under a third of a second.
  /// </summary>
  private float  fadeOutFastTime = 0.3f;
  
  [System.NonSerialized]
  public static float curMessageAlpha = 0.0f;
  
  [System.NonSerialized]
  public static float defaultMessShowTime = 4;
  
  [System.NonSerialized]
  public static bool showingMessage = false;
  [System.NonSerialized]
  public static UnityEngine.Rect messageIconRect;
  
  [System.NonSerialized]
  public static float posOverrideY = -1;
  
  [System.NonSerialized]
  public static messageStates messageState = messageStates.MESSAGE_OFF;
  [System.NonSerialized]
  public static bool showAtBottom;
  
  [System.NonSerialized]
  static UnityEngine.Vector2 curMessageTextSize;
  
  [System.NonSerialized]
  static UnityEngine.Texture2D messageIcon;
  [System.NonSerialized]
  public static bool useLightBcg;
  [System.NonSerialized]
  public static string curMessageString;
  
  /// <summary>
  /// Call this after ShowMessage, because ShowMessage resets showAtBottom to false.
  /// </summary>
  public static void  ShowMessAtBottom (  )  {
    showAtBottom = true;
  }

  public static void  OverrideDefPosY (  float value  )  {
    posOverrideY = value;
  }

  /// <summary>
  /// The icon is set after ShowMessage because ShowMessage clears messageIcon; swapping the two
  /// lines would drop the icon.
  /// </summary>
  public static void  ShowCareerMessage ( string message ,   float time ,   UnityEngine.Texture2D icon  )  {
    useLightBcg = false;
    ShowMessage(message, time);
    messageIcon = icon;
  }

  /// <summary>
  /// Skips the fade-in: the message appears at full alpha and its countdown starts at once. Unlike
  /// ShowMessage, it leaves showAtBottom as it was.
  /// </summary>
  public static void  ShowMessageInst ( string message ,   float time  )  {
    useLightBcg = false;
    messageIcon = null;
    curMessageString = message;
    messageState = messageStates.MESSAGE_DISPLAYED;
    curMessageAlpha = 1.0f;
    messageCountDownTime = time;
    curMessageTextSize = messageStyleStatic.CalcSize(new UnityEngine.GUIContent(message));
    showingMessage = true;
  }

  public static void  ShowMessage ( string message  )  {
    ShowMessage(message, defaultMessShowTime);
  }
 
  public virtual void GetCurMessageSize (  )  {
  }

  /// <summary>
  /// Replaces any current message and restarts the state machine from fade-in. The text is measured
  /// here so that OnGUI can size the background, which needs messageStyleStatic from Start.
  /// </summary>
  public static void  ShowMessage ( string message ,   float time  )  {
    messageIcon = null;
    curMessageString = message;
    messageState = messageStates.MESSAGE_FADING_IN;
    curMessageAlpha = 0;
    messageCountDownTime = time;
    showAtBottom = false;
    curMessageTextSize = messageStyleStatic.CalcSize(new UnityEngine.GUIContent(message));
    showingMessage = true;

  }

  public virtual void  Start (  )  {
    posOverrideY = -1;
    messageStyleStatic = messageStyle;

    // FontRefs must be on the same GameObject, or the font lines below fail.
    fontRefScript = GetComponent(typeof(FontRefs)) as FontRefs;

    messageStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
    messageShadowStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
    messageIconRect = MiscTools.GetAspAdjustedRect(new UnityEngine.Rect(384, 256, 256, 256));
  }

  public FontRefs fontRefScript;
 
  /// <summary>
  /// Turns the message off at once; OnGUI draws nothing in MESSAGE_OFF, so the alpha left over
  /// doesn't matter.
  /// </summary>
  public static void  HideCurrMessageInst (  )  {
    if (messageState != messageStates.MESSAGE_OFF)
			messageState = messageStates.MESSAGE_OFF;

		showingMessage = false;
		showAtBottom = false;

  }

  /// <summary>
  /// Starts the fast fade only; showingMessage stays true until OnGUI brings alpha to zero.
  /// </summary>
  public static void  HideCurrMessage (  )  {
    if (messageState != messageStates.MESSAGE_OFF)
			messageState = messageStates.MESSAGE_FADING_OUT_FAST;

		showAtBottom = false;
  }
  
  
  

  public virtual void  OnGUI (  )  {
    // Vertical anchor as a fraction of screen height, moved to 0.9 when timeScale is 0.
    float MSG_y_mod = 0.8f;
    float messY;
        float bcgY;
    if (UnityEngine.Time.timeScale == 0)
      MSG_y_mod = 0.9f;

    UnityEngine.GUI.depth = 1;

    UnityEngine.Color currColor;

    currColor = UnityEngine.GUI.color;
    currColor.a = curMessageAlpha;
    UnityEngine.GUI.color = currColor;
    
    // OnGUI runs for every GUI event; the state below advances on the Repaint one, once a frame.
    float frameTime = UnityEngine.Event.current.type == UnityEngine.EventType.Repaint ? UnityEngine.Time.deltaTime : 0;

    // Alpha rises by the frame time itself, so a fade-in takes about one second. Time.deltaTime
    // scales with timeScale, so while timeScale is 0 the fades and the countdown stand still.
    if (messageState == messageStates.MESSAGE_FADING_IN) {
      curMessageAlpha += frameTime;

      if(!(curMessageAlpha < 1))
	     	messageState = messageStates.MESSAGE_DISPLAYED;
    }

    if (messageState == messageStates.MESSAGE_FADING_OUT || messageState == messageStates.MESSAGE_FADING_OUT_FAST) {
      if (messageState == messageStates.MESSAGE_FADING_OUT)
        curMessageAlpha -= (frameTime / fadeOutTime);
      else
        curMessageAlpha -= (frameTime / fadeOutFastTime);

      // Testing !(alpha > 0) also ends the fade when alpha lands exactly on zero.
      if(!(curMessageAlpha > 0)) {
        messageState = messageStates.MESSAGE_OFF;
        showingMessage = false;
      }
    }

    // The checks run in sequence, so a fade-in that reaches 1 starts counting down in the same
    // frame.
    if (messageState == messageStates.MESSAGE_DISPLAYED) {
      messageCountDownTime -= frameTime;

      if(!(messageCountDownTime > 0))
        messageState = messageStates.MESSAGE_FADING_OUT;
    }

    // Precedence: showAtBottom wins over posOverrideY, which wins over the default.
    if (posOverrideY != -1)
      messY = posOverrideY;
    else
      messY = MSG_y_mod;

    if (showAtBottom)
      messY = 0.92f;

    // The background top sits one text height above the anchor line. For example, with height 720,
    // messY 0.8 and text height 30, bcgY is 576 - 30 = 546, and the strip is 75 pixels tall.
    bcgY = UnityEngine.Screen.height * messY - curMessageTextSize.y;

    if (curMessageString != string.Empty && messageState != messageStates.MESSAGE_OFF) {
      if (messageBcg != null) {
        float bcgAlpha;
        // The background alpha trails the text by 0.15 and is clamped at zero, so the strip
        // appears later during fade-in and disappears earlier during fade-out.
        bcgAlpha = curMessageAlpha - 0.15f;
        UnityEngine.Color newColorBcg;
        newColorBcg = UnityEngine.GUI.color;
        newColorBcg.a = bcgAlpha;
        UnityEngine.GUI.color = newColorBcg;
        if(!(UnityEngine.GUI.color.a >= 0)) {
          UnityEngine.Color zeroAlphaColor;
          zeroAlphaColor = UnityEngine.GUI.color;
          zeroAlphaColor.a = 0;
          UnityEngine.GUI.color = zeroAlphaColor;
        }
        if (useLightBcg)
          UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, bcgY, UnityEngine.Screen.width, curMessageTextSize.y * 2.5f), messageBcgLight, UnityEngine.ScaleMode.StretchToFill, true);
        else
          UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, bcgY, UnityEngine.Screen.width, curMessageTextSize.y * 2.5f), messageBcg, UnityEngine.ScaleMode.StretchToFill, true);

        UnityEngine.Color messageAlphaColor;
        messageAlphaColor = UnityEngine.GUI.color;
        messageAlphaColor.a = curMessageAlpha;
        UnityEngine.GUI.color = messageAlphaColor;
      }
            
      // draw label with fancy shadow
 			UnityEngine.GUI.color = UnityEngine.Color.black;
      // The text is drawn in three passes: black with messageStyle offset by one pixel, white with
      // the shadow style offset by two, then messageStyle unshifted on top. Later passes cover
      // earlier ones, and the labels span the middle half of the screen width.
      UnityEngine.Color blackWithAlpha;
      blackWithAlpha = UnityEngine.GUI.color;
      blackWithAlpha.a = curMessageAlpha;
      UnityEngine.GUI.color = blackWithAlpha;
      UnityEngine.GUI.Label(new UnityEngine.Rect ((UnityEngine.Screen.width / 4) + 1, bcgY + (curMessageTextSize.y / 2) + 1, UnityEngine.Screen.width / 2, 0), curMessageString, messageStyle);
      
      UnityEngine.GUI.color = UnityEngine.Color.white;
      UnityEngine.Color whiteWithAlpha;
      whiteWithAlpha = UnityEngine.GUI.color;
      whiteWithAlpha.a = curMessageAlpha;
      UnityEngine.GUI.color = whiteWithAlpha;
      UnityEngine.GUI.Label(new UnityEngine.Rect ((UnityEngine.Screen.width / 4) + 2, bcgY + (curMessageTextSize.y / 2) + 2, UnityEngine.Screen.width / 2, 0), curMessageString, messageShadowStyle);
      UnityEngine.GUI.Label(new UnityEngine.Rect (UnityEngine.Screen.width / 4, bcgY + (curMessageTextSize.y / 2), UnityEngine.Screen.width / 2, 0), curMessageString, messageStyle);
      // The icon uses the fixed rect computed in Start, not the message position.
      if (messageIcon != null)
        UnityEngine.GUI.DrawTexture(messageIconRect, messageIcon, UnityEngine.ScaleMode.StretchToFill, true);
      

    }
  
  }
 
}
