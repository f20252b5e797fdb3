/*
 * Shows a sliding screen of firing-range buttons spread over two pages, and starts loading the
 * range the player picks. MoveGUIIn and MoveGUIOut set movingState and an offscreen target. OnGUI
 * then moves curXOffset between that target and zero, and all drawing is shifted by it.
 * RefreshMapContent fills two slot tables. shownMapsArrayIdx indexes Levels, buttonImages and the
 * text arrays. shownMapsResourceStateArrayIdx indexes ResourceManager.resourceItems, and OnGUI
 * uses it to decide dimming and click handling. A valid click sets doLoad, and Update later calls
 * LoadSR once MenuBarGUI reports it is ready. ChangeMaps slides the buttons through MoveMap
 * coroutines and counts their finishes in mapsInPos.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PagedWeaponMap : MonoBehaviour  {
	public Texture2D mapBcg;
	public Texture2D loadBcg;
	
	/// <summary>
	/// X offset the slide starts from when moving in, or ends at when moving out: +Screen.width for
	/// the right side and -Screen.width for the left.
	/// </summary>
	private float maxOffscreenXOffset;
	/// <summary>
	/// Horizontal offset added to every drawn rect; zero means the screen is fully in place.
	/// </summary>
	private float curXOffset;
	
	/// <summary>
	/// 0 idle, 1 sliding in, 2 sliding out; set by MoveGUIIn/MoveGUIOut and returned to 0 by OnGUI
	/// when the slide ends.
	/// </summary>
	private int movingState;
	private float guiMoveSpeed = 2.5f;
	
	/// <summary>
	/// Lerp parameter, raised by deltaTime * guiMoveSpeed on each repaint, so at 2.5 a slide takes
	/// about 0.4 s. Mathf.Lerp clamps it to 1, so larger values hold the end offset.
	/// </summary>
	private float curMoveTrackPerc;
	
	/// <summary>
	/// Page 1 shows three ranges and page 2 shows one; the value is saved under
	/// "MapScreenCurrPage".
	/// </summary>
	private int currentMapPage = 1;
	public bool isActive;
	
	public Rect mapBcgRect;
	public Rect buttRect;
	public Rect changePageButtRect;
	public float buttYOffset;
	public Vector2 buttImgOffs;
	public Vector2 buttImgSize;
	public Vector2 textHeadlineOffset;
	public Vector2 textOffset;
	public GUIStyle textHeadlineStyle;
	public GUIStyle textStyle;
	public GUIStyle scoreTextStyle;
	public GUIStyle changePageButtStyle;
	public GUIStyle moreMapsButtStyle;
	public Vector2 textSize;
	public Vector2 scoreTextOffset;
	
	/// <summary>
	/// Copied from the CareerFactoryUnlocked pref in RefreshMapContent; here it only affects
	/// dimming of slot 0.
	/// </summary>
	private bool FactoryUnlocked = false;

	/// <summary>
	/// Indexed by level index from shownMapsArrayIdx, so each level that can be shown (0 to 3)
	/// needs an entry.
	/// </summary>
	public string[] headlineButtonTexts = new string[4];
	public string[] descButtonTexts = new string[4];
	public Texture2D[] buttonImages = new Texture2D[4];
	
	public FontRefs fontRefScript;
	
	public MenuBarGUI MenuBarGUIScript;
	public Menu WeaponListScript;
	public ResourceManager resourceManagerScript;	
	
	public GUIStyle ButtStyle;
	
	private bool isLoading = false;
	/// <summary>
	/// Set by a valid range click; from then on OnGUI draws only the loading image and Update waits
	/// to call LoadSR.
	/// </summary>
	private bool doLoad = false;
	public PersDataHolder persDataHolderScript;
	
	private gameLevels[] buttonLevels = new gameLevels[3];
	/// <summary>
	/// Indexed by shownMapsArrayIdx; the chosen entry is handed to PersDataHolder.curLevel.
	/// </summary>
	public gameLevels[] Levels  = new gameLevels[10];
	
	public WeaponDef curWeapon;
	
	/// <summary>
	/// Per-slot X shift for page slides: 0 is in place, and -(buttRect.x + buttRect.width) puts the
	/// button fully past the left edge.
	/// </summary>
	public int[] mapsMoveXOffs = new int[3];
	public int mapsSlidingState = 0;
	/// <summary>
	/// Pixels per second at a width of 1024; Start scales it, so a 768-wide screen gives 2250.
	/// </summary>
	private int mapSlideSpeed = 3000;
	public float mapSlideWaitTime = .15f;
	
	public string pageButtText = "MORE MAPS";
	/// <summary>
	/// Number of MoveMap coroutines that have finished; ChangeMaps resets it and waits on it.
	/// </summary>
	public int mapsInPos = 0;
	/// <summary>
	/// Level index for each button slot, or -1 when the slot is empty on page 2.
	/// </summary>
	private int[] shownMapsArrayIdx = new int[4];
	/// <summary>
	/// Asset index for each slot into ResourceManager.resourceItems; a negative value skips the
	/// bought and downloaded checks on click.
	/// </summary>
	private int[] shownMapsResourceStateArrayIdx = new int[4];
	
	public bool[] shownMapDownloaded = new bool[4];
	public bool[] shownMapBought = new bool[4];
	
	private float mapButtContentAlpha = 1f;
	
	private string mapNotDowloadedText = "This map has to be downloaded first";	
	private string mapNotBoughtText = "This firing range is available in the full game version only";	
	
	/// <summary>
	/// Re-enables the component, since finishing MoveGUIOut disables it and stops OnGUI. It stores
	/// the selected weapon for CurrWeaponHasGL and blocks menu-bar clicks until the slide-in ends.
	/// </summary>
	public virtual void MoveGUIIn(bool fromRight){
		this.enabled = true;
		
		if(persDataHolderScript == null) persDataHolderScript = GameObject.Find("Pers Data Holder").GetComponent(typeof(PersDataHolder)) as PersDataHolder;
		
		curWeapon = Menu.mainWeaponListSorted[Menu.selectedWeaponIdx];
		
		isActive = true;
		movingState = 1;
		MenuBarGUI.ignoreGUIbarClicks = true;
		
		// Coming from the right, drawing starts one screen width to the right; from the left, the
		// lerp sets curXOffset on the first OnGUI.
		if(fromRight){
			curXOffset = Screen.width;
			maxOffscreenXOffset = Screen.width;
		}
		else{
			maxOffscreenXOffset = 0 - Screen.width;
			curMoveTrackPerc = maxOffscreenXOffset;
		}
		
		// Restarts the lerp so OnGUI begins at maxOffscreenXOffset.
		curMoveTrackPerc = 0;
	
		Menu.menuState = menuStates.SR_MAP;
			
		// Reloads slot contents on every show, so bought or downloaded states changed since the
		// last visit are used.
		RefreshMapContent();
	}
	
	/// <summary>
	/// Slides from 0 toward the chosen side; OnGUI disables the component once the offset reaches
	/// the target.
	/// </summary>
	public virtual void MoveGUIOut(bool toRight){
		movingState = 2;
		MenuBarGUI.ignoreGUIbarClicks = true;
		
		if(toRight){
			curMoveTrackPerc = 0;
			maxOffscreenXOffset = Screen.width;
		}
		else{
			curMoveTrackPerc = 0;
			maxOffscreenXOffset = 0 - Screen.width;
		}
	}
	
	/// <summary>
	/// Slides this screen out to the right while the weapon list comes in from the left.
	/// </summary>
	public virtual void ReturnToList(){
		MoveGUIOut(true);
		WeaponListScript.MoveGUIIn(false);
	}
	
	/// <summary>
	/// A clicked load waits here until MenuBarGUI.ReadyToLoad is true, then frees the list's weapon
	/// images before LoadSR. isLoading prevents a second call.
	/// </summary>
	public virtual void Update () {
		if(doLoad && !isLoading){
			if(MenuBarGUIScript.ReadyToLoad()){
				if(WeaponListScript != null) WeaponListScript.ReleaseListWeaponImages();
				LoadSR();
			}
		}
	}
	
	public virtual void Start () {
		this.enabled = true;
		// Font, list, menu-bar and resource scripts are read from this same GameObject.
		// fontRefScript must be set before SetGUI, which uses it.
		fontRefScript = GetComponent(typeof(FontRefs)) as FontRefs;
		
		mapSlideSpeed = (int)(mapSlideSpeed * (Screen.width/1024.0f));
		
 		WeaponListScript = GetComponent(typeof(Menu)) as Menu;
		MenuBarGUIScript = GetComponent(typeof(MenuBarGUI)) as MenuBarGUI;
		resourceManagerScript = GetComponent(typeof(ResourceManager)) as ResourceManager;

		SetGUI();
		
		// Removes the "LoadingImage" object if the scene still has one.
		GameObject loadBcgGO = GameObject.Find("LoadingImage");
		if(loadBcgGO != null){
			Destroy(loadBcgGO);
		}
		
		// Restores the saved page. On page 2, slots 1 and 2 start off the left edge so that
		// ChangeMaps back to page 1 can slide them in; slot 0 stays at 0.
		currentMapPage = PlayerPrefs.GetInt("MapScreenCurrPage", 1);
		if(currentMapPage == 2){
			mapsMoveXOffs[1] = (int)(-buttRect.x - buttRect.width);
			mapsMoveXOffs[2] = (int)(-buttRect.x - buttRect.width);
		}
	}
	
	/// <summary>
	/// Converts the 1024-wide layout into screen units through the MenuBarGUI aspect helpers, and
	/// picks fonts through FontRefs.
	/// </summary>
	public virtual void SetGUI(){	
		textHeadlineStyle.font = fontRefScript.GetProperFont(fontRefScript.fontMedium1024);
		textStyle.font = fontRefScript.GetProperFont(fontRefScript.fontSmall1024);

		mapBcgRect = MenuBarGUI.GetAspAdjustedRect(new Rect(0, 0, 1024, 1536));
		
		buttRect = MenuBarGUI.GetAspAdjustedRect(new Rect(30, 157, 580, 180));
		buttYOffset = MenuBarGUI.GetAspAdjustedDist ( 3 );
		
		buttImgOffs = MenuBarGUI.GetAspAdjustedSize ( new Vector2(77, 3) );
		buttImgSize = MenuBarGUI.GetAspAdjustedSize ( new Vector2(279, 179) );
		textHeadlineOffset = MenuBarGUI.GetAspAdjustedSize ( new Vector2(355, 12) );
		textOffset = MenuBarGUI.GetAspAdjustedSize ( new Vector2(350, 55) );
		textSize = MenuBarGUI.GetAspAdjustedSize ( new Vector2(210, 120) );
		scoreTextOffset = MenuBarGUI.GetAspAdjustedSize ( new Vector2(100, 145) );
		
		changePageButtRect = MenuBarGUI.GetAspAdjustedRect(new Rect(714 , 678, 310, 90));
		
	}
	
	/// <summary>
	/// Changes only the alpha of GUI.color and keeps its RGB tint.
	/// </summary>
	private static void SetGUIAlpha(float alpha){
		Color col = GUI.color;
		col.a = alpha;
		GUI.color = col;
	}
	
	/// <summary>
	/// While doLoad is set, only the full-screen loading texture is drawn. Otherwise this advances
	/// the slide, draws the background and the three slot buttons with their contents, and draws
	/// the page button.
	/// </summary>
	public virtual void OnGUI(){

		if(doLoad){
			GUI.depth = 1;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), loadBcg, ScaleMode.StretchToFill, true);
		}
		else{
			GUI.depth = 100;
			
			//calc guiOffset
			if(movingState == 1){
				// The step is added only on Repaint because OnGUI runs several times per frame,
				// once for layout and once for each input event.
				if (Event.current.type == EventType.Repaint) curMoveTrackPerc += (Time.deltaTime * guiMoveSpeed);
				curXOffset = Mathf.Lerp(maxOffscreenXOffset,0, curMoveTrackPerc);
				// The exact compare works because Lerp with t clamped to 1 returns the end value
				// exactly.
				if(curXOffset == 0){
					if(CurrWeaponHasGL()) MessageSystem.ShowMessage("Note: grenade launcher attachments are not available at these firing ranges.", 6); 
					isActive = true;
					MenuBarGUI.ignoreGUIbarClicks = false;
					movingState = 0;
				}
			}
			else if(movingState == 2){
				if (Event.current.type == EventType.Repaint) curMoveTrackPerc += (Time.deltaTime * guiMoveSpeed);
				curXOffset = Mathf.Lerp(0, maxOffscreenXOffset, curMoveTrackPerc);
				if(curXOffset == maxOffscreenXOffset){
					isActive = false;
					MenuBarGUI.ignoreGUIbarClicks  = false;
					movingState = 0;
					
					// Disabling stops OnGUI until MoveGUIIn re-enables it; returning skips drawing
					// this pass.
					this.enabled = false;
					
					return;
				}
			}
			
			if(!isActive) return;
						
			// Slots are stacked downward with a gap of buttYOffset, and each is shifted by its
			// page-slide offset plus the screen slide.
			Rect buttCalcRect1 = new Rect ( mapsMoveXOffs[0] + buttRect.x + curXOffset, buttRect.y, buttRect.width, buttRect.height);
			Rect buttCalcRect2 = new Rect ( mapsMoveXOffs[1] + buttRect.x + curXOffset, buttRect.y + buttYOffset + buttRect.height, buttRect.width, buttRect.height);
			Rect buttCalcRect3 = new Rect ( mapsMoveXOffs[2] + buttRect.x + curXOffset, buttRect.y + 2*(buttYOffset + buttRect.height), buttRect.width, buttRect.height);
			
			//bg
			GUI.DrawTexture(new Rect(mapBcgRect.x + curXOffset, mapBcgRect.y, mapBcgRect.width, mapBcgRect.height), mapBcg, ScaleMode.StretchToFill, true);
			
			// map 1
			if(GUI.Button (buttCalcRect1, "", ButtStyle)){
				//if this was downloaded but not bought -> show message and do nothing
				if(shownMapsResourceStateArrayIdx[0] >= 0 && !shownMapBought[0]){
					// Checks run in order: not bought, then not downloaded, then the factory lock
					// for slot 0. Only a click that passes them all loads.
					MessageSystem.ShowMessage(mapNotBoughtText, 4);
				}
				else if(shownMapsResourceStateArrayIdx[0] >= 0 && !shownMapDownloaded[0]){
					MessageSystem.ShowMessage(mapNotDowloadedText, 4);
				}
				//factory hidden at start
				else if(shownMapsArrayIdx[0] == 3 && PlayerPrefs.GetInt("CareerFactoryUnlocked", 0) == 0){
					// Level 3 appears only in slot 0 on page 2, and stays blocked until
					// CareerFactoryUnlocked is nonzero.
					MessageSystem.ShowMessage("Accomplish career mode orders to unlock.", 4);
				}
				else{
					if(persDataHolderScript == null) persDataHolderScript = GameObject.Find("Pers Data Holder").GetComponent(typeof(PersDataHolder)) as PersDataHolder;
					// Sets the level for the next scene and adds one to its run counter, keyed by
					// level index, for example "CareerRunCountLevel0".
					persDataHolderScript.curLevel = Levels[shownMapsArrayIdx[0]];
					PlayerPrefs.SetInt("CareerRunCountLevel" + shownMapsArrayIdx[0], PlayerPrefs.GetInt("CareerRunCountLevel" + shownMapsArrayIdx[0], 0)+1);
					
					// The scene is not loaded here; Update picks up doLoad on a later frame.
					doLoad = true;
					MenuBarGUIScript.FadeOutMusic();		
					
					MessageSystem.HideCurrMessageInst();
					WeaponListScript.PlayClickSound();
				}
			}
			// map 2
			if(GUI.Button (buttCalcRect2, "", ButtStyle)){
				//if this was downloaded but not bought -> show message and do nothing
				if(shownMapsResourceStateArrayIdx[1] >= 0 && !shownMapBought[1]){
					MessageSystem.ShowMessage(mapNotBoughtText, 4);
				}
				else if(shownMapsResourceStateArrayIdx[1] >= 0 && !shownMapDownloaded[1]){
					MessageSystem.ShowMessage(mapNotDowloadedText, 4);
				}
				else{
					if(persDataHolderScript == null) persDataHolderScript = GameObject.Find("Pers Data Holder").GetComponent(typeof(PersDataHolder)) as PersDataHolder;
					persDataHolderScript.curLevel = Levels[shownMapsArrayIdx[1]];
					PlayerPrefs.SetInt("CareerRunCountLevel" + shownMapsArrayIdx[1], PlayerPrefs.GetInt("CareerRunCountLevel" + shownMapsArrayIdx[1], 0)+1);

					doLoad = true;
					MenuBarGUIScript.FadeOutMusic();	
					
					MessageSystem.HideCurrMessageInst();
					WeaponListScript.PlayClickSound();						
				}
			}
			// map 3
			if(!Menu.BoughtPackages[1] && !MenuBarGUI.debugAllFRAvailable) SetGUIAlpha(0.3f);

			if(GUI.Button (buttCalcRect3, "", ButtStyle)){
				//if this was downloaded but not bought -> show message and do nothing
				if(shownMapsResourceStateArrayIdx[2] >= 0 && !shownMapBought[2]){
					MessageSystem.ShowMessage(mapNotBoughtText, 4);
				}
				else if(shownMapsResourceStateArrayIdx[2] >= 0 && !shownMapDownloaded[2]){
					MessageSystem.ShowMessage(mapNotDowloadedText, 4);
				}
				else{
					if(persDataHolderScript == null) persDataHolderScript = GameObject.Find("Pers Data Holder").GetComponent(typeof(PersDataHolder)) as PersDataHolder;
				
					//if anything is bought -> start, else do nothing
					if(Menu.BoughtPackages[1] || MenuBarGUI.debugAllFRAvailable){ 
						persDataHolderScript.curLevel = Levels[shownMapsArrayIdx[2]];
						PlayerPrefs.SetInt("CareerRunCountLevel" + shownMapsArrayIdx[2], PlayerPrefs.GetInt("CareerRunCountLevel" + shownMapsArrayIdx[2], 0)+1);

						doLoad = true;
						MenuBarGUIScript.FadeOutMusic();
						MessageSystem.HideCurrMessageInst();
					}

					WeaponListScript.PlayClickSound();
				}
			}
			// Restores full alpha so the dimming of slot 3 does not carry into later drawing.
			SetGUIAlpha(1f);
			
			//draw maps with offs depending on scroll state
			if((!FactoryUnlocked && shownMapsArrayIdx[0] == 3) || (shownMapsResourceStateArrayIdx[0] >= 0 && ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[0]] != resourceState.RES_STATE_PRESENT_BOUGHT && ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[0]] != resourceState.RES_STATE_INTEGRAL))
				mapButtContentAlpha = .3f;
			else
				mapButtContentAlpha = 1f;
			
			// Slot 0 is dimmed when it shows the locked factory level, or when its asset is
			// neither present-and-bought nor integral.
			SetGUIAlpha(mapButtContentAlpha);
			GUI.DrawTexture(new Rect(buttCalcRect1.x+buttImgOffs.x, buttCalcRect1.y + buttImgOffs.y, buttImgSize.x, buttImgSize.y), buttonImages[shownMapsArrayIdx[0]], ScaleMode.StretchToFill, true);
			GUI.Label ( new Rect(buttCalcRect1.x + textHeadlineOffset.x, buttCalcRect1.y + textHeadlineOffset.y, 500, 500), headlineButtonTexts[shownMapsArrayIdx[0]], textHeadlineStyle);
			GUI.Label ( new Rect(buttCalcRect1.x + textOffset.x, buttCalcRect1.y + textOffset.y, textSize.x, textSize.y), descButtonTexts[shownMapsArrayIdx[0]], textStyle);

			// Personal-best text gets a drop shadow: a black copy 1 px down and right, then white
			// on top. Setting GUI.color resets alpha, so SetGUIAlpha is applied again after each
			// change.
			GUI.color = Color.black;
			SetGUIAlpha(mapButtContentAlpha);
			GUI.Label (new Rect(buttCalcRect1.x + scoreTextOffset.x+1, buttCalcRect1.y + scoreTextOffset.y+1, textSize.x, textSize.y), "Personal best: " + MenuBarGUI.bestScore[shownMapsArrayIdx[0]], textStyle);
			
			GUI.color = Color.white;
			SetGUIAlpha(mapButtContentAlpha);
			GUI.Label (new Rect(buttCalcRect1.x + scoreTextOffset.x, buttCalcRect1.y + scoreTextOffset.y, textSize.x, textSize.y), "Personal best: " + MenuBarGUI.bestScore[shownMapsArrayIdx[0]], textStyle);
			
			// map 2
			if(shownMapsArrayIdx[1] > -1){
				// Slots 1 and 2 are drawn only when they hold a level; here dimming depends only
				// on the bought flag.
				if(shownMapsResourceStateArrayIdx[1] >= 0 && !shownMapBought[1])
					mapButtContentAlpha = .3f;
				else
					mapButtContentAlpha = 1f;
					
				SetGUIAlpha(mapButtContentAlpha);
				GUI.DrawTexture(new Rect(buttCalcRect2.x+buttImgOffs.x, buttCalcRect2.y + buttImgOffs.y, buttImgSize.x, buttImgSize.y), buttonImages[shownMapsArrayIdx[1]], ScaleMode.StretchToFill, true);
				GUI.Label ( new Rect(buttCalcRect2.x + textHeadlineOffset.x, buttCalcRect2.y + textHeadlineOffset.y, 500, 500), headlineButtonTexts[shownMapsArrayIdx[1]], textHeadlineStyle);
				GUI.Label ( new Rect(buttCalcRect2.x + textOffset.x, buttCalcRect2.y + textOffset.y, textSize.x, textSize.y), descButtonTexts[shownMapsArrayIdx[1]], textStyle);
				
				GUI.color = Color.black;
				SetGUIAlpha(mapButtContentAlpha);
				GUI.Label (new Rect(buttCalcRect2.x + scoreTextOffset.x+1, buttCalcRect2.y + scoreTextOffset.y+1, textSize.x, textSize.y), "Personal best: " + MenuBarGUI.bestScore[shownMapsArrayIdx[1]], textStyle);
				
				GUI.color = Color.white;
				SetGUIAlpha(mapButtContentAlpha);
				GUI.Label (new Rect(buttCalcRect2.x + scoreTextOffset.x, buttCalcRect2.y + scoreTextOffset.y, textSize.x, textSize.y), "Personal best: " + MenuBarGUI.bestScore[shownMapsArrayIdx[1]], textStyle);
			}
			
			// map 3
			if(shownMapsArrayIdx[2] > -1){
				if(shownMapsResourceStateArrayIdx[2] >= 0 && !shownMapBought[2])
					mapButtContentAlpha = .3f;
				else
					mapButtContentAlpha = 1f;
					
				GUI.color = Color.white;
				SetGUIAlpha(mapButtContentAlpha);
				GUI.DrawTexture(new Rect(buttCalcRect3.x+buttImgOffs.x, buttCalcRect3.y + buttImgOffs.y, buttImgSize.x, buttImgSize.y), buttonImages[shownMapsArrayIdx[2]], ScaleMode.StretchToFill, true);
				GUI.Label ( new Rect(buttCalcRect3.x + textHeadlineOffset.x, buttCalcRect3.y + textHeadlineOffset.y, 500, 500), headlineButtonTexts[shownMapsArrayIdx[2]], textHeadlineStyle);
				GUI.Label ( new Rect(buttCalcRect3.x + textOffset.x, buttCalcRect3.y + textOffset.y, textSize.x, textSize.y), descButtonTexts[shownMapsArrayIdx[2]], textStyle);
				
				GUI.color = Color.black;
				SetGUIAlpha(mapButtContentAlpha);
				GUI.Label (new Rect(buttCalcRect3.x + scoreTextOffset.x+1, buttCalcRect3.y + scoreTextOffset.y+1, textSize.x, textSize.y), "Personal best: " + MenuBarGUI.bestScore[shownMapsArrayIdx[2]], textStyle);
				
				GUI.color = Color.white;
				SetGUIAlpha(mapButtContentAlpha);
				GUI.Label (new Rect(buttCalcRect3.x + scoreTextOffset.x, buttCalcRect3.y + scoreTextOffset.y, textSize.x, textSize.y), "Personal best: " + MenuBarGUI.bestScore[shownMapsArrayIdx[2]], textStyle);
			}
			// draw button for changing maps...
			SetGUIAlpha(1f);
						
			// The page button works only when neither the screen slide nor a page slide is
			// running, so ChangeMaps runs never overlap.
			if(movingState == 0 && mapsSlidingState == 0 && GUI.Button(changePageButtRect, "", moreMapsButtStyle)){
				StartCoroutine(ChangeMaps());				
			}
				
		}
	}

	
	/// <summary>
	/// Compares the first four attachShowNames entries with four fixed launcher names. curWeapon
	/// must be set, as MoveGUIIn does, and must have at least four entries.
	/// </summary>
	public virtual bool CurrWeaponHasGL(){
		for(int i = 0; i < 4; i++){
			if(curWeapon.attachShowNames[i] == "GP-25"
			|| curWeapon.attachShowNames[i] == "M203" 
			|| curWeapon.attachShowNames[i] == "EGLM" 
			|| curWeapon.attachShowNames[i] == "XM320"
			){
				return true;
			}
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Page 2 fills slot 0 with level 3 and empties the others; page 1 shows levels 0 to 2. Bought
	/// means present-bought, missing-bought or integral. Downloaded means present-bought,
	/// present-not-bought or integral. A missing-bought asset is therefore bought but not
	/// downloaded, and a click on it shows the download message.
	/// </summary>
	public virtual void RefreshMapContent(){
		//map 1
		if(currentMapPage == 2){
			shownMapsResourceStateArrayIdx[0] = AssetLoading.GetAssetIdxForName("Ruins95");
			
			shownMapsResourceStateArrayIdx[1] = -1;
			shownMapsResourceStateArrayIdx[2] = -1;
			
			shownMapsArrayIdx[0] = 3;
			shownMapsArrayIdx[1] = -1;
			shownMapsArrayIdx[2] = -1;
		}
		else{
			shownMapsResourceStateArrayIdx[0] = AssetLoading.GetAssetIdxForName("Desert95"); //desert
			shownMapsResourceStateArrayIdx[1] = AssetLoading.GetAssetIdxForName("Tajikistan95");
			shownMapsResourceStateArrayIdx[2] = AssetLoading.GetAssetIdxForName("Hangar95"); //hangar
			
			
			shownMapsArrayIdx[0] = 0;
			shownMapsArrayIdx[1] = 1;
			shownMapsArrayIdx[2] = 2;
		}
		
		for(int i = 0; i < 3; i++){
			// Empty slots (-1) keep their earlier bought and downloaded flags.
			if(shownMapsArrayIdx[i] >= 0) {
				if (  ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[i]] != resourceState.RES_STATE_PRESENT_BOUGHT  && ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[i]] != resourceState.RES_STATE_MISSING_BOUGHT  && ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[i]] != resourceState.RES_STATE_INTEGRAL ){
					this.shownMapBought[i] = false;
				}
				else {
					this.shownMapBought[i] = true;
				}
				
				if (  ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[i]] != resourceState.RES_STATE_PRESENT_BOUGHT  && ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[i]] != resourceState.RES_STATE_PRESENT_NOT_BOUGHT && ResourceManager.resourceItems[shownMapsResourceStateArrayIdx[i]] != resourceState.RES_STATE_INTEGRAL ){
					this.shownMapDownloaded[i] = false;
				}
				else {
					this.shownMapDownloaded[i] = true;
				}
			}
		}
		
		// Mirrors the pref into FactoryUnlocked for the dimming check in OnGUI.
		if(PlayerPrefs.GetInt("CareerFactoryUnlocked", 0) == 0) FactoryUnlocked = false;
		else FactoryUnlocked = true;
	}
	
	/// <summary>
	/// Going to page 2, all three buttons slide off left, 0.1 s apart. After all three finish,
	/// content refreshes and slot 0 slides back in. Going to page 1 reverses this. mapsSlidingState
	/// stays nonzero throughout, and the page is saved only when the run ends.
	/// </summary>
	public virtual IEnumerator ChangeMaps(){
		
		if(currentMapPage == 1){
			mapsSlidingState = 1;
			// The page is switched before RefreshMapContent so the refresh loads the new page's
			// slots.
			currentMapPage = 2;
			mapsInPos = 0;
			
			pageButtText = "MORE MAPS";
			
			StartCoroutine(MoveMap(0, true, 0.0f));
			StartCoroutine(MoveMap(1, true, 0.1f));
			StartCoroutine(MoveMap(2, true, 0.2f));

			while(mapsInPos < 3){
				yield return null;
			}
			
			mapsInPos = 0;
			
			RefreshMapContent();

			StartCoroutine(MoveMap(0, false, 0.0f));
			
			while(mapsInPos < 1 ){
				yield return null;
			}
		}
		else{
			currentMapPage = 1;
			mapsSlidingState = 2;
			
			pageButtText = "MORE MAPS";
			mapsInPos = 0;
			
			StartCoroutine(MoveMap(0, true, 0.0f));
			while(mapsInPos < 1){
				yield return null;
			}
			
			mapsInPos = 0;
			RefreshMapContent();

			StartCoroutine(MoveMap(0, false, 0.0f));
			StartCoroutine(MoveMap(1, false, 0.1f));
			StartCoroutine(MoveMap(2, false, 0.2f));
						
			while(mapsInPos < 3){
				yield return null;
			}

		}
		
		PlayerPrefs.SetInt("MapScreenCurrPage", currentMapPage);
		mapsSlidingState = 0;
	} 
	
	/// <summary>
	/// After the delay, this shifts one slot's offset by mapSlideSpeed * deltaTime each frame. It
	/// then snaps to the exact end value and counts itself done in mapsInPos. With buttRect x 30
	/// and width 580 at 1024 wide, the left target is -610; at 3000 px/s and 60 fps that takes
	/// about 13 frames.
	/// </summary>
	public virtual IEnumerator MoveMap(int mapIdx, bool toLeft, float delay){
		if(delay > 0) yield return new WaitForSeconds(delay);
		
		if(toLeft){
			while(mapsMoveXOffs[mapIdx] > -buttRect.x - buttRect.width){
				// The int cast drops the fraction of each step.
				mapsMoveXOffs[mapIdx] = (int)(mapsMoveXOffs[mapIdx] - mapSlideSpeed * Time.deltaTime);
				yield return null;
			}
			mapsMoveXOffs[mapIdx] = (int)(-buttRect.x - buttRect.width);
		}
		else{
			// The loop stops before a step would pass 0, and the offset then snaps to 0.
			while(mapsMoveXOffs[mapIdx] + (mapSlideSpeed * Time.deltaTime) < 0){
				mapsMoveXOffs[mapIdx] = (int)(mapsMoveXOffs[mapIdx] + mapSlideSpeed * Time.deltaTime);
				yield return null;
			}
			mapsMoveXOffs[mapIdx] = 0;
		}

		mapsInPos++;
	}
	
	/// <summary>
	/// Adds one to the use counter of the selected weapon, keyed by its asset index, and updates
	/// the static load flags before loading scene index 1. isLoading is not cleared anywhere in
	/// this class.
	/// </summary>
	public virtual void LoadSR(){
		if(isLoading) return;
		isLoading = true;
		
		int idx = AssetLoading.GetAssetIdxForName(persDataHolderScript.selectedWeaponName);
		PlayerPrefs.SetInt("CareerUseCountWeapon"+idx, PlayerPrefs.GetInt("CareerUseCountWeapon"+idx, 0)+1);
		PersDataHolder.levelLoadings++;
		PersDataHolder.isLoadingLvlNum = 1;
		PersDataHolder.isCareerTask = false;
		
		Application.LoadLevel(1);		
	}
}
