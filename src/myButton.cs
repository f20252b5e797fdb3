using UnityEngine;
using System.Collections;
using System;

[Serializable]
[RequireComponent(typeof(GUITexture))]
public class myButton : MonoBehaviour {
	
	// reference to the main game controller
	public ControlScript 	controlScript;					
	// the given string is acquired from transform's name by default
	public string myName;							
	//turn the button on and off via accessing this variable in the same script on another gameObject or by changing it in the editor. Depending on how you use it.	
	public bool isActive = true;					
	// should check every frame or not
	public bool isRepeater = false;					
	// set to false to prevent alpha transparency (to assign texture with alpha)
	public bool isTransparent = false;				
	// log our button pressing in the console when we are pressing it every frame
	public bool logEvent = false;					
	
	// the part that is responsible for space metric indicators handling
	// set the appropriate values and enum in the editor
	
	public eScaleBehavior ScaleBehavior = eScaleBehavior.ResizeFreeAspect;
	public float baseResX = 1024;
	public float baseResY = 768;
	
	public Texture2D buttonPressedTxtr;
	// next variable will be acquired from button's GUITexture component
	private Texture2D origButtonTxtr;
	private Texture2D currButtonTxtr;				
	
	
	// this name will be passed to EvaluateTouchEvent which handles event execution 
	// whe we press anywhere inside our button's 1024x1024 shape (if it will be handled).
	public string myPressEventName = String.Empty;
	public string myReleaseEventName = String.Empty;
	
	// description of next two vars speaks for itself.
	// we need lastFramePressed to control repeater's behavior
	private int lastFramePressed = 0;				
	private bool wasReleased = true;
	
	// not rect of basic screen resolution 1024*1024
	public Rect myRec;
	// this one we should use in programming, it's our real position on diff aspect ratios
	public Rect myAdjustedRec;

	
	// this next vars are engaged with the texture's swandling 
	// in case we have these set in Inspector and game is running
	private bool pressedTxtActive = false;			
	public Texture2D altButtTxtr1;					
	public Texture2D altButtTxtr2;					
	public Texture2D altButtTxtr3;	
	
	// this is a script that controls the main game controls gameObject
	// in our case it belongs to "Game Controls"
	public ControlScript scriptGameControls;
	
	
	// this one should show the needed part os our button's backgroung image 
	// (because for us it's one texture that contains different parts in different regions of screen
	public Rect my1024Rect;

	// GUITexture reference
	public GUITexture gui;
	/// <summary>
	/// Only clears the references; the textures themselves are not destroyed here.
	/// </summary>
	public virtual void ReleaseAssets() {
		origButtonTxtr = null;
		currButtonTxtr = null;
		altButtTxtr1 = null;
		altButtTxtr2 = null;
		altButtTxtr3 = null;
	}

	public virtual void LateUpdate () {
		int butPressed = 0;
		// Runs before the early returns, so the GUITexture follows ControlScript.readyToShoot even
		// while the button is inactive or buttons are disabled.
		if (ControlScript.readyToShoot && !gui.enabled)
			gui.enabled = true;
		else if (!ControlScript.readyToShoot && gui.enabled)
			gui.enabled = false;
		
		if (!this.isActive)
			return;
		if (ControlScript.gameButtonsDisabled) 
			return;
		// On platforms other than iPhone and Android, a mouse-driven camera move suppresses all
		// button handling for the frame.
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android && ShooterCam.cameraMovedByMouse)
			return;
		// Zero vectors are treated as empty touch slots. Each touch that lands on this button is
		// taken off the shared currTouchPoints count and sets waitForTriggerRelease.
		for(int i=0;i<ControlScript.currTouchesArray.Length;i++) {
			if (ControlScript.currTouchesArray[i] != Vector2.zero && CheckForPress(ControlScript.currTouchesArray[i])) {
				butPressed++;
				ControlScript.currTouchPoints--;
				WeaponScript.waitForTriggerRelease = true;
			}
		}
		
		if (butPressed > 0)
			ControlScript.anyButtonIsPressed = true;
		
		
		// The release event fires once, on the first frame with no hit after a press. Setting
		// wasReleased lets the next press fire its press event again.
		if (butPressed == 0 && !wasReleased) {
			if (myReleaseEventName != String.Empty)
				controlScript.EvaluateTouchEvent(myReleaseEventName, logEvent);
			
			if (pressedTxtActive) {
				pressedTxtActive = false;
				currButtonTxtr = origButtonTxtr;
			}
			wasReleased = true;
		}
	}

	public virtual System.Collections.IEnumerator Start () {
		if (myName == String.Empty)
			myName = this.name;
		gui = this.GetComponent(typeof(GUITexture)) as GUITexture;
		scriptGameControls = GameObject.Find("Game Controls").GetComponent(typeof(ControlScript)) as ControlScript;
		gui.enabled = false;
		// moved this part into a Start function to initialize GUITextures(setup them) with a delay because of mobile device (was says by view devs)
		while (!scriptGameControls.skyboxesLoaded)
			yield return null;
		// In the Windows editor, setup waits another 0.2 s on top of the skybox wait and this half
		// second.
		yield return new WaitForSeconds(0.5f);
		gui.enabled = true;
		if (Application.platform == RuntimePlatform.WindowsEditor)
			Invoke("SetupButton", 0.2f);
		else
			SetupButton();
	}

	public virtual void SetupButton () {
		controlScript = GameObject.Find("Game Controls").GetComponent(typeof(ControlScript)) as ControlScript;
		if (gui == null) {
			Debug.LogError("GUITexture needed within myButton constructor");
			return;
		}
		else {
			myRec =this.gui.GetScreenRect();
			origButtonTxtr = this.guiTexture.texture as Texture2D;
			currButtonTxtr = origButtonTxtr;
			gui.enabled = true;
			Rect res = MiscTools.GetAspAdjustedRect(my1024Rect);
			// Anchors the button to the right edge in viewport units. For example, res.width 180
			// on a 1800-wide screen gives 1 - 0.1/1.8 ≈ 0.944.
			float newX = 1 - res.width/Screen.width/1.8f;
			Vector3 pos = gui.transform.position;
			pos.x = newX;
			gui.transform.position = pos;
			
			// correct position within new aspect ratio
			float newY = (1-res.y/Screen.height - res.height/Screen.height/2);
			pos = gui.transform.position;
			pos.y = newY;
			gui.transform.position = pos;
			
			// correct scale on new aspect with regard to aspect behavior and space indicators
			float newScaleY = res.height/Screen.height;
			Vector3 localScale = gui.transform.localScale;
			localScale.y = newScaleY;
			gui.transform.localScale = localScale;
			
			float newScaleX = res.width/Screen.width;
			localScale = gui.transform.localScale;
			localScale.x = newScaleX;
			gui.transform.localScale = localScale;

			// Pixel hit area, right-aligned with a margin of 5% of the button width and top-based
			// in y. CheckForPress flips touch y to match.
			myAdjustedRec = new Rect(Screen.width-res.width*1.05f,res.y,res.width,res.height);
		}
	}
	
	// function to change texture if we have one or more alternative textures assigned in the editor to altButtTxtr1, 2 and 3
	public virtual void SetButtonAltTexture (int txtrId) {
		// Ids other than 1, 2 and 3 leave the texture unchanged.
		if (txtrId == 1)
			gui.texture = altButtTxtr1;
		else if (txtrId == 2)
			gui.texture = altButtTxtr2;
		else if (txtrId == 3)
			gui.texture = altButtTxtr3;
	}

	public virtual bool CheckForPress (Vector2 touchPos) {
		// Touch y is bottom-based, so it is flipped to the top-based space of myAdjustedRec.
		touchPos.y = Screen.height - touchPos.y;
		if (myAdjustedRec.Contains(touchPos)) {
			// The press event fires only on the first frame of a press, unless isRepeater is set.
			// A hit returns true either way, so the touch is still counted.
			if (wasReleased || isRepeater) {
				if (!pressedTxtActive && buttonPressedTxtr != null) {
					pressedTxtActive = true;
					currButtonTxtr = buttonPressedTxtr;
				}
				wasReleased = false;
			
				if (myPressEventName != String.Empty)
					controlScript.EvaluateTouchEvent(myPressEventName, logEvent);
			}
			return true;
		}
		return false;
	}

	public virtual void Main () {
	}
}
