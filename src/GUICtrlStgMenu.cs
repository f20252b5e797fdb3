/*
 * Draws the control-settings overlay with Unity's immediate-mode GUI, so DrawCtrlStgMenu only
 * works when called during an OnGUI pass. Start must run first: it caches ControlScript and
 * FontRefs from this object and ShooterCam from the main camera, assigns the caption font, and
 * converts fixed layout coordinates into screen rectangles through MiscTools.GetAspAdjustedRect.
 * Each pass shows the active scheme, a button that switches it, tilt and drag sensitivity sliders
 * that write straight to ShooterCam, a calibrate button, and BACK. BACK clears
 * ControlScript.showControlStgMenu and saves both sensitivities to PlayerPrefs.
 */
using UnityEngine;

public class GUICtrlStgMenu : MonoBehaviour {

	private ControlScript scriptGameControls;

	private ShooterCam CameraScript;

	private FontRefs fontRefScript;

	[HideInInspector]
	public Rect OptMenuButt1Rect;

	[HideInInspector]
	public Rect OptMenuButt2Rect;

	[HideInInspector]
	public Rect OptMenuButt3Rect;

	[HideInInspector]
	public Rect OptMenuButt4Rect;

	[HideInInspector]
	public Rect OptMenuButt5Rect;

	public GUIStyle CtrlStgTextStyle;

	public string tempString;

	public Rect tiltSensitAdjRect;

	public Rect dragSensitAdjRect;

	[System.NonSerialized] public static bool testCtrl;

	public void Start () {
		scriptGameControls = gameObject.GetComponent<ControlScript>();
		fontRefScript = GetComponent<FontRefs>();
		
		CameraScript = Camera.main.GetComponent<ShooterCam>();
		
		CtrlStgTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
		
		// The first button's rectangle also anchors the scheme caption, and the two slider
		// rectangles anchor their own captions, so moving any of them moves the text with it.
		OptMenuButt1Rect = MiscTools.GetAspAdjustedRect(new Rect(362,150,300,80));
		OptMenuButt2Rect = MiscTools.GetAspAdjustedRect(new Rect(362,250,300,80));
		OptMenuButt3Rect = MiscTools.GetAspAdjustedRect(new Rect(362,350,300,80));
		OptMenuButt4Rect = MiscTools.GetAspAdjustedRect(new Rect(362,500,300,80));
		OptMenuButt5Rect = MiscTools.GetAspAdjustedRect(new Rect(362,600,300,80));
		
		tiltSensitAdjRect = MiscTools.GetAspAdjustedRect(new Rect(256,320,512,50));
		dragSensitAdjRect = MiscTools.GetAspAdjustedRect(new Rect(256,440,512,50));
	}

	public void Update () {
	}

	public void DrawCtrlStgMenu () {
		GUI.color = Color.white;
		
		Color tempGUIColor;
		
		tempGUIColor = GUI.color;
		// The fade tile is drawn at 45% alpha to dim the scene behind the menu, and alpha goes
		// back to 1 before any text or button is drawn.
		tempGUIColor.a = 0.45f;
		GUI.color = tempGUIColor;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),scriptGameControls.fadeTile,ScaleMode.StretchToFill,true);
		
		tempGUIColor = GUI.color;
		tempGUIColor.a = 1;
		GUI.color = tempGUIColor;
		
		if (ControlScript.gCurrControlType == eCurrControlType.TiltControl)
			tempString = "Actual control scheme: TILT";
		else
			tempString = "Actual control scheme: DRAG";
			
		
		// Each caption is drawn twice, first in black shifted one pixel right and down and then in
		// yellow on top, which gives a drop shadow; its top sits 1.5 line heights above the first
		// button.
		GUI.color=Color.black;
		GUI.Label(new Rect(Screen.width/2 +1,OptMenuButt1Rect.y - CtrlStgTextStyle.lineHeight * 1.5f + 1,0,0),tempString,CtrlStgTextStyle);
		
		GUI.color=Color.yellow;
		GUI.Label(new Rect(Screen.width/2,OptMenuButt1Rect.y - CtrlStgTextStyle.lineHeight * 1.5f,0,0),tempString,CtrlStgTextStyle);
		GUI.color=Color.white;
		if (GUI.Button(OptMenuButt1Rect,"CHANGE SCHEME")) 
			{	
				// The scheme switch is requested from ControlScript.EvaluateTouchEvent, and
				// calibHintShown is cleared along with it.
				scriptGameControls.EvaluateTouchEvent("ChangeControlerType",false);
				
				scriptGameControls.calibHintShown = false;
				scriptGameControls.PlayClickSound();
			}
		
		
		GUI.color=Color.black;
		// GUI.enabled stays false across the tilt caption pair and slider, greying them out unless
		// tilt is the active scheme, and it is restored before the drag group, which uses the
		// opposite test.
		if (ControlScript.gCurrControlType != eCurrControlType.TiltControl) GUI.enabled = false;
		GUI.Label(new Rect(Screen.width/2 +1,tiltSensitAdjRect.y - CtrlStgTextStyle.lineHeight * 1.1f  + 1, 0,100),"Tilt control adjustment: " + CameraScript.tiltSensitAdj.ToString("f2"), CtrlStgTextStyle );
		GUI.color=Color.yellow;
		if (ControlScript.gCurrControlType != eCurrControlType.TiltControl) GUI.enabled = false;
		GUI.Label(new Rect(Screen.width/2  ,tiltSensitAdjRect.y - CtrlStgTextStyle.lineHeight * 1.1f, 0,100),"Tilt control adjustment: " + CameraScript.tiltSensitAdj.ToString("f2"), CtrlStgTextStyle );
		GUI.color=Color.white;
		// The slider clamps the value to 0.1–2.0 and writes it back to ShooterCam on every pass,
		// so the camera uses it at once; the drag slider below allows 0.1–5.0.
		CameraScript.tiltSensitAdj = GUI.HorizontalSlider(tiltSensitAdjRect,CameraScript.tiltSensitAdj,0.1f,2.0f);
		GUI.enabled = true;
		
		GUI.color=Color.black;
		if (ControlScript.gCurrControlType == eCurrControlType.TiltControl) GUI.enabled = false;
		GUI.Label(new Rect(Screen.width/2 +1,dragSensitAdjRect.y - CtrlStgTextStyle.lineHeight * 1.1f  + 1, 0,100),"Drag control adjustment: " + CameraScript.dragSensitAdj.ToString("f2"), CtrlStgTextStyle );
		GUI.color=Color.yellow;
		if (ControlScript.gCurrControlType == eCurrControlType.TiltControl) GUI.enabled = false;
		GUI.Label(new Rect(Screen.width/2  ,dragSensitAdjRect.y - CtrlStgTextStyle.lineHeight * 1.1f, 0,100),"Drag control adjustment: " + CameraScript.dragSensitAdj.ToString("f2"), CtrlStgTextStyle );
		GUI.color=Color.white;
		CameraScript.dragSensitAdj = GUI.HorizontalSlider(dragSensitAdjRect,CameraScript.dragSensitAdj,0.1f,5.0f);
		GUI.enabled = true;
		
		
		
		// Calibration is offered only under the tilt scheme.
		if (ControlScript.gCurrControlType == eCurrControlType.TiltControl)
			GUI.enabled = true;
		else
			GUI.enabled = false;
		
		if (GUI.Button(OptMenuButt4Rect,"CALIBRATE")) 
			{
				scriptGameControls.Calibrate();
				scriptGameControls.PlayClickSound();
			}
		GUI.enabled = true;
		
		if (GUI.Button(OptMenuButt5Rect,"BACK"))
		{
			scriptGameControls.showControlStgMenu = false;		
			MessageSystem.HideCurrMessageInst();
			
			// Slider changes reach PlayerPrefs only here, when BACK is pressed.
			PlayerPrefs.SetFloat("AdjSensTilt",CameraScript.tiltSensitAdj);
			PlayerPrefs.SetFloat("AdjSensDrag",CameraScript.dragSensitAdj);
			scriptGameControls.PlayClickSound();
		}

	}
}
