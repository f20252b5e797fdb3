/*
 * Draws the sound and graphics settings overlay over a dimmed fade tile, after Start has cached
 * ControlScript and built aspect-adjusted button rectangles. SFX and music are two-state flags
 * held as static fields on PersDataHolder and saved to PlayerPrefs as 1 or 0 when toggled. Weapon
 * shading and instructor visibility are three-state integers on ControlScript, where -1 is
 * automatic, 1 is on and other values are off, and each change is saved and followed by
 * ControlScript.ApplySettings. Buttons in an off state are drawn at half alpha, and BACK clears
 * showStgMenu.
 */
using UnityEngine;

public class GUIStgMenu : MonoBehaviour {

	private ControlScript scriptGameControls;
	
	[HideInInspector]
	public PersDataHolder persDataHolderScript;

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

	public string txtString;

	public void Start () {
			scriptGameControls = gameObject.GetComponent<ControlScript>();
			
			OptMenuButt1Rect = MiscTools.GetAspAdjustedRect(new Rect(352,150,320,80));
			OptMenuButt2Rect = MiscTools.GetAspAdjustedRect(new Rect(352,250,320,80));
			OptMenuButt3Rect = MiscTools.GetAspAdjustedRect(new Rect(352,350,320,80));
			OptMenuButt4Rect = MiscTools.GetAspAdjustedRect(new Rect(352,450,320,80));
			OptMenuButt5Rect = MiscTools.GetAspAdjustedRect(new Rect(352,550,320,80));
			
			OptMenuBcgRect = MiscTools.GetAspAdjustedRect(new Rect(100,100,300,600));
			
			GameObject persDataHolder;
			
				// The holder is looked up by object name, and persDataHolderScript stays null if
				// no such object exists; the drawing code reads only PersDataHolder's static
				// flags.
				persDataHolder = GameObject.Find("Pers Data Holder");
				if(persDataHolder != null)  persDataHolderScript = persDataHolder.GetComponent<PersDataHolder>();
	}

	 
	
	public void DrawStgMenu () {
		
			GUI.color = Color.white;

			Color tempGUIColor;
			tempGUIColor = GUI.color;
			tempGUIColor.a = 0.45f;
			GUI.color = tempGUIColor;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),scriptGameControls.fadeTile,ScaleMode.StretchToFill,true);
			
			tempGUIColor = GUI.color;
			tempGUIColor.a = 1;
			GUI.color = tempGUIColor;

			
			// Every branch sets alpha explicitly, so the half alpha used for an off button does
			// not carry over to the next button.
			if (PersDataHolder.SFXEnabled) 
			{
				txtString = "SFX: ON";
				tempGUIColor = GUI.color;
				tempGUIColor.a = 1.0f;
				GUI.color = tempGUIColor;
			}
			else
			{
				txtString = "SFX: OFF";
				tempGUIColor = GUI.color;
				tempGUIColor.a = 0.5f;
				GUI.color = tempGUIColor;
			}
			if (GUI.Button(OptMenuButt1Rect,txtString)) 
			{
				// The new state is saved as 1 or 0 right after the toggle, so the stored
				// preference matches the in-memory flag.
				PersDataHolder.SFXEnabled = !PersDataHolder.SFXEnabled ;
				if (PersDataHolder.SFXEnabled)
					PlayerPrefs.SetInt("SFXEnabled",1);
				else PlayerPrefs.SetInt("SFXEnabled",0);
		
				scriptGameControls.PlayClickSound();
				
				
			}
			
			if (PersDataHolder.musicEnabled) 
			{
				txtString = "MUSIC: ON";
				tempGUIColor = GUI.color;
				tempGUIColor.a = 1.0f;
				GUI.color = tempGUIColor;
			}
			else
			{
				txtString = "MUSIC: OFF";
				tempGUIColor = GUI.color;
				tempGUIColor.a = 0.5f;
				GUI.color = tempGUIColor;
			}
			
			if (GUI.Button(OptMenuButt2Rect,txtString))
			{
				PersDataHolder.musicEnabled = !PersDataHolder.musicEnabled ;
				if (PersDataHolder.musicEnabled)
						PlayerPrefs.SetInt("musicEnabled",1);
				else
						PlayerPrefs.SetInt("musicEnabled",0);
		
				// Music playback is switched at once with the new state, while the SFX toggle
				// above only changes the flag and the stored value.
				scriptGameControls.ToggleMenuMusic(PersDataHolder.musicEnabled);
			
				scriptGameControls.PlayClickSound();
				
			}
			
			
			// Only -1 shows AUTOMATIC and only 1 shows ENHANCED; every other stored value is
			// labelled BASIC and dimmed.
			if ( scriptGameControls.weapIsHighQualityStg  == -1 )
			{ 
				txtString = "WEAPON SHADING: AUTOMATIC";
				tempGUIColor = GUI.color;
				tempGUIColor.a = 1.0f;
				GUI.color = tempGUIColor;
			}
			else
				if ( scriptGameControls.weapIsHighQualityStg  == 1 )
				{
					txtString = "WEAPON SHADING: ENHANCED";
					tempGUIColor = GUI.color;
					tempGUIColor.a = 1.0f;
					GUI.color = tempGUIColor;
				}
				else
				{
					txtString = "WEAPON SHADING: BASIC";
					tempGUIColor = GUI.color;
					tempGUIColor.a = 0.5f;
					GUI.color = tempGUIColor;
				}
			
			if (GUI.Button(OptMenuButt3Rect,txtString))
			{
			
				// Clicks step -1 to 0, then 0 to 1, and any other value back to 0, so AUTOMATIC
				// cannot be reached again from this button once left.
				if ( scriptGameControls.weapIsHighQualityStg  == -1 )
				{ 
					scriptGameControls.weapIsHighQualityStg  = 0; 
					scriptGameControls.weapIsHighQuality = scriptGameControls.CanRunHighQ();
				}
				else 
					if ( scriptGameControls.weapIsHighQualityStg  == 0 )
					{ 
						scriptGameControls.weapIsHighQualityStg  = 1;
						scriptGameControls.weapIsHighQuality = true;
					}
					else
					{ 
						scriptGameControls.weapIsHighQualityStg  = 0; 
						scriptGameControls.weapIsHighQuality = false;
					}
				
				// The three-state value is saved before ApplySettings runs, so the stored
				// preference already holds the new state when the settings are applied.
				PlayerPrefs.SetInt("WeaponIsHQ",scriptGameControls.weapIsHighQualityStg);		
				scriptGameControls.PlayClickSound();
				scriptGameControls.ApplySettings();
			}
			
			// Same three-state scheme as weapon shading: -1 AUTO, 1 YES, anything else NO at half
			// alpha.
			if ( scriptGameControls.soldierShownStg  == -1 )
			{ 
				txtString = "INSTRUCTOR SHOWN: AUTO";
				tempGUIColor = GUI.color;
				tempGUIColor.a = 1.0f;
				GUI.color = tempGUIColor;
			}
			else
				if ( scriptGameControls.soldierShownStg  == 1 )
				{
					txtString = "INSTRUCTOR SHOWN: YES";
					tempGUIColor = GUI.color;
					tempGUIColor.a = 1.0f;
					GUI.color = tempGUIColor;
				}
				else
				{
					txtString = "INSTRUCTOR SHOWN: NO";
					tempGUIColor = GUI.color;
					tempGUIColor.a = 0.5f;
					GUI.color = tempGUIColor;
				}
			
			if (GUI.Button(OptMenuButt4Rect,txtString))
			{
			
				// Clicks follow the same -1 to 0, 0 to 1, other to 0 cycle as the shading button,
				// then save to ShowInstructor and apply.
				if ( scriptGameControls.soldierShownStg  == -1 )
				{ 
					scriptGameControls.soldierShownStg  = 0; 
					scriptGameControls.soldierShown = scriptGameControls.CanRunHighQ();
				}
				else 
					if ( scriptGameControls.soldierShownStg  == 0 )
					{ 
						scriptGameControls.soldierShownStg  = 1;
						scriptGameControls.soldierShown = true;
					}
					else
					{ 
						scriptGameControls.soldierShownStg  = 0; 
						scriptGameControls.soldierShown = false;
					}
				
				PlayerPrefs.SetInt("ShowInstructor",scriptGameControls.soldierShownStg);		
				scriptGameControls.PlayClickSound();
				scriptGameControls.ApplySettings();
			}
			
			
			// Alpha is reset to 1 so BACK is never drawn dimmed after an off-state button.
			tempGUIColor = GUI.color;
			tempGUIColor.a = 1;
			GUI.color = tempGUIColor;
			txtString = "BACK";
			if (GUI.Button(OptMenuButt5Rect,txtString))
			{
			
				scriptGameControls.showStgMenu = false;	
				
				scriptGameControls.PlayClickSound();
			}
	}
}
