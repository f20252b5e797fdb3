/*
 * Drives a sliding weapon information panel drawn with Unity's immediate-mode GUI. Start resolves
 * the sibling components, sets base fonts and scales every layout rect, then disables the
 * component. MoveGUIIn reads the weapon at Menu.selectedWeaponIdx in the sorted list, loads its
 * renders, picks fonts and sets movingState to 1. OnGUI then lerps curXOffset from off screen to
 * zero, draws every element shifted by it, and handles clicks on the image, the bottom action
 * button and the cycling info bars. MoveGUIOut sets movingState to 2, and OnGUI slides the panel
 * away, releases its textures and disables itself.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class WeaponInfo : MonoBehaviour {
	
	
	/// <summary>
	/// Inspector-assigned textures; each is drawn stretched into the layout rect of the matching
	/// name.
	/// </summary>
	public 	Texture2D	bcgImage;
	public 	Texture2D	weaponImage;
	public 	Texture2D	simpleDivider;
	public 	Texture2D	bottomLeft;
	public 	Texture2D	bottomRight;
	public 	Texture2D	textBcg;
	public 	Texture2D	infoDivider;
	public 	Texture2D	infoDividerArrow;
	
	/// <summary>
	/// Layout rects in a 1024-based design space, converted by MenuBarGUI.GetAspAdjustedRect in
	/// Start; OnGUI adds curXOffset to each x so the whole panel slides as one.
	/// </summary>
	private Rect	bcgRect;
	private Rect	weapImageRect;
	private Rect	simpleDividerRect;
	private Rect	bottomLeftRect;
	private Rect	bottomRightRect;
	private Rect	textBcgtRect;
	private Rect	weaponDescRect;
	private Rect	infoBarsTopRect;
	private Rect	infoBarsBottRect;
	private Rect	weapomImgButttRect;
	private Rect	PreviewHintRec;
	
	/// <summary>
	/// Overwritten in Start, so any Inspector value is replaced at startup.
	/// </summary>
	public Rect		zoomIconRect;
	
	/// <summary>
	/// weaponAttachTextInfoOffs is converted with GetAspAdjustedSize rather than GetAspAdjustedPos
	/// because it is an offset from an info bar's corner, not a screen position.
	/// </summary>
	private Vector2	weaponNameTextOffs;
	private Vector2	weaponAttachTextOffs;
	private Vector2	weaponAttachTextInfoOffs;
	private Vector2	weaponAttachTextSize;

	public GUIStyle weapDescTextStyle;
	public GUIStyle weapDescAttachTextStyle;
	public GUIStyle weapGetButtonStyle;
	public GUIStyle weapGoShootButtonStyle;
	public GUIStyle weapBuyButtonStyle;
	public GUIStyle weapInfoBarButtonStyle;
	public GUIStyle weapImageButtonStyle;
	public GUIStyle weapNameTextStyle;
	public GUIStyle weapNameSmallTextStyle;
	public GUIStyle weapAttachTextStyle;
	public GUIStyle weapAttachLineTextStyle;
	public GUIStyle previewHintTextStyle;
	
	/// <summary>
	/// infoBarsCount is the attachment count plus one, because bar 0 is the weapon itself;
	/// activeInfoBar indexes both the bars and attachImgs, so it must stay below 5.
	/// </summary>
	private int		infoBarsCount;
	private int		activeInfoBar;
 
	/// <summary>
	/// movingState is 0 when idle, 1 while sliding in and 2 while sliding out; curMoveTrackPerc
	/// grows by guiMoveSpeed per second, so a slide lasts about 1 / 2.5 = 0.4 s;
	/// maxOffscreenXOffset is the off-screen end, plus or minus Screen.width.
	/// </summary>
	private int		maxOffscreenXOffset;
	private int		curXOffset;
	private int		movingState;
	private float	guiMoveSpeed;
	private float	curMoveTrackPerc;
	
	/// <summary>
	/// OnGUI draws nothing while this is false.
	/// </summary>
	public	bool	isActive;
	
	/// <summary>
	/// attachImgs slot 0 holds the weapon render and slots 1 to 4 the attachment renders filled by
	/// GetAttachCount.
	/// </summary>
	private string[]		attachNames;
	private string[]		attachDesc;
	private Texture2D[]		attachImgs;
	
	public Texture2D zoomIcon;
	
	/// <summary>
	/// Start fills these with GetComponent on the same GameObject; persDataHolderScript is instead
	/// found by object name in MoveGUIIn when it is still null.
	/// </summary>
	[HideInInspector]
	public	PersDataHolder 	persDataHolderScript;
	[HideInInspector]
	public 	Menu			WeaponListScript;
	[HideInInspector]
	public 	WeaponMap		weaponMapScript;
	[HideInInspector]
	public 	FontRefs		fontRefScript;
	[HideInInspector]
	public 	WeaponDetail	WeaponDetailScript;
	[HideInInspector]
	public 	Achievements	AchievementScript;
	private OnlineCom		OnlineComScript;
	
	/// <summary>
	/// While true, pressing the purchase button only shows a wait message and sends no new request.
	/// </summary>
	public	bool			waitingForITunesReply;
	/// <summary>
	/// Both texts are combined in GetNeedToBuyText with emptyLineStr as the separator.
	/// </summary>
	public	string			needToBuyText;
	public	string			needToBuyFullVersionText;
	
	private string weapDescText;
	public	string			emptyLineStr;

	/// <summary>
	/// The arrays are sized 5 to hold the weapon plus four attachment slots.
	/// </summary>
	public WeaponInfo() {
		infoBarsCount = 4;
		activeInfoBar = 1;
		
		guiMoveSpeed = 2.5f;
		
		attachNames = new string[5];
		attachDesc = new string[5];
		attachImgs = new Texture2D[5];
		
	}
	
	/// <summary>
	/// Guards against starting a second preview coroutine from repeated clicks; MoveGUIIn clears it
	/// for each newly shown weapon.
	/// </summary>
	public bool	weaponInited;
	public	WeaponDef		curWeapon;
	public 	ResourceManager	resourceManagerScript;
	/// <summary>
	/// Both flags come from SetWeapInfoVars; a weapon can be bought and missing at once, which
	/// OnGUI reports as not yet downloaded.
	/// </summary>
	public	bool 			weaponMissing;
	public	bool 			weaponBought;
	
	/// <summary>
	/// 0 fades the hint out, 1 fades it back in.
	/// </summary>
	private int previewHintAlphaState;
	private float previewHintAlpha = 1.0f;
	/// <summary>
	/// Shown in the description area instead of weapDescText whenever weaponBought is false.
	/// </summary>
	private string buyInfoText = "If you decide to buy the full version of A2:FR you will see information about every weapon and its attachments, you will be able to examine it within an interactive 3D preview and test it on one of the several firing ranges in various game modes. And let's not forget the career mode...\n\nPlease support us so that we can keep making this game better.\nThank you!";
	
	/// <summary>
	/// fromRight true starts the panel one screen width to the right; false starts it one screen
	/// width to the left.
	/// </summary>
	public virtual void MoveGUIIn(bool fromRight) {
		bool trueVal = true;
		// Start leaves the component disabled, and OnGUI only runs while it is enabled.
		this.enabled = true;
		
		// With previewHintAlphaState at 0 the next repaint finds the alpha below 0.1 and switches
		// to fading in, so the hint appears gradually.
		previewHintAlpha = 0;

		if (persDataHolderScript == null) persDataHolderScript = GameObject.Find("Pers Data Holder").GetComponent(typeof(PersDataHolder)) as PersDataHolder;
                
		// Must load before GetAttachCount, which copies weaponImage into slot 0 and uses it as the
		// fallback for missing attachment renders.
		weaponImage = Resources.Load("Weapon Renders/" + Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].uniqueName, typeof(Texture2D)) as Texture2D;
                
		// Example: a weapon with attachCount 2 gets bars 0, 1 and 2.
		infoBarsCount = GetAttachCount() + 1;
		if (curWeapon == null) curWeapon = Menu.mainWeaponListSorted[Menu.selectedWeaponIdx];
		PlayerPrefs.SetString("LastPickedWeaponName", Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].uniqueName);
		PlayerPrefs.SetInt("LastPickedWeaponIdx", Menu.selectedWeaponIdx);
		
		// The achievement index is the position among base-game weapons computed by
		// GetWeaponRealListIdx, not the sorted-list index.
		AchievementScript.RefreshAchievementSpec(AchievementScript.ACH_WEAPON_EXPERT, GetWeaponRealListIdx(Menu.selectedWeaponIdx));
		
		isActive = true;
		// Always opens on the weapon bar.
		activeInfoBar = 0;
		movingState = 1;
		// Menu bar clicks stay blocked until OnGUI finishes the slide.
		MenuBarGUI.ignoreGUIbarClicks = true;
		if (fromRight) {
			curXOffset = Screen.width;
			maxOffscreenXOffset = Screen.width;
		} else {
			maxOffscreenXOffset = 0 - Screen.width;
			curMoveTrackPerc = maxOffscreenXOffset;
		}
		// Resetting the progress makes the lerp start at maxOffscreenXOffset.
		curMoveTrackPerc = 0;
		
		Menu.menuState = menuStates.WEAPON_INFO;
		if (Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].isBought) weapDescText = Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].desc;
		else weapDescText = GetNeedToBuyText(Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].pack);

                
		// Screens up to 480 wide and those from 481 to 1023 get their description fonts here; at
		// 1024 and wider the fonts set in Start remain.
		if (Screen.width <= 480) {
			if (Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].smallDescFnt == trueVal) weapDescTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSmall1024);
			else weapDescTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontBiggerSmall1024);
                        
			if (Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].smallAttachFnt == trueVal) weapDescAttachTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSmall1024);
			else weapDescAttachTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSmall1024);
		} else if (Screen.width < 1024) {
			if (Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].smallDescFnt == trueVal) weapDescTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontBiggerSmall1024);
			else weapDescTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
                        
			if (Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].smallAttachFnt == trueVal) weapDescAttachTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSmall1024);
			else weapDescAttachTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontBiggerSmall1024);
		}

		// Lets the newly shown weapon start its own 3D preview.
		weaponInited = false;
		SetWeapInfoVars();
	}
	
	/// <summary>
	/// Needs curWeapon to be set; both flags are reset first, so a state that matches no list
	/// leaves the weapon neither bought nor missing.
	/// </summary>
	public virtual void SetWeapInfoVars() {
		weaponBought = false;
		weaponMissing = false;
		
		if (ResourceManager.resourceItems[curWeapon.containedInDataStorageIdx] == resourceState.RES_STATE_PRESENT_BOUGHT ||
		    ResourceManager.resourceItems[curWeapon.containedInDataStorageIdx] == resourceState.RES_STATE_MISSING_BOUGHT ||
			ResourceManager.resourceItems[curWeapon.containedInDataStorageIdx] == resourceState.RES_STATE_INTEGRAL)
			weaponBought = true;
		if (ResourceManager.resourceItems[curWeapon.containedInDataStorageIdx] == resourceState.RES_STATE_MISSING_NOT_BOUGHT ||
		    ResourceManager.resourceItems[curWeapon.containedInDataStorageIdx] == resourceState.RES_STATE_MISSING_BOUGHT)
			weaponMissing = true;
	}
	
	/// <summary>
	/// Counts the entries before lastIdx that are not family togglers and belong to the default
	/// package or Package1. Example: entries 0 to 2 being a toggler, a default weapon and a
	/// Package2 weapon make GetWeaponRealListIdx(3) return 1.
	/// </summary>
	public virtual int GetWeaponRealListIdx(int lastIdx) {
		WeaponDef weap = null;
		int retIdx;
		retIdx = 0;
		
		for(int i = 0; i < lastIdx; i++) {
			weap = Menu.mainWeaponListSorted[i];
			if (!weap.isFamilyToggler)
				if (weap.pack == packages.PackageDefault || weap.pack == packages.Package1) retIdx++;
		}
		return retIdx;
	}

	/// <summary>
	/// Package1 returns the full-version text alone. Packages 2 to 9 return needToBuyText, the
	/// expansion name and its description from the MenuBarGUI arrays at that index. Any other
	/// package leaves packIdx at 0 and uses entry 0.
	/// </summary>
	public virtual string GetNeedToBuyText(packages InPackage) {
		int packIdx;
		packIdx = 0;
		string retStr;
		if (InPackage == packages.Package1) {
			packIdx = 1;
			retStr = needToBuyFullVersionText;
		} else {
			if (InPackage == packages.Package2) packIdx = 2;
			if (InPackage == packages.Package3) packIdx = 3;
			if (InPackage == packages.Package4) packIdx = 4;
			if (InPackage == packages.Package5) packIdx = 5;
			if (InPackage == packages.Package6) packIdx = 6;
			if (InPackage == packages.Package7) packIdx = 7;
			if (InPackage == packages.Package8) packIdx = 8;
			if (InPackage == packages.Package9) packIdx = 9;
			retStr = needToBuyText + emptyLineStr + MenuBarGUI.expPackName[packIdx] + emptyLineStr + emptyLineStr + MenuBarGUI.expPackDesc[packIdx];
		}
		return retStr;
	}

	
	/// <summary>
	/// Only starts the slide; OnGUI completes it. toRight true moves the panel off to the right,
	/// false to the left.
	/// </summary>
	public virtual void MoveGUIOut(bool toRight) {
		movingState = 2;
		MenuBarGUI.ignoreGUIbarClicks = true;
		if (toRight) {
			curMoveTrackPerc = 0;
			maxOffscreenXOffset = Screen.width;
		} else {
			curMoveTrackPerc = 0;
			maxOffscreenXOffset = 0 - Screen.width;
		}
				
	}
	
	/// <summary>
	/// The panel leaves to the right while the weapon list is told to slide in, so both animations
	/// run together.
	/// </summary>
	public virtual void ReturnToList() {
		MoveGUIOut(true);
		WeaponListScript.MoveGUIIn(false);
	}

	public virtual void Update() {

	}

	/// <summary>
	/// Resolves sibling components and computes every rect once; the component ends disabled so
	/// nothing is drawn before MoveGUIIn.
	/// </summary>
	public virtual void  Start() {
		WeaponListScript = GetComponent(typeof(Menu)) as Menu;
		weaponMapScript = GetComponent(typeof(WeaponMap)) as WeaponMap;
		fontRefScript = GetComponent(typeof(FontRefs)) as FontRefs;
		WeaponDetailScript = GetComponent(typeof(WeaponDetail)) as WeaponDetail;
		AchievementScript = GetComponent(typeof(Achievements)) as Achievements;
		OnlineComScript = GetComponent(typeof(OnlineCom)) as OnlineCom;

		
		weapAttachLineTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontMedium1024);
		weapAttachTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
		weapNameTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontLarge1024);
		previewHintTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);

		// These are base fonts; MoveGUIIn overrides the two description fonts again for screens
		// narrower than 1024.
		if (Screen.width < 1024) {
			weapNameSmallTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontMedium1024);
			weapNameTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontLarge1024);
			weapDescTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
			weapDescAttachTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
		} else {
			weapDescTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontBiggerSmall1024);
			weapNameSmallTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSemiMedium1024);
			weapNameTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontLarge1024);
			weapDescAttachTextStyle.font = fontRefScript.GetProperFont(fontRefScript.fontBiggerSmall1024);
		}
		
		resourceManagerScript = GetComponent(typeof(ResourceManager)) as ResourceManager;

		bcgRect = MenuBarGUI.GetAspAdjustedRect(new Rect(31, 154, 1024, 1024));
		weapImageRect = MenuBarGUI.GetAspAdjustedRect(new Rect(59, 155, 512, 256));
		simpleDividerRect = MenuBarGUI.GetAspAdjustedRect(new Rect(613, 240, 350, 3));
		bottomLeftRect = MenuBarGUI.GetAspAdjustedRect(new Rect(32, 640, 580, 64));
		bottomRightRect = MenuBarGUI.GetAspAdjustedRect(new Rect(612, 640, 380, 64));
		textBcgtRect = MenuBarGUI.GetAspAdjustedRect(new Rect(60, 353, 527, 250));
		weaponDescRect = MenuBarGUI.GetAspAdjustedRect(new Rect(613, 253, 358, 364));
		PreviewHintRec = MenuBarGUI.GetAspAdjustedRect(new Rect(415, 320, 100, 100));
		infoBarsTopRect = MenuBarGUI.GetAspAdjustedRect(new Rect(59, 354, 527, 35));
		infoBarsBottRect = MenuBarGUI.GetAspAdjustedRect(new Rect(59, 600, 527, 35));
		weapomImgButttRect = MenuBarGUI.GetAspAdjustedRect(new Rect(58, 155, 530, 200));
		
		weaponNameTextOffs = MenuBarGUI.GetAspAdjustedPos(new Vector2(614, 160));
		weaponAttachTextOffs = MenuBarGUI.GetAspAdjustedPos(new Vector2(613, 210));
		weaponAttachTextSize = MenuBarGUI.GetAspAdjustedSize(new Vector2(500, 300));
		weaponAttachTextInfoOffs = MenuBarGUI.GetAspAdjustedSize(new Vector2(10, 40));
		
		zoomIconRect = MenuBarGUI.GetAspAdjustedRect(new Rect(530, 300, 50, 50));
		
		// Sizing the button styles to their rects makes the invisible buttons cover the whole text
		// area and image area.
		weapInfoBarButtonStyle.fixedWidth = textBcgtRect.width;
		weapInfoBarButtonStyle.fixedHeight = textBcgtRect.height;
		weapImageButtonStyle.fixedWidth = weapomImgButttRect.width;
		weapImageButtonStyle.fixedHeight = weapomImgButttRect.height;
			
		this.enabled = false;
	}
	
	/// <summary>
	/// Gives WeaponDetail a reference back to this panel and switches the menu into preview state.
	/// </summary>
	public virtual void ShowWeaponModel() {
		WeaponDetailScript.WeaponInfoScript = this;
		Menu.menuState = menuStates.WEAPON_PREVIEW;

	}

	public virtual void BuyWeaponsPackage(WeaponDef weapon) {

	}
	
	/// <summary>
	/// Waits 0.1 s so the loading message shows, then enables WeaponDetail, starts its InitWeapon
	/// and checks once per frame until weaponModel is set. After a further 0.5 s the model slides
	/// in while this panel slides out to the left.
	/// </summary>
	public virtual IEnumerator ShowWeaponPreview() {
		MessageSystem.ShowMessageInst("Loading model, please wait.", 1.0f);
		yield return new WaitForSeconds(0.1f);
		WeaponDetailScript.enabled = true;
		WeaponDetailScript.StartCoroutine(WeaponDetailScript.InitWeapon());
		while (WeaponDetailScript.weaponModel == null) yield return null;
		yield return new WaitForSeconds(.5f);
		WeaponDetailScript.StartCoroutine(WeaponDetailScript.MoveWeaponIn());
		MoveGUIOut(false);
		
		ShowWeaponModel();
	}

	/// <summary>
	/// idx 1 is reported as a failed purchase; any other value as a cancellation.
	/// </summary>
	public virtual void StoreEvent(int idx) {
		if (idx == 1) MessageSystem.ShowMessage("Purchase has failed", 4.0f);
		else MessageSystem.ShowMessage("Purchase has been cancelled", 4.0f);
	}
	
	/// <summary>
	/// Unity calls OnGUI for several events per frame, so animation time is only added on Repaint,
	/// once per frame.
	/// </summary>
	public virtual void OnGUI() {
		bool trueVal = true;
		Texture2D	infoTopImg = null;
		
		if (!isActive) return;
		GUI.depth = 100;

		if (movingState == 1) {
			// At 60 fps about 0.0167 × 2.5 ≈ 0.042 is added per frame, reaching 1 after about 24
			// frames. Mathf.Lerp clamps t to 1, so curXOffset lands exactly on 0 and the check
			// succeeds.
			if (Event.current.type == EventType.Repaint) curMoveTrackPerc += Time.deltaTime * guiMoveSpeed;
			curXOffset = (int)Mathf.Lerp(maxOffscreenXOffset, 0, curMoveTrackPerc);
			if (curXOffset == 0) {
				isActive = true;
				MenuBarGUI.ignoreGUIbarClicks = false;
				movingState = 0;
			}
		}
		if (movingState == 2) {
			if (Event.current.type == EventType.Repaint) curMoveTrackPerc += Time.deltaTime * guiMoveSpeed;
			curXOffset = (int)Mathf.Lerp(0, maxOffscreenXOffset, curMoveTrackPerc);
			// Once off screen the panel drops its texture references, releases the menu bar and
			// disables itself; the return skips drawing this last frame.
			if (curXOffset == maxOffscreenXOffset) {
				weaponImage = null;
				attachImgs[0] = null;
				isActive = false;
				MenuBarGUI.ignoreGUIbarClicks = false;
				movingState = 0;
				this.enabled = false;
				return;
			}
		}
		
		GUIStyle	bottomButtonStyle;
		
		// Dims the image button to 35% alpha when the weapon is not bought.
		if (!weaponBought) GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.35f); else GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1); 
		if (GUI.Button(weapomImgButttRect, string.Empty, weapImageButtonStyle) && movingState == 0 && !MenuBarGUI.overlayActive && Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].isBought) {
			WeaponListScript.PlayClickSound();
			if (!weaponBought) {
				MessageSystem.ShowMessage("Interactive 3D preview available in FULL version only", 4.0f);
				return;
			}
			if (weaponMissing) MessageSystem.ShowMessage("This weapon has not yet been downloaded", 4.0f); else
			if (!weaponInited) {
				StartCoroutine(ShowWeaponPreview());
				weaponInited = true;
			}
		}
		
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
		GUI.DrawTexture(new Rect(bcgRect.x + curXOffset, bcgRect.y, bcgRect.width, bcgRect.height), bcgImage, ScaleMode.StretchToFill, true);

		// The picture follows the active bar: slot 0 shows the weapon and other slots show
		// attachment renders.
		if (attachImgs[activeInfoBar] != null) { 
			GUI.DrawTexture(new Rect(weapImageRect.x + curXOffset, weapImageRect.y, weapImageRect.width, weapImageRect.height), attachImgs[activeInfoBar], ScaleMode.StretchToFill, true);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
		}

		GUI.DrawTexture(new Rect(simpleDividerRect.x + curXOffset, simpleDividerRect.y, simpleDividerRect.width, simpleDividerRect.height), simpleDivider, ScaleMode.StretchToFill, true);
		GUI.DrawTexture(new Rect(bottomLeftRect.x + curXOffset, bottomLeftRect.y, bottomLeftRect.width, bottomLeftRect.height), bottomLeft, ScaleMode.StretchToFill, true);

		bottomButtonStyle = null;
		// Buy style when not bought, download style when bought but missing, otherwise the style
		// that leads on to shooting.
		if (!weaponBought) bottomButtonStyle = weapBuyButtonStyle; else if(weaponMissing) bottomButtonStyle = weapGetButtonStyle; else bottomButtonStyle = weapGoShootButtonStyle;
		
		if (GUI.Button(new Rect(bottomRightRect.x + curXOffset, bottomRightRect.y, bottomRightRect.width, bottomRightRect.height), string.Empty, bottomButtonStyle) && movingState == 0 && !MenuBarGUI.overlayActive) {
			WeaponListScript.PlayClickSound();
			// A bought and downloaded weapon is recorded in the persistent holder, then the weapon
			// map slides in from the right while this panel leaves to the left.
			if (Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].isBought) {
				if (weaponMissing) MessageSystem.ShowMessage("This weapon has not yet been downloaded", 4.0f); else {
					weaponMapScript.isActive = true;
					persDataHolderScript.selectedWeaponName = Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].uniqueName;
					weaponMapScript.MoveGUIIn(true);
					MoveGUIOut(false);
				}
			} else {
				string showMsg = null;
				
				// Being offline takes priority, then a pending store reply; only otherwise is a
				// purchase request sent.
				if (!IntroMenu.IsOnline()) showMsg = "Internet connection could not be established.";
				else if (waitingForITunesReply) {
					if (Application.platform == RuntimePlatform.Android)
						showMsg = "Waiting for Android Market reply. Please wait.";
					else showMsg = "Waiting for iTunes reply. Please wait.";
				}
				else {
					OnlineComScript.StartCoroutine(OnlineComScript.TrackBasicEvent("Clicked Purchase (Weapon Info) "));
					if (Application.platform == RuntimePlatform.Android) {
						// An Android purchase is only requested when the stored billing preference
						// is anything other than "false".
						if (PlayerPrefs.GetString("Prefs_AndroidBillingEnabled", "false") == "false") showMsg = "Problem while connecting to Market store"; else {
							showMsg = "Contacting Android Market store. This may take some time.";
							WeaponListScript.androidInappMan.BroadcastMessage("BuyFullVersionAndroid");
						}
					} else {
						showMsg = "Contacting iTunes store. This may take some time.";
						gameObject.BroadcastMessage("BuyFullVersion");
					}
				} 
				MessageSystem.ShowMessage(showMsg, 4.0f);
			}
		}

		GUI.color = Color.black;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.35f);
		// Each click advances to the next bar and wraps around; with infoBarsCount 3 the order is
		// 0, 1, 2, 0.
		if (GUI.Button(new Rect(textBcgtRect.x + curXOffset, textBcgtRect.y, textBcgtRect.width, textBcgtRect.height), string.Empty, weapInfoBarButtonStyle) && movingState == 0 && !MenuBarGUI.overlayActive) {
			WeaponListScript.PlayClickSound();
			
			activeInfoBar ++;
			if (activeInfoBar == infoBarsCount) activeInfoBar = 0;
		}
		GUI.color = Color.white;
	
		if (weaponBought) GUI.Label(new Rect(weaponDescRect.x + curXOffset, weaponDescRect.y, weaponDescRect.width, weaponDescRect.height), weapDescText, weapDescTextStyle);
		else GUI.Label(new Rect(weaponDescRect.x + curXOffset, weaponDescRect.y, weaponDescRect.width, weaponDescRect.height), buyInfoText, weapDescTextStyle);
		
		// Bars up to the active one stack down from infoBarsTopRect, and later bars stack up from
		// infoBarsBottRect, so the active bar's text fills the gap. Example: with 3 bars and bar 0
		// active, bar 1 sits two bar heights above infoBarsBottRect.y and bar 2 one height above
		// it.
		for (int i = 0; i < infoBarsCount; i ++) {
			if (i == activeInfoBar) infoTopImg = infoDivider; else infoTopImg = infoDividerArrow;
			
			int curPos;
			curPos = 0;
			if (i <= activeInfoBar) curPos = (int)(infoBarsTopRect.y + i * infoBarsTopRect.height); else {
				curPos = (int)(infoBarsBottRect.y - (infoBarsCount - i) * infoBarsTopRect.height);
			}

			GUI.DrawTexture(new Rect(infoBarsTopRect.x + curXOffset, curPos, infoBarsTopRect.width, infoBarsTopRect.height), infoTopImg, ScaleMode.StretchToFill, true);
			
			// Inactive bar titles, and all titles for an unbought weapon, are drawn at 30% alpha.
			if (!weaponBought || i != activeInfoBar) GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.3f);
			
			// Bar 0 is titled with the weapon name; bar i uses attachShowNames[i - 1].
			if (i == 0) GUI.Label(new Rect(infoBarsTopRect.x + curXOffset, curPos, infoBarsTopRect.width, infoBarsTopRect.height), curWeapon.nameBasic, weapAttachLineTextStyle);
				else GUI.Label(new Rect(infoBarsTopRect.x + curXOffset, curPos, infoBarsTopRect.width, infoBarsTopRect.height), curWeapon.attachShowNames[i-1], weapAttachLineTextStyle);
			
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
			if (i == activeInfoBar) {
				if (weaponBought) {
					if (i == 0) GUI.Label(new Rect(infoBarsTopRect.x + curXOffset + weaponAttachTextInfoOffs.x, curPos + weaponAttachTextInfoOffs.y, weaponAttachTextSize.x, weaponAttachTextSize.y), curWeapon.WeaponDetailDesc, weapDescAttachTextStyle);
					else GUI.Label(new Rect(infoBarsTopRect.x + curXOffset + weaponAttachTextInfoOffs.x, curPos + weaponAttachTextInfoOffs.y, weaponAttachTextSize.x, weaponAttachTextSize.y), curWeapon.attachDescs[i-1], weapDescAttachTextStyle);
				} else {
					GUI.Label(new Rect(infoBarsTopRect.x + curXOffset + weaponAttachTextInfoOffs.x, curPos + weaponAttachTextInfoOffs.y, weaponAttachTextSize.x, weaponAttachTextSize.y), "Information available in the full version only.", weapDescTextStyle);
				}
			}
			
		}
		// useAlterFont selects the smaller name style.
		if (Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].useAlterFont == trueVal) GUI.Label(new Rect(weaponNameTextOffs.x + curXOffset, weaponNameTextOffs.y, 500, 150), Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].nameBasic, weapNameSmallTextStyle);
		else GUI.Label(new Rect(weaponNameTextOffs.x + curXOffset, weaponNameTextOffs.y, 500, 150), Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].nameBasic, weapNameTextStyle);

		GUI.Label(new Rect(weaponAttachTextOffs.x + curXOffset, weaponAttachTextOffs.y, 500, 150), curWeapon.allAttachmentsNamesText, weapAttachTextStyle);
		
		// The hint alpha moves by 0.2 per second between 0.1 and 0.8, so each fade lasts about 3.5
		// s.
		if (weaponBought) {
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.6f);
			GUI.DrawTexture(new Rect(zoomIconRect.x + curXOffset, zoomIconRect.y, zoomIconRect.width, zoomIconRect.height), zoomIcon, ScaleMode.StretchToFill, true);
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, previewHintAlpha);
			if (previewHintAlphaState == 0) {
				if (Event.current.type == EventType.Repaint) previewHintAlpha -= Time.deltaTime / 5;
				if (previewHintAlpha <= 0.1f) previewHintAlphaState = 1;
			} else if (previewHintAlphaState == 1) {
				if (Event.current.type == EventType.Repaint) previewHintAlpha += Time.deltaTime / 5;
				if (previewHintAlpha >= 0.8f) previewHintAlphaState = 0;
			}
			
			GUI.Label(new Rect(PreviewHintRec.x + curXOffset, PreviewHintRec.y, PreviewHintRec.width, PreviewHintRec.height), "TAP FOR 3D", previewHintTextStyle);
			
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
		}
		
		// Covers the same area as the first image button; this one checks weaponBought instead of
		// the list's isBought flag.
		if (GUI.Button(weapomImgButttRect, string.Empty, weapImageButtonStyle) && movingState == 0 && !MenuBarGUI.overlayActive && weaponBought) {
			WeaponListScript.PlayClickSound();
			if (!weaponInited) {
				StartCoroutine(ShowWeaponPreview());
				weaponInited = true;
			}
		}
	}

	/// <summary>
	/// Sets curWeapon and fills attachImgs as a side effect. Slots whose attachment name is empty
	/// are left as they were. The return value is the weapon's attachCount, not the number of
	/// renders loaded.
	/// </summary>
	public virtual int GetAttachCount() {
		curWeapon = Menu.mainWeaponListSorted[Menu.selectedWeaponIdx];
		Texture2D attachImg = null;
		attachImgs[0] = weaponImage;
		for (int i = 1; i < 5; i++) {
			// Attachment i - 1 fills slot i, because slot 0 is the weapon.
			if (Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].attachments[i-1] != string.Empty) {
				attachImg = Resources.Load("Weapon Renders/" + Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].uniqueName + "_" + Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].attachments[i-1], typeof(Texture2D)) as Texture2D;
				
				// A missing attachment render falls back to the weapon render, so the picture area
				// never goes blank for a listed attachment.
				if (attachImg != null) attachImgs[i] = attachImg; else attachImgs[i] = attachImgs[0];
				
				attachImg = null;
			}
		}
		return curWeapon.attachCount;
	}
	
}
