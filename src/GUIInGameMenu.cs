/*
 * Draws the pause menu as a dimmed full-screen overlay with five stacked buttons, after Start has
 * cached ControlScript and built aspect-adjusted rectangles. Every action works by setting fields
 * on ControlScript rather than drawing other screens: SETTINGS and CONTROLS raise the submenu
 * flags, RESTART unpauses and reopens level settings, LEAVE RANGE requests a fade and a switch to
 * level index 0, and RETURN TO GAME closes the options screen.
 */
using UnityEngine;

public class GUIInGameMenu : MonoBehaviour {

	private ControlScript scriptGameControls;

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

	[HideInInspector]
	public Rect OptMenuBcgRect;

	public void Start () {
		scriptGameControls = gameObject.GetComponent<ControlScript>();

		OptMenuButt1Rect = MiscTools.GetAspAdjustedRect(new Rect(362,150,300,80));
		OptMenuButt2Rect = MiscTools.GetAspAdjustedRect(new Rect(362,250,300,80));
		OptMenuButt3Rect = MiscTools.GetAspAdjustedRect(new Rect(362,350,300,80));
		OptMenuButt4Rect = MiscTools.GetAspAdjustedRect(new Rect(362,450,300,80));
		OptMenuButt5Rect = MiscTools.GetAspAdjustedRect(new Rect(362,550,300,80));
		
		OptMenuBcgRect = MiscTools.GetAspAdjustedRect(new Rect(100,100,300,600));
	}

	 
	public void DrawInGameMenu () {
		GUI.color = Color.white;

		string txtString = null;
		
		Color tempGUIColor;
		tempGUIColor = GUI.color;
		tempGUIColor.a = 0.45f;
		GUI.color = tempGUIColor;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),scriptGameControls.fadeTile,ScaleMode.StretchToFill,true);
		
		tempGUIColor = GUI.color;
		tempGUIColor.a = 1;
		GUI.color = tempGUIColor;

		
		txtString = "SETTINGS";
		if (GUI.Button(OptMenuButt1Rect,txtString)) 
		{
			// These flags only choose which submenu is shown; GUIStgMenu and GUICtrlStgMenu clear
			// them again from their BACK buttons.
			scriptGameControls.showStgMenu = true;
			scriptGameControls.PlayClickSound();
		}
		txtString = "CONTROLS";
		if (GUI.Button(OptMenuButt2Rect,txtString)) 
		{
			scriptGameControls.showControlStgMenu = true;
			scriptGameControls.PlayClickSound();
		}
		
		tempGUIColor = GUI.color;
		tempGUIColor.a = 1;
		GUI.color = tempGUIColor;
		// Restarting reloads no level here: the game is unpaused, the end screen is hidden, game
		// buttons are disabled, noShootCD is set to 1.0 and the level-settings screen is raised.
		if (GUI.Button(OptMenuButt3Rect,"RESTART"))
		{
			scriptGameControls.UnpauseGame();
			scriptGameControls.PlayClickSound();
		
			scriptGameControls.showChallengeEndScreen = false;
			
			ControlScript.gameButtonsDisabled = true;
			scriptGameControls.noShootCD = 1.0f;
			scriptGameControls.showLevelSettings = true;
		}
		if (GUI.Button(OptMenuButt4Rect,"LEAVE RANGE"))
		{
			scriptGameControls.UnpauseGame();	

			scriptGameControls.PlayClickSound();
			// The fade tile is drawn once during the click, and levelFadeInAlpha is set to 1, so
			// the screen starts fully faded.
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),scriptGameControls.fadeTile,ScaleMode.StretchToFill,true);
			ControlScript.levelFadeInAlpha = 1.0f;
			
			scriptGameControls.showChallengeEndScreen = false;
			
			scriptGameControls.FadeOutMusic();
			// The scene change is only requested here, through willLoadLevelIdx.
			scriptGameControls.willLoadLevelIdx = 0;
		}
		
		
		GUI.enabled = true;
		if (GUI.Button(OptMenuButt5Rect,"RETURN TO GAME"))
		{
			scriptGameControls.PlayClickSound();
			scriptGameControls.showOptionsScreen = false;
			scriptGameControls.noShootCD = 1.0f;
			scriptGameControls.UnpauseGame();
			
			// For any scheme other than joystick, WeaponScript.waitForTriggerRelease is set,
			// alongside the 1.0 noShootCD given when the menu closes.
			if (ControlScript.gCurrControlType != eCurrControlType.JoystickControl) WeaponScript.waitForTriggerRelease = true;
		}

	}
}
