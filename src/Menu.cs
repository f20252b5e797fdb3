/*
 * Shows a scrollable, sliding weapon menu drawn with Unity's immediate-mode GUI, with weapons
 * grouped under family toggler rows that collapse or expand their members. Weapons live in the
 * static mainWeaponList. SortWeaponList copies them into mainWeaponListSorted by SortIdx, and
 * InitShownWeaponsList filters that sorted array into shownWeapArrIdx, which OnGUI walks row by
 * row. Update turns mouse drags into a clamped vertical offset with inertia. OnGUI slides the
 * panel in or out, records which row button was pressed, and on mouse-up opens the info screen or
 * the weapon map, or toggles a family. Purchase state comes from BoughtPackages, stored in
 * PlayerPrefs, and from ResourceManager.resourceItems, which OnGUI rechecks for each drawn weapon.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Menu : MonoBehaviour {
	public bool dontShowBottomCroppedTile;
	public Texture2D cropBlackTile;
	public bool debugForceBought;
	public bool hideNonOwnedPackagesExcOne = true;
	
	/// <summary>
	/// Static initializers run in textual order, so this 200 is set before the two arrays below are
	/// sized from it; every per-weapon array here shares this capacity.
	/// </summary>
	[NonSerialized]
	public static int maxWeaponInList = 200;
	
	/// <summary>
	/// Unsorted master list; SortWeaponList reads only its first weaponsInListCount entries, while
	/// the other loops scan the whole array and skip nulls.
	/// </summary>
	[NonSerialized]
	public static WeaponDef[] mainWeaponList = new WeaponDef[maxWeaponInList];
	
	/// <summary>
	/// Filled by SortWeaponList in ascending SortIdx order; shownWeapArrIdx and selectedWeaponIdx
	/// hold indices into this array, not into mainWeaponList.
	/// </summary>
	[NonSerialized]
	public static WeaponDef[] mainWeaponListSorted = new WeaponDef[maxWeaponInList];
	
	[NonSerialized]
	public static bool allBoughtWhenInEditor;
	private Vector2 weaponListMenuPos;
	private Vector2 weaponListMenuBackSize;
	private Vector2 weaponListMenuAchievSize;
	private Vector2 weaponListMenuOptSize;
	private Vector2 weaponListMenuHelpSize;
	private Vector2 weaponListWeaponASize;
	private Vector2 weaponListWeaponBSize;
	private Vector2 weaponListWeaponCSize;
	private Vector2 weaponListWeaponImageSize;
	private Vector2 weaponListWeaponImageOffs;
	private Vector2 weaponListWeaponNameOffs;
	private Vector2 weaponListWeaponDescOffs;
	private Vector2 weaponListWeaponNumOffs;
	/// <summary>
	/// Screen rectangle of the scrolling list area after aspect adjustment; its y is the top of the
	/// first row and its height sets how far the list may scroll.
	/// </summary>
	public Rect weaponListWeaponButtsCrop;
	private Vector2 weaponListFamilyTogglerOffs;
	public Texture2D weaponImage;
	public GUIStyle myTextStyle;
	public GUIStyle myWeapLeftSideButtonStyle;
	public GUIStyle myWeapButtonStyle;
	public GUIStyle myWeapLeftSideOffsButtonStyle;
	public GUIStyle myWeap2ButtonStyle;
	public GUIStyle myWeap3ButtonStyle;
	public GUIStyle myShootRangeOKButtonStyle;
	public GUIStyle myShootRangeBuyButtonStyle;
	public GUIStyle myShootRangeToDownloadButtonStyle;
	public GUIStyle myFamilyTogglerButtonStyle;
	public GUIStyle myFamilyTogglerTextStyle;
	public GUIStyle myWeapNameSmallTextStyle;
	public GUIStyle myWeapNameTextStyle;
	public GUIStyle myWeapDescTextStyle;
	public GUIStyle myWeapNumTextStyle;
	public GUIStyle myTogglerButtonStyle;
	public GUIStyle myTogglerOpenButtonStyle;
	public GUIStyle myToggler2ButtonStyle;
	public GUIStyle myToggler3ButtonStyle;
	public bool isAnyGroupOpen;
	private int buttonCount;
	public Vector2 topButtonPos;
	public Vector2 buttSize;
	/// <summary>
	/// Gap added after each row, both when OnGUI lays rows out and when InitShownWeaponsList totals
	/// the list height.
	/// </summary>
	public float buttVertSpacing = 3f;
	/// <summary>
	/// Vertical scroll of the list, kept by ClampDrag between (crop height minus list height) and
	/// 0.
	/// </summary>
	public float currYDragOffset;
	private Vector3 lastMousePos;
	private float yDragMultipl = 100f;
	/// <summary>
	/// Last drag speed per frame, clamped to plus or minus maxYRollSpeed; after release it keeps
	/// scrolling and decays to zero, and row presses are ignored until it is zero.
	/// </summary>
	private float storedDelta;
	private float storedDeltaReducMultipl = 10f;
	private float maxYRollSpeed = 65f;
	private bool isDragging;
	private int currButtHeld = -1;
	/// <summary>
	/// Slot index into shownWeapArrIdx of the row whose info or header button is held, or -1; acted
	/// on at mouse-up.
	/// </summary>
	private int lastButtonInfoPressed = -1;
	/// <summary>
	/// Same for the shooting-range button at the right end of a row.
	/// </summary>
	private int lastButtonGoShootPressed = -1;
	/// <summary>
	/// Set right after a click is handled and cleared 0.1 seconds later by ResetClickFlag, so the
	/// same mouse-up cannot fire a second action.
	/// </summary>
	private bool ignoreClicks;
	/// <summary>
	/// Start or end point of the slide: plus or minus Screen.width, depending on the side.
	/// </summary>
	private float maxOffscreenXOffset;
	private float curXOffset;
	/// <summary>
	/// 0 means idle, 1 sliding in from maxOffscreenXOffset to 0, 2 sliding out from 0 to
	/// maxOffscreenXOffset; row buttons react only at 0.
	/// </summary>
	private int movingState;
	private float guiMoveSpeed = 2.5f;
	/// <summary>
	/// Lerp factor of the slide, advanced once per repaint.
	/// </summary>
	private float curMoveTrackPerc;
	public WeaponInfo weaponInfoScript;
	public WeaponMap weaponMapScript;
	public IntroMenu introScreenScript;
	public FontRefs fontRefScript;
	public PersDataHolder persDataHolderScript;
	public ResourceManager resourceManagerScript;
	public bool isActive;
	public AudioClip clickSound;
	/// <summary>
	/// Total height of all shown rows including spacing, summed by InitShownWeaponsList and used by
	/// ClampDrag.
	/// </summary>
	private float curButtFieldHeight;
	/// <summary>
	/// Number of filled entries in mainWeaponList; reset to 0 in Start and on every level load.
	/// </summary>
	[NonSerialized]
	public static int weaponsInListCount;
	[NonSerialized]
	public static int weaponsNoToggleInListCount;
	[NonSerialized]
	public static int weaponsListCountPack1;
	[NonSerialized]
	public static bool weaponListSorted;
	/// <summary>
	/// Maps each visible slot to an index in mainWeaponListSorted; only the first totalShownSlots
	/// entries are meaningful, and the rest are 0.
	/// </summary>
	public int[] shownWeapArrIdx = new int[maxWeaponInList];
	[NonSerialized]
	public static int selectedWeaponIdx;
	[NonSerialized]
	public static int familyTogglersCount;
	/// <summary>
	/// Count of shown non-toggler weapons, printed as the denominator of each row's "n/total"
	/// label.
	/// </summary>
	private int totalShownWeapons;
	/// <summary>
	/// Number of rows OnGUI draws, togglers included.
	/// </summary>
	private int totalShownSlots;
	private bool waitingForITunesReply;
	private GUIStyle curHeaderStyle;
	private GUIStyle curWeapStyle;
	private GUIStyle curSRStyle;
	private float buttonHeight;
	private float currPosY;
	/// <summary>
	/// Once more outline textures than this are loaded, rows scrolled above the list area release
	/// theirs.
	/// </summary>
	public int maxWeapOutlinesToKeepInMem;
	private int weaponOutlinesInMemory;
	/// <summary>
	/// Requests Resources.UnloadUnusedAssets on the next GUI pass in which the list is at rest.
	/// </summary>
	private bool forceGCDump;
	private bool FBmessageShown;
	/// <summary>
	/// Indexed by package number; GetBoughtFromOffline fills entries 1 to 10 and
	/// SetWeaponsBoughtFlag reads 1 to 9.
	/// </summary>
	[NonSerialized]
	public static bool[] BoughtPackages = new bool[11];
	[NonSerialized]
	public static menuStates menuState = menuStates.WEAPON_LIST;
	/// <summary>
	/// While true, OnGUI recomputes FamilyHasBoughtItemFlag for each toggler it draws; the flag is
	/// cleared at the end of every OnGUI pass.
	/// </summary>
	private bool refreshFamilyParentsHasBoughtItemFlag;
	public GameObject androidInappMan;
	public bool collapseWeaponListEnabled = true;
	public sortWeapAvailability sortShowAvail = sortWeapAvailability.SORT_AV_ALL;
	public sortWeapType sortShowType = sortWeapType.SORT_TYPE_ALL;
	/// <summary>
	/// Alpha used to dim rows whose content is not bought or not present.
	/// </summary>
	public float unboughtItemsAlpha = 0.6f;
	public virtual void PlayClickSound() {
		if (!PersDataHolder.SFXEnabled) 
		{
			return;
		}
		this.audio.PlayOneShot(this.clickSound);
	}

	/// <summary>
	/// Clears the weapon count on each level load, so mainWeaponList must be filled again before
	/// sorting or listing.
	/// </summary>
	public virtual void OnLevelWasLoaded(int level) {
		weaponsInListCount = 0;
	}

	/// <summary>
	/// Runs as a coroutine. It resets the slot map, waits 0.2 seconds, then looks up sibling
	/// components, sizes the GUI and collapses all families. Finally it disables itself, so Update
	/// and OnGUI stay idle until MoveGUIIn enables the menu.
	/// </summary>
	public virtual IEnumerator Start() {
		shownWeapArrIdx = new int[maxWeaponInList];
		weaponsInListCount = 0;
		yield return new WaitForSeconds(0.2f);
		this.weaponInfoScript = (WeaponInfo)this.GetComponent(typeof(WeaponInfo));
		this.weaponMapScript = (WeaponMap)this.GetComponent(typeof(WeaponMap));
		this.introScreenScript = (IntroMenu)this.GetComponent(typeof(IntroMenu));
		this.fontRefScript = (FontRefs)this.GetComponent(typeof(FontRefs));
		this.persDataHolderScript = ((PersDataHolder)GameObject.Find("Pers Data Holder").GetComponent(typeof(PersDataHolder)));
		this.resourceManagerScript = (ResourceManager)this.GetComponent(typeof(ResourceManager));
		this.maxOffscreenXOffset = 0 - Screen.width;
		this.SetGUI();
		// Starts collapsed: every family toggler and its members get isFamilyHidden true, then the
		// shown list is rebuilt.
		StartCoroutine_Auto(this.ToggleAllFamilyGroups(true));
		if (this.debugForceBought) {
			this.SetBought(1);
		}
		this.enabled = false;
	}

	/// <summary>
	/// Converts fixed layout numbers into screen units through MenuBarGUI's aspect helpers and
	/// picks fonts; InitShownWeaponsList reads the row sizes set here, so this must run before it.
	/// </summary>
	public virtual void SetGUI() {
		this.myWeapDescTextStyle.font = this.fontRefScript.GetProperFont(this.fontRefScript.fontMedium1024);
		this.myWeapNumTextStyle.font = this.fontRefScript.GetProperFont(this.fontRefScript.fontSmall1024);
		this.myWeapNameSmallTextStyle.font = this.fontRefScript.GetProperFont(this.fontRefScript.fontSemiMedium1024);
		this.weaponListWeaponASize = MenuBarGUI.GetAspAdjustedSize(new Vector2(69f, 179f));
		this.weaponListWeaponBSize = MenuBarGUI.GetAspAdjustedSize(new Vector2(821f, 179f));
		this.weaponListWeaponCSize = MenuBarGUI.GetAspAdjustedSize(new Vector2(70f, 179f));
		this.weaponListWeaponButtsCrop = MenuBarGUI.GetAspAdjustedRect(new Rect(28f, 153f, 965f, 545f));
		this.buttVertSpacing = MenuBarGUI.GetAspAdjustedDist(3);
		this.weaponListWeaponImageSize = MenuBarGUI.GetAspAdjustedSize(new Vector2(400f, 180f));
		this.weaponListWeaponImageOffs = MenuBarGUI.GetAspAdjustedSize(new Vector2(33f, 0f));
		this.weaponListWeaponNameOffs = MenuBarGUI.GetAspAdjustedSize(new Vector2(858f, 67f));
		this.weaponListWeaponDescOffs = MenuBarGUI.GetAspAdjustedSize(new Vector2(858f, 125f));
		this.weaponListWeaponNumOffs = MenuBarGUI.GetAspAdjustedSize(new Vector2(858f, 153f));
		this.weaponListFamilyTogglerOffs = MenuBarGUI.GetAspAdjustedSize(new Vector2(160f, 30f));
		this.myWeapNameTextStyle.font = this.fontRefScript.GetProperFont(this.fontRefScript.fontLarge1024);
		this.myFamilyTogglerTextStyle.font = this.fontRefScript.GetProperFont(this.fontRefScript.fontLarge1024);
	}

	/// <summary>
	/// Slides this menu out to the left while the intro menu slides in.
	/// </summary>
	public virtual void ReturnToIntro() {
		IntroMenu.isActive = true;
		this.MoveGUIOut(true);
		this.introScreenScript.MoveGUIIn(false);
	}

	/// <summary>
	/// Enables the component and starts a slide-in from the given side. For example, with fromRight
	/// on a 1280-wide screen, curXOffset starts at 1280 and OnGUI eases it to 0. Menu bar clicks
	/// stay blocked until the slide ends.
	/// </summary>
	public virtual void MoveGUIIn(bool fromRight) {
		this.enabled = true;
		menuState = menuStates.WEAPON_LIST;
		this.isActive = true;
		MenuBarGUI.ignoreGUIbarClicks = true;
		this.movingState = 1;
		if (fromRight) {
			this.maxOffscreenXOffset = Screen.width;
		}
		else {
			this.maxOffscreenXOffset = 0 - Screen.width;
		}
		this.curXOffset = this.maxOffscreenXOffset;
		this.curMoveTrackPerc = 0f;
		this.refreshFamilyParentsHasBoughtItemFlag = true;
	}

	/// <summary>
	/// Starts a slide-out; OnGUI disables the component once the offset reaches
	/// maxOffscreenXOffset.
	/// </summary>
	public virtual void MoveGUIOut(bool toRight) {
		this.movingState = 2;
		MenuBarGUI.ignoreGUIbarClicks = true;
		this.curXOffset = 0f;
		if (toRight) {
			this.maxOffscreenXOffset = Screen.width;
		}
		else {
			this.maxOffscreenXOffset = 0 - Screen.width;
		}
		this.curMoveTrackPerc = 0f;
	}

	public virtual void Update() {
		// Positive when the pointer moved down since the last frame, because Input.mousePosition
		// grows upward; it is computed before the active check but used only while active.
		float curDelta = this.lastMousePos.y - Input.mousePosition.y;
		if (!this.isActive) {
			return;
		}
		if (Input.GetMouseButton(0) && !MenuBarGUI.overlayActive) {
			// lastMousePos is zero right after a press, so the first held frame only records the
			// position.
			if (this.lastMousePos != Vector3.zero) {
				// A drag starts only after the pointer moves a screen-scaled threshold. 2500 /
				// Screen.height is integer division, so the threshold is 2 on a 1080-pixel screen
				// and 3 on a 640-pixel one. Once dragging, every move counts.
				if (this.isDragging || Vector3.Distance(this.lastMousePos, Input.mousePosition) >= (2500 / Screen.height)) {
					this.currYDragOffset += curDelta;
					this.ClampDrag();
					this.storedDelta = Mathf.Clamp(curDelta, -this.maxYRollSpeed, this.maxYRollSpeed);
				}
			}
			this.lastMousePos = Input.mousePosition;
			// isDragging turns on only after a movement has been stored, and it also blocks row
			// presses in OnGUI.
			if (this.storedDelta != 0f) {
				this.isDragging = true;
			}
		}
		else {
			// After release, the stored speed decays toward zero by storedDeltaReducMultipl per
			// second and keeps moving the list; a release at 30 takes 3 seconds to stop.
			// isDragging clears once the speed is zero.
			this.lastMousePos = Vector3.zero;
			if (this.storedDelta != 0f) {
				if (this.storedDelta < 0f) {
					this.storedDelta += (Time.deltaTime * this.storedDeltaReducMultipl);
					this.storedDelta = Mathf.Min(0f, this.storedDelta);
				}
				else {
					this.storedDelta -= (Time.deltaTime * this.storedDeltaReducMultipl);
					this.storedDelta = Mathf.Max(0f, this.storedDelta);
				}
				this.currYDragOffset += this.storedDelta;
				this.ClampDrag();
			}
			else {
				this.isDragging = false;
			}
		}
	}

	/// <summary>
	/// Keeps the offset between the crop height minus the list height and 0; a crop height of 545
	/// with a list height of 1000 allows -455 to 0. When clamping changes the value, it plays a
	/// click, drops any pressed row and stops the inertia.
	/// </summary>
	public virtual void ClampDrag() {
		float prevYDragoff = this.currYDragOffset;
		float minYDragOff = this.weaponListWeaponButtsCrop.height - this.curButtFieldHeight;
		this.currYDragOffset = Mathf.Clamp(this.currYDragOffset, minYDragOff, 0f);
		if (this.currYDragOffset != prevYDragoff) {
			this.PlayClickSound();
			this.isDragging = false;
			this.lastButtonInfoPressed = -1;
			this.lastButtonGoShootPressed = -1;
			this.storedDelta = 0f;
		}
	}

	/// <summary>
	/// Called through Invoke 0.1 seconds after a click is handled.
	/// </summary>
	public virtual void ResetClickFlag() {
		this.ignoreClicks = false;
	}

	/// <summary>
	/// Makes the next OnGUI pass recompute the bought-item flag of every drawn toggler.
	/// </summary>
	public virtual void RefreshMenuWeaponTogglers() {
		print("refreshing");
		this.refreshFamilyParentsHasBoughtItemFlag = true;
	}

	/// <summary>
	/// Runs for each GUI event. It advances the slide, handles a pending row press on mouse-up,
	/// then lays out the shown rows from currYDragOffset downward. Each row gets three buttons plus
	/// an image and labels, and finally cropBlackTile covers the area above the list.
	/// </summary>
	public virtual void OnGUI() {
		WeaponDef weap = null;
		GUIStyle weapStyle = null;
		GUIStyle headerStyle = null;
		GUIStyle SRStyle = null;
		if (!this.isActive) {
			return;
		}
		// Assets are unloaded only while the list is still, after a row has released its outline.
		if (this.forceGCDump && this.storedDelta == 0f && !this.isDragging) {
			this.forceGCDump = false;
			Resources.UnloadUnusedAssets();
		}
		// Rows per pass equal the slot count from InitShownWeaponsList, so that method must run
		// after any change to filters or families.
		this.buttonCount = this.totalShownSlots;
		GUI.depth = 100;
		this.buttonHeight = 0f;
		this.currPosY = 0f;
		if (this.movingState == 1) {
			// OnGUI runs several times per frame, so the slide advances only on Repaint; at
			// guiMoveSpeed 2.5 it takes about 0.4 seconds. Mathf.Lerp clamps its factor to 1, so
			// the offset lands exactly on 0 and the equality test ends the slide.
			if (Event.current.type == EventType.Repaint) this.curMoveTrackPerc += Time.deltaTime * this.guiMoveSpeed;
			this.curXOffset = Mathf.Lerp(this.maxOffscreenXOffset, 0f, this.curMoveTrackPerc);
			if (this.curXOffset == 0f) {
				MenuBarGUI.ignoreGUIbarClicks = false;
				this.isActive = true;
				this.movingState = 0;
			}
		}
		else {
			if (this.movingState == 2) {
				if (Event.current.type == EventType.Repaint) this.curMoveTrackPerc += Time.deltaTime * this.guiMoveSpeed;
				this.curXOffset = Mathf.Lerp(0f, this.maxOffscreenXOffset, this.curMoveTrackPerc);
				if (this.curXOffset == this.maxOffscreenXOffset) {
					this.isActive = false;
					MenuBarGUI.ignoreGUIbarClicks = false;
					this.movingState = 0;
					this.enabled = false;
					return;
				}
			}
		}
		// A drag cancels any press, so releasing after scrolling opens nothing.
		if (this.isDragging) {
			this.lastButtonInfoPressed = -1;
			this.lastButtonGoShootPressed = -1;
		}
		else {
			// The action fires on mouse-up, after a RepeatButton below recorded the pressed slot
			// on an earlier event.
			if (Event.current.type == EventType.MouseUp && !this.ignoreClicks) {
				if (this.lastButtonInfoPressed != -1 || this.lastButtonGoShootPressed != -1) {
					if (this.lastButtonInfoPressed != -1) {
						this.PlayClickSound();
						// Pressing any part of a toggler row flips its family's hidden flag and
						// rebuilds the shown list.
						if (Menu.mainWeaponListSorted[this.shownWeapArrIdx[this.lastButtonInfoPressed]].isFamilyToggler) {
							this.SetFamilyHiddenFlag(Menu.mainWeaponListSorted[this.shownWeapArrIdx[this.lastButtonInfoPressed]].familyName, !Menu.mainWeaponListSorted[this.shownWeapArrIdx[this.lastButtonInfoPressed]].isFamilyHidden);
							this.InitShownWeaponsList();
						}
						else {
							this.weaponInfoScript.isActive = true;
							// selectedWeaponIdx is an index into mainWeaponListSorted.
							Menu.selectedWeaponIdx = this.shownWeapArrIdx[this.lastButtonInfoPressed];
							this.weaponInfoScript.MoveGUIIn(true);
							this.MoveGUIOut(false);
						}
					}
					else {
						this.PlayClickSound();
						if (Menu.mainWeaponListSorted[this.shownWeapArrIdx[this.lastButtonGoShootPressed]].isFamilyToggler) {
							this.SetFamilyHiddenFlag(Menu.mainWeaponListSorted[this.shownWeapArrIdx[this.lastButtonGoShootPressed]].familyName, !Menu.mainWeaponListSorted[this.shownWeapArrIdx[this.lastButtonGoShootPressed]].isFamilyHidden);
							this.InitShownWeaponsList();
						}
						else {
							Menu.selectedWeaponIdx = this.shownWeapArrIdx[this.lastButtonGoShootPressed];
							// An unbought weapon opens the info screen instead of the range; a
							// bought weapon whose data is still missing only shows a message.
							if (!Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].isBought) {
								this.weaponInfoScript.isActive = true;
								this.weaponInfoScript.MoveGUIIn(true);
								this.MoveGUIOut(false);
							}
							else {
								if (ResourceManager.resourceItems[Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].containedInDataStorageIdx] == resourceState.RES_STATE_MISSING_BOUGHT) {
									MessageSystem.ShowMessage("This weapon has not yet been downloaded", 4f);
								}
								else {
									this.weaponMapScript.isActive = true;
									// The weapon map gets the chosen weapon by its unique name
									// through the persistent data holder.
									this.persDataHolderScript.selectedWeaponName = Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].uniqueName;
									this.weaponMapScript.MoveGUIIn(true);
									this.MoveGUIOut(false);
								}
							}
						}
					}
					this.lastButtonInfoPressed = -1;
					this.lastButtonGoShootPressed = -1;
					// ignoreClicks stays on for 0.1 seconds, so the same release cannot trigger
					// another row.
					this.ignoreClicks = true;
					this.Invoke("ResetClickFlag", 0.1f);
				}
			}
		}
		// currPosY accumulates row heights plus spacing, so each row's top is crop y plus currPosY
		// plus the scroll offset.
		int i = 0;
		while (i < this.buttonCount) {
			weap = Menu.mainWeaponListSorted[this.shownWeapArrIdx[i]];
			if (weap.isFamilyToggler) {
				// Toggler rows are half the height of weapon rows.
				this.buttonHeight = this.weaponListWeaponASize.y / 2f;
			}
			else {
				this.buttonHeight = this.weaponListWeaponASize.y;
			}
			// A row fully above the list area is not drawn; when too many outlines are loaded, its
			// texture is released.
			if ((this.weaponListWeaponButtsCrop.y + this.currPosY + this.currYDragOffset + this.buttonHeight) < 0f) {
				if (weap.weaponListRenderTexture != null && this.weaponOutlinesInMemory > this.maxWeapOutlinesToKeepInMem) {
					this.SetWeapOutlineTextureForUnload(weap);
				}
			}
			else {
				// The three buttons sit side by side: header of width A, info of width B, shooting
				// range of width C, all shifted by the slide offset.
				Rect weaponListDownloadButton = new Rect(this.weaponListWeaponButtsCrop.x + this.curXOffset, this.weaponListWeaponButtsCrop.y + this.currPosY + this.currYDragOffset, this.weaponListWeaponASize.x, this.buttonHeight);
				Rect weaponListInfoButton = new Rect(this.weaponListWeaponButtsCrop.x + weaponListDownloadButton.width + this.curXOffset, this.weaponListWeaponButtsCrop.y + this.currPosY + this.currYDragOffset, this.weaponListWeaponBSize.x, this.buttonHeight);
				Rect weaponListShootRangeButton = new Rect(this.weaponListWeaponButtsCrop.x + weaponListDownloadButton.width + weaponListInfoButton.width + this.curXOffset, this.weaponListWeaponButtsCrop.y + this.currPosY + this.currYDragOffset, this.weaponListWeaponCSize.x, this.buttonHeight);
				if (weap.isFamilyToggler) {
					GUI.color = new Color(0.6f, 0.6f, 1f, 1f);
				}
				else {
					GUI.color = new Color(1f, 10f, 1f, 1f);
				}
				if (weap.isFamilyToggler) {
					if (weap.isFamilyHidden) {
						headerStyle = this.myTogglerOpenButtonStyle;
					}
					else {
						headerStyle = this.myTogglerButtonStyle;
					}
					weapStyle = this.myToggler2ButtonStyle;
					SRStyle = this.myToggler3ButtonStyle;
				}
				else {
					// isBought is refreshed here from the resource state: present-bought,
					// missing-bought and integral count as bought, and anything else does not.
					if (ResourceManager.resourceItems[weap.containedInDataStorageIdx] != resourceState.RES_STATE_PRESENT_BOUGHT && ResourceManager.resourceItems[weap.containedInDataStorageIdx] != resourceState.RES_STATE_MISSING_BOUGHT && ResourceManager.resourceItems[weap.containedInDataStorageIdx] != resourceState.RES_STATE_INTEGRAL) {
						weap.isBought = false;
					}
					else {
						weap.isBought = true;
					}
					if (this.collapseWeaponListEnabled) {
						headerStyle = this.myWeapLeftSideOffsButtonStyle;
					}
					else {
						headerStyle = this.myWeapLeftSideButtonStyle;
					}
					// Range button style: download while bought but missing, OK when present or
					// integral, buy otherwise.
					if (weap.isBought) {
						if (ResourceManager.resourceItems[weap.containedInDataStorageIdx] == resourceState.RES_STATE_MISSING_BOUGHT) {
							SRStyle = this.myShootRangeToDownloadButtonStyle;
						}
						else {
							if (ResourceManager.resourceItems[weap.containedInDataStorageIdx] != resourceState.RES_STATE_PRESENT_BOUGHT && ResourceManager.resourceItems[weap.containedInDataStorageIdx] != resourceState.RES_STATE_INTEGRAL) {
								SRStyle = this.myShootRangeBuyButtonStyle;
							}
							else {
								SRStyle = this.myShootRangeOKButtonStyle;
							}
						}
						weapStyle = this.myWeapButtonStyle;
					}
					else {
						SRStyle = this.myShootRangeBuyButtonStyle;
						weapStyle = this.myWeapButtonStyle;
					}
				}
				// Styles are shared objects, so their fixed size is reset for each row to match
				// toggler or weapon height.
				weapStyle.fixedWidth = this.weaponListWeaponBSize.x;
				weapStyle.fixedHeight = this.buttonHeight;
				headerStyle.fixedWidth = this.weaponListWeaponASize.x;
				headerStyle.fixedHeight = this.buttonHeight;
				// While dragging or while an overlay is open, rows are drawn as plain textures, so
				// they cannot take presses.
				if (this.isDragging || MenuBarGUI.overlayActive) {
					GUI.DrawTexture(weaponListDownloadButton, headerStyle.normal.background, ScaleMode.StretchToFill, true);
					GUI.DrawTexture(weaponListInfoButton, weapStyle.normal.background, ScaleMode.StretchToFill, true);
					GUI.DrawTexture(weaponListShootRangeButton, SRStyle.normal.background, ScaleMode.StretchToFill, true);
				}
				else {
					// A press is accepted only when no other press is pending, the panel is not
					// sliding and the list is not coasting; the info button also requires the
					// mouse button to be down.
					if (GUI.RepeatButton(weaponListInfoButton, GUIContent.none, weapStyle) && this.lastButtonInfoPressed == -1 && !this.ignoreClicks && this.movingState == 0 && this.storedDelta == 0f && Input.GetMouseButton(0)) {
						this.lastButtonInfoPressed = i;
						this.lastButtonGoShootPressed = -1;
					}
					// A held info press shows the header in its active look, and the header is
					// then not drawn as a button.
					if (this.lastButtonInfoPressed == i) {
						GUI.DrawTexture(weaponListDownloadButton, headerStyle.active.background, ScaleMode.StretchToFill, true);
					}
					else {
						if (GUI.RepeatButton(weaponListDownloadButton, GUIContent.none, headerStyle) && this.lastButtonInfoPressed == -1 && !this.ignoreClicks && this.movingState == 0 && this.storedDelta == 0f) {
							this.lastButtonInfoPressed = i;
							this.lastButtonGoShootPressed = -1;
						}
					}
					if (GUI.RepeatButton(weaponListShootRangeButton, GUIContent.none, SRStyle) && this.lastButtonGoShootPressed == -1 && !this.ignoreClicks && this.movingState == 0 && this.storedDelta == 0f) {
						this.lastButtonInfoPressed = -1;
						this.lastButtonGoShootPressed = i;
					}
				}
				GUI.color = new Color(1f, 10f, 1f, 1f);
				// Non-togglers are dimmed when not bought and also when their content is not
				// present, so a bought but missing weapon is dimmed too.
				if (!weap.isBought) {
					GUI.color = new Color(1f, 10f, 1f, this.unboughtItemsAlpha);
				}
				else {
					GUI.color = new Color(1f, 10f, 1f, 1f);
				}
				if (!weap.isFamilyToggler) {
					if (ResourceManager.resourceItems[weap.containedInDataStorageIdx] != resourceState.RES_STATE_PRESENT_BOUGHT && ResourceManager.resourceItems[weap.containedInDataStorageIdx] != resourceState.RES_STATE_INTEGRAL) {
						GUI.color = new Color(1f, 10f, 1f, this.unboughtItemsAlpha);
					}
					// Outline textures load lazily the first time a row is drawn, and each load
					// counts toward weaponOutlinesInMemory.
					if (weap.weaponListRenderTexture == null && !weap.weaponListTextureLoaded) {
						this.LoadWeaponListImage(weap);
					}
					if (weap.weaponListRenderTexture != null) {
						GUI.DrawTexture(new Rect(weaponListDownloadButton.x + this.weaponListWeaponImageOffs.x, weaponListDownloadButton.y + this.weaponListWeaponImageOffs.y, this.weaponListWeaponImageSize.x, this.weaponListWeaponImageSize.y), weap.weaponListRenderTexture, ScaleMode.StretchToFill, true);
					}
				}
				if (weap.isFamilyToggler) {
					// The family's bought-item flag is recomputed only on passes after a refresh
					// request, and it decides whether the toggler title is dimmed.
					if (this.refreshFamilyParentsHasBoughtItemFlag) {
						this.SetFamilyHasBoughtItemFlag(weap);
					}
					if (weap.FamilyHasBoughtItemFlag) {
						GUI.color = new Color(1f, 10f, 1f, 1f);
					}
					else {
						GUI.color = new Color(1f, 10f, 1f, this.unboughtItemsAlpha);
					}
					GUI.Label(new Rect(weaponListDownloadButton.x + this.weaponListFamilyTogglerOffs.x, weaponListDownloadButton.y + this.weaponListFamilyTogglerOffs.y, this.weaponListWeaponNameOffs.x, 100f), weap.nameBasic + string.Empty, this.myFamilyTogglerTextStyle);
				}
				else {
					GUI.Label(new Rect(weaponListDownloadButton.x, weaponListDownloadButton.y + this.weaponListWeaponNameOffs.y, this.weaponListWeaponNameOffs.x, 100f), weap.nameBasic, this.myWeapNameTextStyle);
				}
				if (!weap.isFamilyToggler) {
					GUI.Label(new Rect(weaponListDownloadButton.x, weaponListDownloadButton.y + this.weaponListWeaponDescOffs.y, this.weaponListWeaponDescOffs.x, 100f), weap.allAttachmentsNamesText, this.myWeapDescTextStyle);
				}
				if (weap.isFamilyToggler) {
					if (weap.isFamilyHidden) {
						GUI.Label(new Rect(weaponListDownloadButton.x, weaponListDownloadButton.y + (this.weaponListWeaponNumOffs.y / 4f), this.weaponListWeaponNumOffs.x, 100f), weap.togglerOpenText, this.myWeapNumTextStyle);
					}
					else {
						GUI.Label(new Rect(weaponListDownloadButton.x, weaponListDownloadButton.y + (this.weaponListWeaponNumOffs.y / 4f), this.weaponListWeaponNumOffs.x, 100f), weap.togglerClosedText, this.myWeapNumTextStyle);
					}
				}
				else {
					// Weapon rows show their position among the shown weapons, for example "3/12".
					GUI.Label(new Rect(weaponListDownloadButton.x, weaponListDownloadButton.y + this.weaponListWeaponNumOffs.y, this.weaponListWeaponNumOffs.x, 100f), string.Empty + weap.visListNum + "/" + this.totalShownWeapons, this.myWeapNumTextStyle);
				}
			}
			this.currPosY += this.buttonHeight + this.buttVertSpacing;
			i++;
		}
		Color cropColor = GUI.color;
		cropColor.a = 1f;
		GUI.color = cropColor;
		// The black tile covers the screen from the top to the list's top edge, hiding rows
		// scrolled above it.
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, this.weaponListWeaponButtsCrop.y), this.cropBlackTile, ScaleMode.StretchToFill, false);
		if (Screen.height > 320 && this.dontShowBottomCroppedTile) {
			GUI.DrawTexture(new Rect(0f, this.weaponListWeaponButtsCrop.y + this.weaponListWeaponButtsCrop.height, Screen.width, 100f), this.cropBlackTile, ScaleMode.StretchToFill, false);
		}
		// Cleared after the pass, so togglers not drawn in that pass keep their previous flag.
		this.refreshFamilyParentsHasBoughtItemFlag = false;
	}

	/// <summary>
	/// Drops the row's outline reference and marks it unloaded, so it reloads when drawn again; the
	/// counter drops and a later unload of unused assets is requested.
	/// </summary>
	public virtual void SetWeapOutlineTextureForUnload(WeaponDef weapon) {
		weapon.weaponListRenderTexture = null;
		weapon.weaponListTextureLoaded = false;
		this.weaponOutlinesInMemory--;
		this.forceGCDump = true;
	}

	/// <summary>
	/// Loads the outline named weaponListTextureName from the "Weapon Outlines" resources folder.
	/// The loaded flag is set even when Resources.Load finds nothing, so a missing image is not
	/// retried on each pass.
	/// </summary>
	public virtual void LoadWeaponListImage(WeaponDef weapon) {
		weapon.weaponListRenderTexture = new Texture2D(((int)this.weaponListWeaponImageSize.x), ((int)this.weaponListWeaponImageSize.y));
		weapon.weaponListRenderTexture = ((Texture2D)Resources.Load(("Weapon Outlines/" + weapon.weaponListTextureName), typeof(Texture2D)));
		this.weaponOutlinesInMemory++;
		weapon.weaponListTextureLoaded = true;
	}

	/// <summary>
	/// Runs the unload step for each of the maxWeaponInList slots of shownWeapArrIdx.
	/// </summary>
	public virtual void ReleaseListWeaponImages() {
		for (int i = 0; i < maxWeaponInList; i++) {
			this.SetWeapOutlineTextureForUnload(Menu.mainWeaponListSorted[this.shownWeapArrIdx[i]]);
		}
	}

	/// <summary>
	/// Loads outlines for the first count shown slots in order.
	/// </summary>
	public virtual void LoadWeapListImgMulti(int count) {
		for (int i = 0; i < count; i++) {
			this.LoadWeaponListImage(Menu.mainWeaponListSorted[this.shownWeapArrIdx[i]]);
		}
	}

	/// <summary>
	/// Selection sort by SortIdx: each pass scans the first weaponsInListCount entries for the
	/// smallest key above the previous one and appends it. Keys must strictly increase, so only one
	/// weapon per SortIdx value is copied, and keys of 0 or less, or of 9999999 or more, are never
	/// picked. For example, keys 5, 2, 5, 9 give the order 2, 5, 9.
	/// </summary>
	public virtual void SortWeaponList() {
		int curMinIdxVal = 9999999;
		int prevMinIdxVal = 0;
		int curIdx = -1;
		int sortedArrMax = 0;
		// A new array is allocated, so entries past the sorted count are null, which
		// InitShownWeaponsList checks.
		Menu.mainWeaponListSorted = new WeaponDef[maxWeaponInList];
		while (true) {
			curIdx = -1;
			curMinIdxVal = 9999999;
			for (int j = 0; j < weaponsInListCount; j++) {
				// The strict "greater than prevMinIdxVal" test ends the loop, because each pass must
				// pick a larger key or find none.
				if (Menu.mainWeaponList[j].SortIdx < curMinIdxVal && Menu.mainWeaponList[j].SortIdx > prevMinIdxVal) {
					curMinIdxVal = Menu.mainWeaponList[j].SortIdx;
					curIdx = j;
				}
			}
			if (curIdx != -1) {
				Menu.mainWeaponListSorted[sortedArrMax] = Menu.mainWeaponList[curIdx];
				sortedArrMax++;
			}
			else {
				break;
			}
			prevMinIdxVal = curMinIdxVal;
		}
		Menu.weaponListSorted = true;
	}

	/// <summary>
	/// Rebuilds the slot map from mainWeaponListSorted, giving a slot only to entries that pass the
	/// type, package, ownership and collapse filters. Shown weapons are numbered in order. The list
	/// height adds spacing plus a full row per weapon or half a row per toggler; with rows 179 high
	/// and spacing 3, three weapons and one toggler give 3 × 182 + 92.5 = 638.5.
	/// </summary>
	public virtual void InitShownWeaponsList() {
		int buttonIdx = 0;
		int k = 0;
		bool mustSkipWeap = false;
		this.curButtFieldHeight = 0f;
		for (int j = 0; j < maxWeaponInList; j++) {
			this.shownWeapArrIdx[j] = 0;
		}
		this.totalShownSlots = 0;
		this.totalShownWeapons = 0;
		while (k < weaponsInListCount) {
			mustSkipWeap = false;
			if (Menu.mainWeaponListSorted[k] != null) {
				if (this.sortShowType != sortWeapType.SORT_TYPE_ALL) {
					// Any type filter other than all keeps only the matching weapon type; togglers
					// are checked the same way through their own weaponType.
					if ((this.sortShowType == sortWeapType.SORT_TYPE_HANDGUNS && Menu.mainWeaponListSorted[k].weaponType != weaponTypes.WEAP_TYPE_HANDGUNS) || (this.sortShowType == sortWeapType.SORT_TYPE_ASSAULT_RIFLES && Menu.mainWeaponListSorted[k].weaponType != weaponTypes.WEAP_TYPE_ASSAULT_RIFLES) || (this.sortShowType == sortWeapType.SORT_TYPE_MACHINEGUNS && Menu.mainWeaponListSorted[k].weaponType != weaponTypes.WEAP_TYPE_MACHINEGUNS) || (this.sortShowType == sortWeapType.SORT_TYPE_SNIPER_RIFLES && Menu.mainWeaponListSorted[k].weaponType != weaponTypes.WEAP_TYPE_SNIPER_RIFLES)) {
						mustSkipWeap = true;
					}
				}
				// When hideNonOwnedPackagesExcOne is set, unbought items outside Package1 are
				// hidden.
				if (this.hideNonOwnedPackagesExcOne && !Menu.mainWeaponListSorted[k].isBought && Menu.mainWeaponListSorted[k].pack != packages.Package1) {
					mustSkipWeap = true;
				}
				if ((Menu.mainWeaponListSorted[k].isBought == true && this.sortShowAvail == sortWeapAvailability.SORT_AV_NOT_OWNED) || (!Menu.mainWeaponListSorted[k].isBought && this.sortShowAvail == sortWeapAvailability.SORT_AV_OWNED)) {
					mustSkipWeap = true;
				}
				// With collapsing off, togglers are dropped and every member is listed regardless
				// of its hidden flag.
				if (!this.collapseWeaponListEnabled && Menu.mainWeaponListSorted[k].isFamilyToggler) {
					mustSkipWeap = true;
				}
				// In the not-owned view, a toggler whose family has nothing left to buy is hidden.
				if (!mustSkipWeap && Menu.mainWeaponListSorted[k].isFamilyToggler) {
					this.SetFamilyContainWeapToBuyFlag(Menu.mainWeaponListSorted[k].familyName);
					if (!Menu.mainWeaponListSorted[k].containsWeapToBuy && this.sortShowAvail == sortWeapAvailability.SORT_AV_NOT_OWNED) {
						mustSkipWeap = true;
					}
				}
				// With collapsing on, a hidden family shows only its toggler, and an open family
				// shows the toggler and its members.
				if (!mustSkipWeap && (!Menu.mainWeaponListSorted[k].isFamilyHidden || (Menu.mainWeaponListSorted[k].isFamilyHidden == true && (Menu.mainWeaponListSorted[k].isFamilyToggler == true || !this.collapseWeaponListEnabled)))) {
					this.shownWeapArrIdx[buttonIdx] = k;
					if (!Menu.mainWeaponListSorted[k].isFamilyToggler) {
						this.totalShownWeapons++;
						Menu.mainWeaponListSorted[k].visListNum = this.totalShownWeapons;
						this.curButtFieldHeight += this.buttVertSpacing + this.weaponListWeaponASize.y;
					}
					else {
						this.curButtFieldHeight += this.buttVertSpacing + this.weaponListWeaponASize.y / 2f;
					}
					this.totalShownSlots++;
					buttonIdx++;
				}
			}
			k++;
		}
	}

	/// <summary>
	/// Sets each toggler's open and close captions from the count of complete, non-toggler members
	/// of its family.
	/// </summary>
	public virtual void SetTogglerStrings() {
		int count = 0;
		foreach (WeaponDef w in Menu.mainWeaponListSorted) {
			if (w != null && w.isFamilyToggler == true) {
				count = this.GetFamilyWeapCount(w.familyName);
				if (count > 1) {
					w.togglerOpenText = "Click to see all " + count + " modifications";
					w.togglerClosedText = "Click to hide all " + count + " modifications";
				}
				else {
					w.togglerOpenText = "Click to see the weapon";
					w.togglerClosedText = "Click to hide the weapon";
				}
			}
		}
	}

	/// <summary>
	/// Marks a package as bought in memory and in PlayerPrefs under "BoughtPack" plus the index,
	/// then refreshes each weapon's isBought.
	/// </summary>
	public virtual void SetBought(int boughtIdx) {
		Menu.BoughtPackages[boughtIdx] = true;
		PlayerPrefs.SetInt(("BoughtPack" + boughtIdx), 1);
		this.SetWeaponsBoughtFlag();
	}

	/// <summary>
	/// Copies BoughtPackages[1..9] onto weapons of Package1 to Package9; weapons of any other
	/// package keep their isBought value.
	/// </summary>
	public virtual void SetWeaponsBoughtFlag() {
		WeaponDef[] array = Menu.mainWeaponList;
		foreach (WeaponDef w in array) {
			if (w != null) {
				if (w.pack == packages.Package1) {
					w.isBought = Menu.BoughtPackages[1];
				}
				else {
					if (w.pack == packages.Package2) {
						w.isBought = Menu.BoughtPackages[2];
					}
					else {
						if (w.pack == packages.Package3) {
							w.isBought = Menu.BoughtPackages[3];
						}
						else {
							if (w.pack == packages.Package4) {
								w.isBought = Menu.BoughtPackages[4];
							}
							else {
								if (w.pack == packages.Package5) {
									w.isBought = Menu.BoughtPackages[5];
								}
								else {
									if (w.pack == packages.Package6) {
										w.isBought = Menu.BoughtPackages[6];
									}
									else {
										if (w.pack == packages.Package7) {
											w.isBought = Menu.BoughtPackages[7];
										}
										else {
											if (w.pack == packages.Package8) {
												w.isBought = Menu.BoughtPackages[8];
											}
											else {
												if (w.pack == packages.Package9) {
													w.isBought = Menu.BoughtPackages[9];
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads keys BoughtPack1 to BoughtPack10; a missing key counts as not bought.
	/// </summary>
	public virtual void GetBoughtFromOffline() {
		for (int k = 1; k < 11; k++) {
			if (PlayerPrefs.GetInt(("BoughtPack" + k), 0) == 1) {
				Menu.BoughtPackages[k] = true;
			}
			else {
				Menu.BoughtPackages[k] = false;
			}
		}
		this.SetWeaponsBoughtFlag();
	}

	/// <summary>
	/// Counts weapons with the given family name that are complete and not togglers, across the
	/// whole unsorted list.
	/// </summary>
	public virtual int GetFamilyWeapCount(string familyName) {
		int count = 0;
		foreach (WeaponDef w in Menu.mainWeaponList) {
			if (w != null && w.isFamilyToggler == false && w.familyName == familyName && w.isComplete) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Sets containsWeapToBuy on the family's toggler when any member is unbought; if several
	/// togglers share the name, only the last one found gets it.
	/// </summary>
	public virtual void SetFamilyContainWeapToBuyFlag(string familyName) {
		bool res = false;
		WeaponDef fwp = null;
		WeaponDef[] array = Menu.mainWeaponList;
		foreach (WeaponDef w in array) {
			if (w != null) {
				if (w.isFamilyToggler == true && w.familyName == familyName) {
					fwp = w;
				}
				else {
					if (!w.isFamilyToggler && w.familyName == familyName && !w.isBought) {
						res = true;
					}
				}
			}
		}
		if (fwp != null) {
			fwp.containsWeapToBuy = res;
		}
	}

	/// <summary>
	/// Looks for any family member with a data index of 0 or more whose resource state is one of
	/// the three bought states; the scan stops at the first match.
	/// </summary>
	public virtual void SetFamilyHasBoughtItemFlag(WeaponDef familyParent) {
		familyParent.FamilyHasBoughtItemFlag = false;
		WeaponDef[] array = Menu.mainWeaponList;
		foreach (WeaponDef w in array) {
			// Togglers match on family name too, so their own containedInDataStorageIdx is tested
			// when it is 0 or more.
			if (w != null && w.containedInDataStorageIdx >= 0 && w.familyName == familyParent.familyName) {
				if (ResourceManager.resourceItems[w.containedInDataStorageIdx] == resourceState.RES_STATE_PRESENT_BOUGHT || ResourceManager.resourceItems[w.containedInDataStorageIdx] == resourceState.RES_STATE_MISSING_BOUGHT || ResourceManager.resourceItems[w.containedInDataStorageIdx] == resourceState.RES_STATE_INTEGRAL) {
					familyParent.FamilyHasBoughtItemFlag = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Applies to togglers and members alike, since both carry the family name.
	/// </summary>
	public virtual void SetFamilyHiddenFlag(string familyName, bool isHidden) {
		foreach (WeaponDef w in Menu.mainWeaponList) {
			if (w != null && w.familyName == familyName) {
				w.isFamilyHidden = isHidden;
			}
		}
	}

	/// <summary>
	/// Coroutine; when opening, it first shows a loading message and waits 0.1 seconds, then sets
	/// every family's hidden flag and rebuilds the shown list.
	/// </summary>
	public virtual IEnumerator ToggleAllFamilyGroups(bool isHidden) {
		if (!isHidden) {
			MessageSystem.ShowMessageInst("Loading Weapon Previews ", 4f);
			yield return new WaitForSeconds(0.1f);
		}
		foreach (WeaponDef w in Menu.mainWeaponList) {
			if (w != null && w.isFamilyToggler == true) {
				w.isFamilyHidden = isHidden;
				this.SetFamilyHiddenFlag(w.familyName, isHidden);
				w.isFamilyHidden = isHidden;
			}
		}
		this.InitShownWeaponsList();
		MessageSystem.HideCurrMessage();
	}

	/// <summary>
	/// Returns true as soon as any toggler is found open.
	/// </summary>
	public virtual bool IsAnyGroupsOpen() {
		bool res = false;
		foreach (WeaponDef w in Menu.mainWeaponList) {
			if (w != null && w.isFamilyToggler == true && !w.isFamilyHidden) {
				res = true;
				break;
			}
		}
		return res;
	}

	public virtual void Main() {
	}
}
