/*
 * Runs the firing-range selection screen: five map buttons on a panel that slides in and out
 * sideways and scrolls vertically by mouse or touch drag. MoveGUIIn and MoveGUIOut only set a
 * target offset and movingState, and OnGUI advances and finishes the slide on repaints, drawing
 * the buttons shifted by mouseYDragTotal. A press runs EvaluateButtonPress, which blocks unbought,
 * undownloaded or locked maps with a message and otherwise sets doLoad. Update then waits for
 * MenuBarGUI to be ready, and LoadSR loads the next scene once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WeaponMap : MonoBehaviour {
	public Texture2D mapBcg;
	public Texture2D loadBcg;
	public Texture2D mapBcgTopCrop;
	
	/// <summary>
	/// The offscreen x the slide starts from when entering or ends at when leaving: +Screen.width
	/// for the right side, -Screen.width for the left.
	/// </summary>
	private float maxOffscreenXOffset;
	private float curXOffset;
	/// <summary>
	/// 0 is idle, 1 is sliding in and 2 is sliding out; OnGUI returns it to 0 when the slide
	/// completes.
	/// </summary>
	private int movingState;
	/// <summary>
	/// Slide progress grows by deltaTime times this on each repaint, so a full slide takes about 1
	/// / 2.5 = 0.4 seconds.
	/// </summary>
	private float guiMoveSpeed = 2.5f;
	private float curMoveTrackPerc;
	
	private int currentMapPage = 1;
	
	public bool isActive;
	
	public Rect mapBcgRect;
	public Rect buttRect;
	public Rect changePageButtRect;
	
	public Rect mapTopCropRect; // black crop above top map button
	
	public float buttYOffset;
	
	public Vector2 buttImgOffs;
	public Vector2 buttImgSize;
	
	public Vector2 textHeadlineOffset;
	public Vector2 textOffset;
	
	public GUIStyle textHeadlineStyle;
	public GUIStyle textStyle;
	public GUIStyle scoreTextStyle; // not used?
	public GUIStyle changePageButtStyle;
	
	public GUIStyle moreMapsButtStyle; // not used
	
	public Vector2 textSize;
	public Vector2 scoreTextOffset;
	
	private bool FactoryUnlocked;
	
	
	public string[] headlineButtonTexts = new string[4];
	public string[] descButtonTexts = new string[4];
	
	public Texture2D[] buttonImages = new Texture2D[4];
	public FontRefs fontRefScript;
	
	public MenuBarGUI MenuBarGUIScript;
	public Menu WeaponListScript;
	public ResourceManager resourceManagerScript;
	
	public GUIStyle ButtStyle;
	
	private bool isLoading;
	private bool doLoad;
	
	public PersDataHolder persDataHolderScript;
	
	
	private gameLevels[] buttonLevels = new gameLevels[3];
	public gameLevels[] Levels = new gameLevels[10]; // derived ingame map number
	
	public WeaponDef curWeapon;

	
	public int[] mapsMoveXOffs = new int[3];
	public int mapsSlidingState;
	private int mapSlideSpeed = 3000;
	public float mapSlideWaitTime = 0.15f;
	public string pageButtText = "MORE MAPS";
	
	public int mapsInPos; // (0, 1, 2)
	
	/// <summary>
	/// Maps each of the five button slots to the index used for its image, texts, level and best
	/// score; RefreshMapContent sets it to the slot number itself.
	/// </summary>
	private int[] shownMapsArrayIdx = new int[5];
	/// <summary>
	/// Asset index per slot for the resource-state lookup; a negative value makes
	/// EvaluateButtonPress skip its bought and downloaded checks.
	/// </summary>
	private int[] shownMapsResourceStateArrayIdx = new int[5];
	public bool[] shownMapDownloaded = new bool[5];
	public bool[] shownMapBought = new bool[5];
	
	private float mapButtContentAlpha = 1.0f;
	
	
	public Rect topButtonPos;
	
	
	private string mapNotDowloadedText = "This map has to be downloaded first";
	private string mapNotBoughtText = "This firing range is available in the full game version only";
	
	
	/// <summary>
	/// Vertical scroll bounds for mouseYDragTotal, set in SetGUI: 0 at the top, down to minus 1.75
	/// button heights.
	/// </summary>
	private float dragValueMax;
	private float dragValueMin;
	private bool mouseDragging;
	private Vector3 mouseDragStartPos;
	
	public float mouseYDragTotal;
	
	
	
	public void MoveGUIIn(bool fromRight) {
		enabled = true;
		
		// get persistent data holder
		if(persDataHolderScript == null) {
			persDataHolderScript = GameObject.Find("Pers Data Holder").GetComponent(typeof(PersDataHolder)) as PersDataHolder;
		}
		curWeapon = Menu.mainWeaponListSorted[Menu.selectedWeaponIdx];
		
		isActive = true;
		movingState = 1;
		// Menu bar clicks stay ignored until OnGUI finishes the slide.
		MenuBarGUI.ignoreGUIbarClicks = true;
		if(fromRight) {
			// move in from the right
			curXOffset = Screen.width;
			maxOffscreenXOffset = Screen.width;
		}
		else {
			// move in from left
			maxOffscreenXOffset = 0 - Screen.width;
			curMoveTrackPerc = maxOffscreenXOffset;
		}
		curMoveTrackPerc = 0;
		
		Menu.menuState = menuStates.SR_MAP;
		
		// Button dimming and the press checks read the bought and downloaded flags this refreshes,
		// so it runs before the panel is drawn.
		RefreshMapContent ();
		
	}
	
	public void MoveGUIOut(bool toRight) {
		movingState = 2;
		MenuBarGUI.ignoreGUIbarClicks = true;
		if(toRight) {
			curMoveTrackPerc = 0;
			maxOffscreenXOffset = Screen.width;
		}
		else {
			curMoveTrackPerc = 0;
			maxOffscreenXOffset = 0 - Screen.width;
		}
	}
	
	public void ReturnToList() {
		
		MoveGUIOut(true);
		WeaponListScript.MoveGUIIn(false);
		
	}
	
	
	/// <summary>
	/// On desktop, only the drag start and end are tracked here, because OnGUI applies the mouse
	/// deltas; on iPhone and Android the first touch drives scrolling directly.
	/// </summary>
	public void Update() {
		
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
			
			// drag maps
			if(mouseDragging && Input.GetButtonUp("Fire1")) {
				mouseDragging = false;
			}
			if(!mouseDragging && Input.GetButtonDown("Fire1")) {
				mouseDragStartPos = Input.mousePosition;
			}
			
		}
		else {
			if(Input.touches.Length > 0) {
				if(Input.touches[0].phase == TouchPhase.Moved) {
				mouseDragging = true;
				// Touch y grows upward while GUI y grows downward, so the delta is subtracted; it
				// is doubled and clamped to the drag bounds.
				mouseYDragTotal = Mathf.Clamp(mouseYDragTotal - Input.touches[0].deltaPosition.y * 2.0f, dragValueMin, dragValueMax);
				}
				if(Input.touches[0].phase == TouchPhase.Began) {
					mouseDragStartPos = new Vector3(Input.touches[0].position.x, Input.touches[0].position.y, 0.0f);
					
					if(MessageSystem.messageState != messageStates.MESSAGE_OFF) {
						MessageSystem.HideCurrMessageInst();
					}
				}
			}
			else mouseDragging = false; // !!android multitouch - caution!!
			
		}
		
		// wait for sound(s) to fade out
		if(doLoad && !isLoading) { // only load one coroutine
			// doLoad is set by EvaluateButtonPress; this is checked every frame until MenuBarGUI
			// reports it is ready, and isLoading keeps LoadSR from running twice.
			if(MenuBarGUIScript.ReadyToLoad()) {
				
				if(WeaponListScript != null) {
					WeaponListScript.ReleaseListWeaponImages();
				}
				LoadSR();
			}
		}
		
	}
	
	public void Start() {
		enabled = true;
		
		
		fontRefScript = gameObject.GetComponent(typeof(FontRefs)) as FontRefs;
		mapSlideSpeed = (int)(mapSlideSpeed * (Screen.width / 1024.0f));
		
		WeaponListScript = gameObject.GetComponent(typeof(Menu)) as Menu;
		MenuBarGUIScript = gameObject.GetComponent(typeof(MenuBarGUI)) as MenuBarGUI;
		resourceManagerScript = gameObject.GetComponent(typeof(ResourceManager)) as ResourceManager;
		
		SetGUI ();
		
		GameObject LoadObj =  GameObject.Find("LoadingImage");
		if (LoadObj != null) Destroy(LoadObj);
	}
	
	/// <summary>
	/// Converts layout values given for the reference screen into screen units with MenuBarGUI's
	/// aspect helpers and derives the scroll bounds; it needs fontRefScript, which Start fetches
	/// first.
	/// </summary>
	public void SetGUI () {
		
		textHeadlineStyle.font = fontRefScript.GetProperFont(fontRefScript.fontMedium1024);
		textStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSmall1024);
		
		topButtonPos = MenuBarGUI.GetAspAdjustedRect(new Rect(30, 160, 580, 180));
		
		mapBcgRect = MenuBarGUI.GetAspAdjustedRect(new Rect(0, 0, 1024, 1536));
		buttRect = MenuBarGUI.GetAspAdjustedRect(new Rect(30, 157, 580, 180));
		mapTopCropRect = MenuBarGUI.GetAspAdjustedRect(new Rect(0, 0, 1024, 64));
		
		buttYOffset = MenuBarGUI.GetAspAdjustedDist(3);
		
		buttImgOffs = MenuBarGUI.GetAspAdjustedSize(new Vector2(77, 3));
		buttImgSize = MenuBarGUI.GetAspAdjustedSize(new Vector2(279, 179));
		
		
		// Leading zeros are ignored in C# integer literals, so 012 and 055 mean twelve and
		// fifty-five.
		textHeadlineOffset = MenuBarGUI.GetAspAdjustedSize(new Vector2(355, 012));
		textOffset = MenuBarGUI.GetAspAdjustedSize(new Vector2(350, 055));
		
		textSize = MenuBarGUI.GetAspAdjustedSize(new Vector2(210, 120));
		scoreTextOffset = MenuBarGUI.GetAspAdjustedSize(new Vector2(100, 145));
		
		changePageButtRect = MenuBarGUI.GetAspAdjustedRect(new Rect(714, 678, 310, 90));
		
		dragValueMax = 0;
		dragValueMin = -topButtonPos.height - (topButtonPos.height * 0.75f);
		
	}
	
	public void OnGUI() {
		
		// Mouse drags are handled here on the platforms without touches; on iPhone and Android the
		// touch path in Update moves the list.
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
			if(Event.current.type == EventType.MouseDrag) { // mouse dragg
				Vector2 mouseDraggDiffVal = Event.current.delta;
				
				mouseYDragTotal = Mathf.Clamp(mouseYDragTotal + mouseDraggDiffVal.y, dragValueMin, dragValueMax);
				
				if(!mouseDragging) {
					mouseDragging = true;
					if(MessageSystem.messageState != messageStates.MESSAGE_OFF) {
						MessageSystem.HideCurrMessageInst();
					}
				}
			}
			
		}

		// While loading, only the full-screen loading image is drawn, at a lower depth so it sits
		// above other GUI.
		if(doLoad) {
			GUI.depth = 1;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), loadBcg, ScaleMode.StretchToFill, true);
		}
		else {
			GUI.depth = 100;
			if(movingState == 1) {
				// OnGUI runs for several event types per frame, so progress advances only on
				// Repaint to keep the slide speed tied to frame time.
				if (Event.current.type == EventType.Repaint) curMoveTrackPerc += Time.deltaTime * guiMoveSpeed;
				curXOffset = Mathf.Lerp(maxOffscreenXOffset, 0, curMoveTrackPerc);
				// Mathf.Lerp clamps its factor to 1, so the offset lands exactly on 0 and this
				// finish block runs once before movingState returns to 0.
				if( curXOffset == 0 ) { // inited via moveIn()
					
					if(CurrWeaponHasGL()) {
						MessageSystem.ShowMessage("Note: grenade launcher attachments are not available at these firing ranges.", 6.0f);
					}
					
					isActive = true;
					MenuBarGUI.ignoreGUIbarClicks = false;
					movingState = 0;
				}
			}
			else if(movingState == 2) {
				if (Event.current.type == EventType.Repaint) curMoveTrackPerc += Time.deltaTime * guiMoveSpeed;
				curXOffset = Mathf.Lerp(0, maxOffscreenXOffset, curMoveTrackPerc);
				if( curXOffset == maxOffscreenXOffset ) { // inited via moveOut()
					isActive = false;
					MenuBarGUI.ignoreGUIbarClicks = false;
					movingState = 0;
					
					// Disabling the component stops Update and OnGUI until MoveGUIIn enables it
					// again.
					enabled = false;
					return;
				}
			}
			
			if(!isActive) {
				return;
			}
			
			// bg image
			GUI.DrawTexture(new Rect(mapBcgRect.x + curXOffset, mapBcgRect.y, 
				mapBcgRect.width, mapBcgRect.height),
				mapBcg, ScaleMode.StretchToFill, true);
			
			Color tempColor = GUI.color;
			tempColor.a = 1.0f;
			GUI.color = tempColor;
			
			//events
			for(int bCount = 0; bCount <= 4; bCount++) {
				// Slot n sits n times (button height plus gap) below the top button, shifted by
				// the drag total; with unscaled 180 and 3, slot 2 is 366 lower.
				DrawMapButton(bCount, curXOffset + topButtonPos.x, topButtonPos.y + mouseYDragTotal + ((topButtonPos.height + buttYOffset) * bCount));
			}
			
			
			// top crops
			GUI.DrawTexture(new Rect(0, 0, Screen.width, WeaponListScript.weaponListWeaponButtsCrop.y),
				WeaponListScript.cropBlackTile, ScaleMode.StretchToFill, false);
			
			tempColor = GUI.color;
			tempColor.a = 1.0f;
			GUI.color = tempColor;
			
			GUI.DrawTexture(mapTopCropRect, mapBcgTopCrop, ScaleMode.StretchToFill, true);
			
		}
		
	}
	
	public void DrawMapButton(int idx, float xPos, float yPos) {
		Rect butRect = new Rect(xPos, yPos, buttRect.width, buttRect.height);
		
		// Slot 4 is drawn disabled so it can't be clicked, and EvaluateButtonPress also ignores
		// it.
		if(idx == 4) {
			GUI.enabled = false;
		}
		
		if(GUI.Button(butRect, "", ButtStyle)) {
			
			StartCoroutine(EvaluateButtonPress(idx, xPos, yPos));
			
			
		}
		
		
		
		
		
		// content
		if(idx != 4 && 
			((idx == 3 && !FactoryUnlocked) ||
			(idx != 0 && !ResourceManager.gameVerIsFull) || !shownMapDownloaded[idx])  ) {
			
			// Slots 0–3 dim to 30% when slot 3 is locked, when the version is not full for any
			// slot but 0, or when the map isn't downloaded; slot 1 dims in the non-full version
			// even if downloaded.
			Color tempColor = GUI.color;
			tempColor.a = 0.30f;
			GUI.color = tempColor;
			
		} else {
			
			Color tempColor = GUI.color;
			tempColor.a = 1.0f;
			GUI.color = tempColor;
			
		}
		GUI.DrawTexture(new Rect(xPos + buttImgOffs.x, yPos + buttImgOffs.y, buttImgSize.x, buttImgSize.y),
				buttonImages[shownMapsArrayIdx[idx]], ScaleMode.StretchToFill, true);
		
		GUI.Label(new Rect(xPos + textHeadlineOffset.x, yPos + textHeadlineOffset.y, 500, 500),
				headlineButtonTexts[shownMapsArrayIdx[idx]], textHeadlineStyle);
		
		GUI.Label(new Rect(xPos + textOffset.x, yPos + textOffset.y, textSize.x, textSize.y),
				descButtonTexts[shownMapsArrayIdx[idx]], textStyle);
		
		if(idx < 4) { // best score text
			
			// The score is drawn twice, black one pixel down and right and then white, giving it a
			// drop shadow.
			GUI.color = Color.black;
			Color tempColor = GUI.color;
			tempColor.a = mapButtContentAlpha;
			GUI.color = tempColor;
			GUI.Label(new Rect(xPos + scoreTextOffset.x + 1, yPos + scoreTextOffset.y + 1, textSize.x, textSize.y),
				"Personal best: " + MenuBarGUI.bestScore[shownMapsArrayIdx[idx]], textStyle);
		
			GUI.color = Color.white;
			tempColor = GUI.color;
			tempColor.a = mapButtContentAlpha;
			GUI.color = tempColor;
			GUI.Label(new Rect(xPos + scoreTextOffset.x, yPos + scoreTextOffset.y, textSize.x, textSize.y),
				"Personal best: " + MenuBarGUI.bestScore[shownMapsArrayIdx[idx]], textStyle);
		}
	}
	
	/// <summary>
	/// Runs one frame after the click and counts it as a tap only if the pointer moved less than 10
	/// pixels from the drag start; it then checks bought, downloaded and factory unlock, in that
	/// order.
	/// </summary>
	public IEnumerator EvaluateButtonPress(int idx, float xPos, float yPos) {
		if(idx == 4) { // change maps
			yield break; // -->
		}
		
		yield return null; // wait for UnityGUI to update (used to prevent click through map bar)
		
		// The z of the current mouse position is reused, so only the x and y distance counts.
		float lastDragDist = Vector3.Distance(Input.mousePosition, new Vector3(mouseDragStartPos.x, mouseDragStartPos.y, Input.mousePosition.z));
		if(lastDragDist < 10) { // ignore button presses initiated through dragging

			if(shownMapsResourceStateArrayIdx[idx] >= 0 && !shownMapBought[idx]) { // not purchased
				MessageSystem.ShowMessage(mapNotBoughtText,4.0f);
				
			} else if(shownMapsResourceStateArrayIdx[idx] >= 0 && !shownMapDownloaded[idx]) { // purchased but not downloaded
				MessageSystem.ShowMessage(mapNotDowloadedText,4.0f);
				
			} else if(idx == 3 && PlayerPrefs.GetInt("CareerFactoryUnlocked", 0) == 0) { // factory not unlocked
				MessageSystem.ShowMessage("Accomplish career mode orders to unlock.", 4.0f);
				
			} else {
				
				if(persDataHolderScript == null) {
					persDataHolderScript = GameObject.Find("Pers Data Holder").GetComponent(typeof(PersDataHolder)) as PersDataHolder;
				}
				
				persDataHolderScript.curLevel = Levels[shownMapsArrayIdx[idx]];
				
				// Counts runs per map; pressing slot 2 increments the CareerRunCountLevel2 key.
				PlayerPrefs.SetInt("CareerRunCountLevel" + shownMapsArrayIdx[idx], PlayerPrefs.GetInt("CareerRunCountLevel" + shownMapsArrayIdx[idx], 0) + 1);
				
				// Loading starts later in Update, once MenuBarGUI is ready after the music
				// fade-out begun here.
				doLoad = true;
				MenuBarGUIScript.FadeOutMusic();
				MessageSystem.HideCurrMessageInst();
				
				WeaponListScript.PlayClickSound();
				
			}
		}
		else {// (button presses during drag)
			print ("PRESS X");
		}
		
		
	}
	
	/// <summary>
	/// Reports whether any of the first four attachment names is one of the listed grenade
	/// launchers; attachShowNames needs at least four entries.
	/// </summary>
	public bool CurrWeaponHasGL() {
		
		for(int aCount = 0; aCount < 4; aCount++) {
			if(curWeapon.attachShowNames[aCount] == "GP-25"
				|| curWeapon.attachShowNames[aCount] == "M203"
				|| curWeapon.attachShowNames[aCount] == "EGLM"
				|| curWeapon.attachShowNames[aCount] == "XM320") {
				
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A slot counts as bought for PRESENT_BOUGHT, MISSING_BOUGHT or INTEGRAL, and as downloaded
	/// for PRESENT_BOUGHT, PRESENT_NOT_BOUGHT or INTEGRAL, so a MISSING_BOUGHT map gets the
	/// download message.
	/// </summary>
	public void RefreshMapContent() {
		
		shownMapsResourceStateArrayIdx[0] = AssetLoading.GetAssetIdxForName("Desert95");
		shownMapsResourceStateArrayIdx[1] = AssetLoading.GetAssetIdxForName("Tajikistan95");
		shownMapsResourceStateArrayIdx[2] = AssetLoading.GetAssetIdxForName("Hangar95");
		shownMapsResourceStateArrayIdx[3] = AssetLoading.GetAssetIdxForName("Ruins95");
		
		for(int aCount = 0; aCount < 5; aCount++) {
			
			shownMapsArrayIdx[aCount] = aCount;
			
			if(shownMapsArrayIdx[aCount] >= 0) {
				
				if(ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[aCount]] != resourceState.RES_STATE_PRESENT_BOUGHT
					&& ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[aCount]] != resourceState.RES_STATE_MISSING_BOUGHT
					&& ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[aCount]] != resourceState.RES_STATE_INTEGRAL) {
					shownMapBought[aCount] = false;
				} else {
					shownMapBought[aCount] = true;
				}
				
				if(ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[aCount]] != resourceState.RES_STATE_PRESENT_BOUGHT
					&& ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[aCount]] != resourceState.RES_STATE_PRESENT_NOT_BOUGHT
					&& ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[aCount]] != resourceState.RES_STATE_INTEGRAL) {
					shownMapDownloaded[aCount] = false;
				} else {
					shownMapDownloaded[aCount] = true;
				}
			}
		}
		
		if(PlayerPrefs.GetInt("CareerFactoryUnlocked", 0) == 0) {
			FactoryUnlocked = false;
		} else {
			FactoryUnlocked = true;
		}

		
	}
	
	/// <summary>
	/// Bumps the selected weapon's use counter and the global load count, marks the load as level 1
	/// and not a career task, then loads Empty Scene; isLoading stays set, so later calls return at
	/// once.
	/// </summary>
	public void LoadSR () {
		if(isLoading) {
			return; // load process already initiallized...
		}
		isLoading = true;
		
		int wIdx = AssetLoading.GetAssetIdxForName(persDataHolderScript.selectedWeaponName);
		PlayerPrefs.SetInt("CareerUseCountWeapon" + wIdx, PlayerPrefs.GetInt("CareerUseCountWeapon" + wIdx, 0) + 1);
		
		PersDataHolder.levelLoadings++;
		
		PersDataHolder.isLoadingLvlNum = 1;
		PersDataHolder.isCareerTask = false;
		Application.LoadLevel("Empty Scene");
	}
}
