/*
 * Draws the results screen shown when a shooting round ends, once Start has cached ControlScript,
 * FontRefs and OnlineCom, picked fonts and built aspect-adjusted rectangles. The score shown is
 * scoreMulti times curScore, rounded, with an extra line when madeBestScore is set. When
 * isCareerSuccess is true, the screen adds an icon, an accomplished message and a single CONTINUE
 * CAREER button; otherwise it offers RESTART and LEAVE RANGE. Button slots come from a running
 * counter passed to GetShootEndGUIRect, and both leaving paths go through LoadMenu, which requests
 * level index 2.
 */
using UnityEngine;

public class GUIShootingDone : MonoBehaviour {

	private ControlScript scriptGameControls;

	private OnlineCom OnlineComScript;
	
	public bool isCareerSuccess;

	[HideInInspector]
	public Rect ShootEndButt1Rect;

	[HideInInspector]
	public Rect ShootEndButt2Rect;

	[HideInInspector]
	public Rect ShootEndButt3Rect;

	[HideInInspector]
	public Rect ShootEndButt4Rect;

	[HideInInspector]
	public Rect ShootEndScoreText;

	//for orders accomplished text
	[HideInInspector]
	public Rect OrdersAccomplTextRect;
	public GUIStyle OrdersAccomplTextStyle;

	[HideInInspector]
	public FontRefs fontRefScript;

	public GUIStyle EndScoreTextStyle;
	
	
	public Texture2D messageIcon;
	private Rect messageIconRect;

	private string tempString;

	public void Start () {
			scriptGameControls = gameObject.GetComponent<ControlScript>();
			fontRefScript = GetComponent<FontRefs>();
			
			OnlineComScript = GetComponent<OnlineCom>();
			
			ShootEndButt1Rect = MiscTools.GetAspAdjustedRect(new Rect(362,450,300,80));
			ShootEndButt2Rect = MiscTools.GetAspAdjustedRect(new Rect(362,600,300,80));
			ShootEndButt3Rect = MiscTools.GetAspAdjustedRect(new Rect(362,750,300,80));
			ShootEndButt4Rect = MiscTools.GetAspAdjustedRect(new Rect(362,900,300,80));
			
			ShootEndScoreText = MiscTools.GetAspAdjustedRect(new Rect(512,100,0,0));
			
			OrdersAccomplTextRect = MiscTools.GetAspAdjustedRect(new Rect(512,500,0,0));
			
			messageIconRect = MiscTools.GetAspAdjustedRect(new Rect(448,352,128,128));

			
			EndScoreTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontLarge1024);
			OrdersAccomplTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontMedium1024);
	}

	public void DrawShootEndGUI () {
	
		int butnCounter = 0;
		
		GUI.color = Color.white;

		// Black at 0.75 alpha is the shadow colour for the score text drawn one pixel down and
		// right; the white copy on top is fully opaque because Color.white has alpha 1.
		GUI.color=Color.black;
		
		Color tempGUIColor;
		tempGUIColor = GUI.color;
		tempGUIColor.a = 0.75f;
		GUI.color = tempGUIColor;
					
			if (scriptGameControls.madeBestScore)
				tempString = " Your score: "+ Mathf.Round(scriptGameControls.scoreMulti * ControlScript.curScore) + "\n New Personal Best Score!";
			else 
				tempString = "Your score: "+ Mathf.Round(scriptGameControls.scoreMulti * ControlScript.curScore) ;
			
			GUI.Label(new Rect(ShootEndScoreText.x + 1,ShootEndScoreText.y + 1,0,0),tempString, EndScoreTextStyle );
			GUI.color=Color.white;
			GUI.Label(new Rect(ShootEndScoreText.x,ShootEndScoreText.y,0,0),tempString, EndScoreTextStyle );


		if (isCareerSuccess)
		{
			//show message icon
			if (messageIcon != null)
				GUI.DrawTexture(messageIconRect, messageIcon,ScaleMode.StretchToFill,true);
			//show message
			GUI.color=Color.black;
			GUI.Label(new Rect(OrdersAccomplTextRect.x + 1,OrdersAccomplTextRect.y + 1,0,0),"Current orders ACCOMPLISHED!",OrdersAccomplTextStyle);
			GUI.color=Color.white;
			GUI.Label(OrdersAccomplTextRect,"Current orders ACCOMPLISHED!",OrdersAccomplTextStyle);
		
			// The counter is raised before the first button, so CONTINUE CAREER takes slot 1
			// (unadjusted y 600) instead of slot 0 (y 450), which would overlap the icon at y
			// 352–480 and the message at y 500.
			butnCounter ++;
			if (GUI.Button(GetShootEndGUIRect(butnCounter),"CONTINUE CAREER")) LoadMenu(true);
			
		}
		else
		{
			
			// With no career success, RESTART uses slot 0 and LEAVE RANGE uses slot 1, so slots 2
			// and 3 stay empty.
			if (GUI.Button(GetShootEndGUIRect(butnCounter),"RESTART"))
			{
				scriptGameControls.PlayClickSound();
			
				scriptGameControls.showChallengeEndScreen = false;
				
				ControlScript.gameButtonsDisabled = true;
				scriptGameControls.showLevelSettings = true;
				scriptGameControls.noShootCD = 1.0f;
				
			}
			
			butnCounter ++;	
			if (GUI.Button(GetShootEndGUIRect(butnCounter),"LEAVE RANGE")) LoadMenu(false);
		}
		
		
	}
	
		
	/// <summary>
	/// Shared by CONTINUE CAREER (true) and LEAVE RANGE (false); it plays the click itself, draws
	/// the fade tile once, sets full fade-in alpha, hides the end screen and sets willLoadLevelIdx
	/// to 2.
	/// </summary>
	public void LoadMenu (bool loadCareer)
	{
		if (loadCareer)
			PlayerPrefs.SetInt("WillOpenCareer",1);			
		MessageSystem.HideCurrMessageInst();
						
		scriptGameControls.PlayClickSound();
		
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),scriptGameControls.fadeTile,ScaleMode.StretchToFill,true);
		ControlScript.levelFadeInAlpha = 1.0f;
		
		scriptGameControls.showChallengeEndScreen = false;
		
		scriptGameControls.willLoadLevelIdx = 2;
	}
	
	/// <summary>
	/// Maps a slot index to a button rectangle: 0, 1 and 2 give the first three, and any other
	/// value, including negatives or values above 3, falls back to the fourth.
	/// </summary>
	public Rect GetShootEndGUIRect(int idx) {
		Rect tempRect;
		switch(idx)
		{
			case 0: tempRect = ShootEndButt1Rect;break;
			case 1: tempRect = ShootEndButt2Rect;break;
			case 2: tempRect = ShootEndButt3Rect;break;
			default: tempRect = ShootEndButt4Rect;break;
			
		}
		return tempRect;
	}
}
