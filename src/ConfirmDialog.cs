/*
 * Shows a modal yes/no confirmation over the menus for one of four window types and carries out
 * the confirmed action. Callers set the static isActive flag and the type through
 * ShowConfirmDialog. Each frame, OnGUI picks the message from the type, draws a dimmed backdrop
 * with the text and two buttons, and routes a click to DialogConfirmed or DialogDenied. Every path
 * ends in CloseDialog except quitting, which exits the application instead. Layout rects, fonts
 * and sibling components are set up in DelayedInits, shortly after Start.
 */
using UnityEngine;

[System.Serializable]
public class ConfirmDialog : MonoBehaviour
{
	public Texture2D blackTile;
	public GUISkin myGUISkin;
	public GUIStyle warnTextStyle;
	public Rect windowBcgRect;
	public Rect yesButtRect;
	public Rect noButtRect;
	public Rect windowTextRect;
	public MenuBarGUI MenuBarGUIScript;
	public FontRefs fontRefScript;

	/// <summary>
	/// Static so other menus can check whether a confirmation is on screen; IntroMenu ignores its
	/// buttons while this is true.
	/// </summary>
	[System.NonSerialized]
	public static bool isActive = false;

	string windowText;
	ResourceManager resourceManagerScript;
	CareerScreen careerScreenScript;

	string quitText;
	string resetCareerText;
	string reDownloadText;
	string noAcknowText;

	public ConfirmDialog()
	{
		quitText = "Are you sure you want to exit the game?";
		resetCareerText = "Are you sure you want to reset these stats?\nThis will not affect your career progress and current rank.";
		reDownloadText = "Are you sure you want to remove game assets and download them again?\nYour career data will remain unchanged.";
		noAcknowText = "If you don't acknowledge your new orders by tapping them, you won't be able to achieve them.\nAre you sure you want to leave this screen?";
	}

	/// <summary>
	/// Selects both the message and the YES action; any value other than the four handled ones
	/// makes OnGUI draw nothing.
	/// </summary>
	[System.NonSerialized]
	public static eWindowType windowType = eWindowType.WIN_UNDEF;

	public static void ShowConfirmDialog(eWindowType type)
	{
		isActive = true;
		windowType = type;
	}

	public void Update()
	{
	}

	public void Start()
	{
		MenuBarGUIScript = GetComponent(typeof(MenuBarGUI)) as MenuBarGUI;

		// Defaults to the quit prompt until ShowConfirmDialog picks another type.
		windowType = eWindowType.WIN_QUIT;

		Invoke("DelayedInits", 0.1f);
	}

	/// <summary>
	/// Runs 0.1 s after Start. Rects are given in the menu's reference layout and passed through
	/// MenuBarGUI.GetAspAdjustedRect. The component ends disabled, so OnGUI stays idle until it is
	/// enabled again.
	/// </summary>
	public void DelayedInits()
	{
		windowBcgRect = MenuBarGUI.GetAspAdjustedRect(new Rect(200, 200, 624, 368));
		yesButtRect = MenuBarGUI.GetAspAdjustedRect(new Rect(250, 450, 150, 70));
		noButtRect = MenuBarGUI.GetAspAdjustedRect(new Rect(620, 450, 150, 70));
		windowTextRect = MenuBarGUI.GetAspAdjustedRect(new Rect(250, 250, 524, 368));

		fontRefScript = GetComponent(typeof(FontRefs)) as FontRefs;
		myGUISkin.label.font = fontRefScript.GetProperFont(fontRefScript.fontMedium1024);
		myGUISkin.button.font = fontRefScript.GetProperFont(fontRefScript.fontMedium1024);

		resourceManagerScript = GetComponent(typeof(ResourceManager)) as ResourceManager;
		careerScreenScript = GetComponent(typeof(CareerScreen)) as CareerScreen;

		warnTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontMedium1024);

		enabled = false;
	}

	public void OnGUI()
	{
		if (!isActive)
			return;

		if (windowType == eWindowType.WIN_QUIT)
			windowText = quitText;
		else if (windowType == eWindowType.WIN_RESET_CAREER)
			windowText = resetCareerText;
		else if (windowType == eWindowType.WIN_FORCE_DOWNLOAD)
			windowText = reDownloadText;
		else if (windowType == eWindowType.WIN_CAREER_NO_ACKNOW)
			windowText = noAcknowText;
		else
			return;

		GUI.skin = myGUISkin;
		// Depth 0 draws this above IntroMenu, which uses 100, because lower depth is drawn on top.
		GUI.depth = 0;

		Color guiColor = GUI.color;
		// The black tile covers the whole screen at 85% opacity to dim the menu behind; alpha is
		// reset to 1 before the window itself is drawn.
		guiColor.a = 0.85f;
		GUI.color = guiColor;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackTile, ScaleMode.StretchToFill, true);

		guiColor = GUI.color;
		guiColor.a = 1;
		GUI.color = guiColor;

		GUI.Label(windowBcgRect, string.Empty);
		GUI.Label(windowTextRect, windowText, warnTextStyle);

		// The NO button is only checked when YES was not clicked in this pass.
		if (GUI.Button(yesButtRect, "YES"))
		{
			DialogConfirmed();
		}
		else if (GUI.Button(noButtRect, "NO"))
		{
			DialogDenied();
		}
	}

	public void DialogConfirmed()
	{
		if (windowType == eWindowType.WIN_QUIT)
		{
			print("Quitting");
			// Quitting skips CloseDialog, so the flags stay set.
			Application.Quit();
		}
		else if (windowType == eWindowType.WIN_RESET_CAREER)
		{
			careerScreenScript.ResetStatValues();
			CloseDialog();
		}
		else if (windowType == eWindowType.WIN_FORCE_DOWNLOAD)
		{
			resourceManagerScript.StoreResourceItemsArray(true);
			resourceManagerScript.ResetResources();
			CloseDialog();
		}
		else if (windowType == eWindowType.WIN_CAREER_NO_ACKNOW)
		{
			// Besides closing, this leaves the career screen and clears the shared overlay flag.
			CloseDialog();
			careerScreenScript.isActive = false;
			MenuBarGUI.overlayActive = false;
		}
	}

	public void ResolveBackPress()
	{
		// A back press dismisses only the quit and reset prompts; the other types stay open.
		if (windowType == eWindowType.WIN_QUIT || windowType == eWindowType.WIN_RESET_CAREER)
			DialogDenied();
	}

	public void DialogDenied()
	{
		if (windowType == eWindowType.WIN_QUIT || windowType == eWindowType.WIN_RESET_CAREER ||
			windowType == eWindowType.WIN_FORCE_DOWNLOAD || windowType == eWindowType.WIN_CAREER_NO_ACKNOW)
			CloseDialog();
	}

	public void CloseDialog()
	{
		isActive = false;
		enabled = false;
	}

	public void Main()
	{
	}
}
