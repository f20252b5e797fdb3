/*
 * Shows the menu's selected weapon as a 3D preview that the user can spin and zoom. InitWeapon
 * loads the model, either from a local asset bundle or from Resources, then scales it to a
 * standard size, sets the camera field of view and applies the shaders. MoveWeaponIn slides it on
 * screen and sets isActive, and only then do Update and OnGUI respond. Update turns mouse or touch
 * drags into yaw with coasting, and turns a two-finger pinch into FOV changes. OnGUI's sliders and
 * quality button set FOV, rotation and shaders directly. MoveWeaponAway reverses the slide,
 * destroys the model and unloads any bundle.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;
[Serializable]
public class WeaponDetail : MonoBehaviour
{
	public WeaponDetail()
	{
		// Maximum spin rate in degrees per second. Update clamps the yaw speed to plus or minus
		// this value.
		maxSpeed = 150;
		vSliderValue = 5f;
		hSliderValue = 3f;
		// Scale bounds used by AdjustWeaponScale. InitWeapon triples maxScale for very small
		// models so that their enlarged scale is not clipped.
		minScale = 0.25f;
		maxScale = 2f;
		// Camera FOV bounds in degrees. They clamp both the slider and the pinch gesture.
		minFOV = 25;
		maxFOV = 90;
		curFOV = 60;
		isHighQuality = true;
	}
	
	public GameObject weaponModel;

	private Vector3 lastMousePos;

	private bool  isActive;

	[HideInInspector]public WeaponInfo WeaponInfoScript;

	/// <summary>
	/// Static, so every instance shares it. Each Update replaces it with an empty array, and
	/// StoreTouch fills it in slot order. A slot holding Vector2.zero counts as empty.
	/// </summary>
	public static Vector2[] currTouchesArray = new Vector2[10];

	public FontRefs fontRefScript;

	private Vector3 rotSpeed;

	private bool  wasPressed;

	private Vector3 startPressPos;

	/// <summary>
	/// Start and end points for the slide-in and slide-out. InitWeapon sets both; they differ only
	/// in x (0.35 versus 0).
	/// </summary>
	private Vector3 weaponOffScreenPos;

	private Vector3 weaponOnScreenPos;

	private float maxSpeed;

	public virtual void  Start()
	{
		MenuBarGUIScript = (GetComponent(typeof(MenuBarGUI)) as MenuBarGUI);
		shaderMVlit = Shader.Find("Mobile/VertexLit");
		shaderDiffuse = Shader.Find("Diffuse");
		shaderBumpSpec = Shader.Find("Bumped Specular");
		shaderMBumpSpec = Shader.Find("Mobile/Bumped Specular");
		shaderMBumpDiff = Shader.Find("Mobile/Bumped Diffuse");
		shaderMBumpSpec1L = Shader.Find("Mobile/Bumped Specular (1 Directional Light)");
		shaderVlit = Shader.Find("VertexLit");
		fontRefScript = (GetComponent(typeof(FontRefs)) as FontRefs);
		// Layout rectangles are given in fixed units and converted to the current screen by
		// MenuBarGUI.GetAspAdjustedRect.
		vSliderRect = MenuBarGUI.GetAspAdjustedRect(new Rect(40, 200, 30, 500));
		hSliderRect = MenuBarGUI.GetAspAdjustedRect(new Rect(100, 710, 850, 30));
		qualityBUttonRect = MenuBarGUI.GetAspAdjustedRect(new Rect(710, 580, 220, 70));
		myGUISkin.button.font = fontRefScript.GetProperFont(fontRefScript.fontSmall1024);
		hSliderValue = 5f;
	}
	
	public virtual IEnumerator  InitWeapon()
	{
		weaponOffScreenPos = new Vector3(0.35f, (0.985f + Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].weaponPreviewYOffset), -9.85f);
		weaponOnScreenPos = new Vector3(0, (0.985f + Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].weaponPreviewYOffset), -9.85f);
		bool  isIntegral = ResourceManager.IsAssetIntegral(Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].uniqueName);
		AssetLoading al = (gameObject.GetComponent(typeof(AssetLoading)) as AssetLoading);
		int  bundleIdx = AssetLoading.GetAssetIdxForName(Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].uniqueName);
		print(" widx " + bundleIdx + " " + Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].uniqueName + " is integral " + isIntegral);
		// The bundle is read only when the asset is not integral and the resource mode is web
		// bundles. Every other case loads the prefab from Resources under "Weapon Models/".
		if((!isIntegral) && (ResourceManager.resourceGetMode == resourceLoadingMode.RESMODE_GET_FROM_WEB_BUNDLES))
		{
			yield return StartCoroutine(LoadWeaponBundle());
		}
		else
		{
			weaponModel = (UnityEngine.Object.Instantiate((UnityEngine.Resources.Load("Weapon Models/" + Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].uniqueName, typeof(GameObject)) as GameObject)) as GameObject);
		}
		// If loading failed, the model is not set up; MoveWeaponIn would then keep waiting for it.
		if(weaponModel == null)
		{
			yield break;
		}
		rotSpeed.y = 0;
		if(weaponModel == null)
		{
			weaponModel = null;
		}
		weaponModel.active = true;
		Renderer r = (weaponModel.GetComponent(typeof(Renderer)) as Renderer);
		r.enabled = true;
		// The model is rotated to 270° on x before its bounds are read, so the size check uses the
		// extents it has when shown.
		weaponModel.transform.rotation = Quaternion.Euler(270, 0, 0);
		Bounds bounds = r.bounds;
		float  maxExtent = 0.1f;
		float  minExtent = 0.06f;
		// scaleFact stays 1 when the x extent already lies between 0.06 and 0.1.
		float scaleFact = 1f;
		vSliderValue = 0.6f;
		// Normalises the x half-width to 0.06–0.1. For example, an extent of 0.2 gives scaleFact
		// 0.5. An extent of 0.02 gives 3, which fits under the tripled maxScale of 6.
		if(bounds.extents.x > maxExtent)
		{
			scaleFact = (maxExtent / bounds.extents.x);
		}
		else
		{
			if(bounds.extents.x < minExtent)
			{
				scaleFact = (minExtent / bounds.extents.x);
				maxScale *= 3;
			}
		}
		hSliderValue = 0;
		curScale = scaleFact;
		// AdjustWeaponScale leaves vSliderValue holding the scale, so it is set to 60 next. That
		// way the vertical slider starts as a FOV value before AdjustFOV runs.
		AdjustWeaponScale(scaleFact);
		vSliderValue = 60;
		AdjustFOV(vSliderValue);
		// hSliderValue is 0 here, so the model faces Euler(270, 0, 0).
		AdjustWeaponRot(hSliderValue);
		SetWeaponAllShaders(isHighQuality, false);
	}
	
	public virtual IEnumerator  CreateWeaponFromBundle()
	{
		print("CreateWeaponFromBundle");
		AssetLoading al = (gameObject.GetComponent(typeof(AssetLoading)) as AssetLoading);
		int  bundleIdx = AssetLoading.GetAssetIdxForName(Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].uniqueName);
		string localPath = "file:///" + Application.persistentDataPath + "/A2FR_Resource_" + bundleIdx + ".unity3d";
		print("CreateWeaponFromBundle - opening " + localPath);
		WWW www = new WWW(localPath);
		yield return www;
		if(www.error == null)
		{
			print("Loaded local bundle - instantiating :: " + www.assetBundle.mainAsset.name);
			weaponModel = GameObject.Instantiate(www.assetBundle.mainAsset) as GameObject;
			weaponModel.renderer.enabled = true;
			assetBundle = www.assetBundle;
		}
		else
		{
			Debug.LogError("ERROR: " + www.error);
			yield break;
		}
	}
	
	private float curScale;

	private float startSwipeScale;

	private float vSliderValue;

	private float hSliderValue;

	private float minScale;

	private float maxScale;

	private float minFOV;

	private float maxFOV;

	private float curFOV;

	private float startSwipeFOV;

	private Rect vSliderRect;

	private Rect hSliderRect;

	private Rect qualityBUttonRect;

	public virtual IEnumerator  MoveWeaponIn()
	{
		// Waits for InitWeapon, which may still be loading the model.
		while(weaponModel == null)
		{
			yield return null;
		}
		weaponModel.transform.position = weaponOffScreenPos;
		// Menu bar clicks stay blocked for the whole slide and are released only at the end.
		MenuBarGUI.ignoreGUIbarClicks = true;
		weaponBcgModel.renderer.enabled = true;
		float i = 0;
		// Each frame adds 3×deltaTime, so the slide takes about a third of a second. The
		// background reaches white at i≈0.77 because Color.Lerp clamps t·1.3 to 1.
		while(i < 1)
		{
			i += (Time.deltaTime * 3);
			i = Mathf.Min(i, 1);
			weaponModel.transform.position = Vector3.Lerp(weaponOffScreenPos, weaponOnScreenPos, i);
			weaponBcgModel.renderer.material.color = Color.Lerp(Color.grey, Color.white, (i * 1.3f));
			yield return null;
		}
		MenuBarGUI.ignoreGUIbarClicks = false;
		// Setting this flag enables Update and OnGUI input handling.
		isActive = true;
	}

	public GameObject weaponBcgModel;

	public virtual IEnumerator  MoveWeaponAway()
	{
		MenuBarGUI.ignoreGUIbarClicks = true;
		if(WeaponInfoScript != null)
		{
			WeaponInfoScript.MoveGUIIn(false);
		}
		// Clearing isActive first stops Update and OnGUI from touching the model while it moves
		// away.
		isActive = false;
		float i = 0;
		while(i < 1)
		{
			i += (Time.deltaTime * 3);
			i = Mathf.Min(i, 1);
			weaponModel.transform.position = Vector3.Lerp(weaponOnScreenPos, weaponOffScreenPos, i);
			// With the factor 1.5 the colour reaches grey at i≈0.67. The background is hidden from
			// then on, before the slide ends.
			weaponBcgModel.renderer.material.color = Color.Lerp(Color.white, Color.grey, (i * 1.5f));
			if(weaponBcgModel.renderer.material.color == Color.grey)
			{
				weaponBcgModel.renderer.enabled = false;
			}
			yield return null;
		}
		weaponBcgModel.renderer.enabled = false;
		Renderer r = (weaponModel.GetComponent(typeof(Renderer)) as Renderer);
		r.enabled = false;
		weaponModel.active = false;
		MenuBarGUI.ignoreGUIbarClicks = false;
		// Destroying the model and unloading the bundle with true also releases assets loaded from
		// it. FOV is then reset to 60 for the rest of the menu.
		GameObject.Destroy(weaponModel);
		weaponModel = null;
		if(assetBundle != null)
		{
			assetBundle.Unload(true);
		}
		Camera.main.fov = 60f;
	}
	private bool weaponScaled;

	public virtual void  Update()
	{
		if(!isActive)
		{
			return ;
		}
		// Touches are rebuilt from scratch every frame, and detailTouchPoints counts the active
		// ones.
		ClearTouches();
		detailTouchPoints = 0;
		if((Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.IPhonePlayer))
		{
			if(Input.GetButton("Fire1"))
			{
				StoreTouch(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
				detailTouchPoints = 1;
			}
			else
			{
				// The right button counts as a touch but stores no position, so it neither rotates
				// the model nor starts a pinch.
				if(Input.GetButton("Fire2"))
				{
					detailTouchPoints = 1;
				}
			}
		}
		else
		{
			foreach(Touch touch in Input.touches)
			{
				if((touch.phase != TouchPhase.Ended) && (touch.phase != TouchPhase.Canceled))
				{
					detailTouchPoints += 1;
					StoreTouch(new Vector2(touch.position.x, touch.position.y));
				}
			}
		}
		
		CheckForGestures();
		// With several fingers down, rotation is skipped and the pinch in CheckForGestures handles
		// the input.
		if(detailTouchPoints > 1)
		{
			wasPressed = false;
			lastDetailTouchPoints = detailTouchPoints;
		}
		else
		{
			if(detailTouchPoints == 0)
			{
				if(waitForTouchReset == true)
				{
					waitForTouchReset = false;
				}
			}
			// Going from a pinch down to one finger sets waitForTouchReset. Rotation then stays
			// off until every finger is lifted, so the remaining finger does not spin the model.
			if((detailTouchPoints == 1) && (lastDetailTouchPoints > 1))
			{
				waitForTouchReset = true;
			}
			lastDetailTouchPoints = detailTouchPoints;
			if(waitForTouchReset == true)
			{
				return ;
			}
			if(Input.GetMouseButton(0))
			{
				// Drags count only to the right of the left fifth of the screen and above its
				// bottom 20%, the area kept for the sliders. A drag leaving that area resets
				// lastMousePos.
				if(Input.mousePosition.x > (Screen.width / 5))
				{
					if(Input.mousePosition.y > (Screen.height * 0.2f))
					{
						if(wasPressed)
						{
							startPressPos = Input.mousePosition;
						}
						wasPressed = false;
						Vector3 dragDelta = Vector3.zero;
						// A zero lastMousePos marks the first frame of a drag, which applies no
						// delta so the model does not jump.
						if(lastMousePos != Vector3.zero)
						{
							dragDelta = ((Input.mousePosition - startPressPos) - lastMousePos);
						}
						// Screen movement becomes a speed. For example, 4 px to the right gives
						// rotSpeed.y = -40°/s.
						rotSpeed.x = (dragDelta.y * 10);
						rotSpeed.y = (dragDelta.x * -10);
						lastMousePos = Input.mousePosition;
					}
					else
					{
						wasPressed = false;
						lastMousePos = Vector3.zero;
					}
				}
				else
				{
					wasPressed = false;
					lastMousePos = Vector3.zero;
				}
			}
			else
			{
				wasPressed = false;
				lastMousePos = Vector3.zero;
			}
			// After release, rotSpeed is no longer recomputed and decays toward zero by 50°/s². So
			// -40°/s coasts to a stop in 0.8 s.
			if(rotSpeed.x > 0)
			{
				rotSpeed.x = Mathf.Max(0, (rotSpeed.x - (Time.deltaTime * 50)));
			}
			else
			{
				if(rotSpeed.x < 0)
				{
					rotSpeed.x = Mathf.Min((rotSpeed.x + (Time.deltaTime * 50)), 0);
				}
			}
			if(rotSpeed.y > 0)
			{
				rotSpeed.y = Mathf.Max(0, (rotSpeed.y - (Time.deltaTime * 50)));
			}
			else
			{
				if(rotSpeed.y < 0)
				{
					rotSpeed.y = Mathf.Min((rotSpeed.y + (Time.deltaTime * 50)), 0);
				}
			}
			// Only yaw is applied: pitch is always zeroed, and yaw is clamped to ±maxSpeed before
			// rotating in world space.
			rotSpeed.x = 0;
			rotSpeed.y = Mathf.Clamp(rotSpeed.y, -maxSpeed, maxSpeed);
			weaponModel.transform.Rotate((new Vector3(rotSpeed.x, rotSpeed.y, 0) * Time.deltaTime), Space.World);
			hSliderValue = weaponModel.transform.eulerAngles.y;
			// eulerAngles.y lies in [0, 360), and values above 180 are mapped to v − 360. For
			// example, 270 becomes -90, matching the slider's -180..180 range.
			if(hSliderValue > 180)
			{
				hSliderValue = -180 + (hSliderValue - 180);
			}
			else
			{
				if(hSliderValue < -180)
				{
					hSliderValue = 180 - (hSliderValue + 180);
				}
			}
		}
	}

	private bool gestureActive;

	public virtual void  CheckForGestures()
	{
		if((Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.IPhonePlayer))
		{
			return ;
		}
		// An empty second slot means fewer than two touches. The baseline is then cleared so the
		// next pinch starts fresh.
		if(currTouchesArray[1] == Vector2.zero)
		{
			lastGestureDist = 0;
			initGestureTouchDist = 0;
			gestureActive = false;
			return ;
		}
		float  distPix = Vector2.Distance(currTouchesArray[0], currTouchesArray[1]);
		gestureActive = true;
		lastGestureDist = distPix;
		if(initGestureTouchDist == 0)
		{
			initGestureTouchDist = distPix;
			startSwipeFOV = curFOV;
		}
		else
		{
			// Finger spread is converted to degrees relative to the pinch start. For example, with
			// Screen.width 1000 and fingers moved 200 px apart, fovPix = 200 × 65/1000 = 13, so
			// FOV goes from 60 to 47. Spreading zooms in.
			float fovPix = ((distPix - initGestureTouchDist) * ((maxFOV - minFOV) / Screen.width));
			AdjustFOV((startSwipeFOV - fovPix));
		}
	}

	public virtual bool  StoreTouch( Vector2 touchPos  )
	{
		// Returns false when all slots are taken, and that touch is dropped.
		for(int i = 0;i < currTouchesArray.Length;i += 1)
		{
			if(currTouchesArray[i] == Vector2.zero)
			{
				currTouchesArray[i] = touchPos;
				return true;
			}
		}
		return false;
	}
	private bool tempBool;

	private float initGestureTouchDist;

	private float lastGestureDist;

	public virtual void  ClearTouches()
	{
		currTouchesArray = new Vector2[(currTouchesArray.Length)];
	}

	private Vector3 dbgMouseStartDrag;

	private bool guiWasChanged;

	public virtual void  AdjustFOV( float fov  )
	{
		// Clamps, applies to the main camera and mirrors the value into curFOV and the vertical
		// slider.
		fov = Mathf.Clamp(fov, minFOV, maxFOV);
		Camera.main.fov = fov;
		curFOV = fov;
		vSliderValue = curFOV;
	}
	
	public virtual void  AdjustWeaponScale( float scaleVal  )
	{
		scaleVal = Mathf.Clamp(scaleVal, minScale, maxScale);
		weaponModel.transform.localScale = new Vector3(scaleVal, scaleVal, scaleVal);
		curScale = scaleVal;
		vSliderValue = curScale;
	}
	
	public virtual void  AdjustWeaponRot( float rotVal  )
	{
		// Sets an absolute orientation, which replaces any yaw built up by dragging.
		weaponModel.transform.rotation = Quaternion.Euler(270, rotVal, 0);
	}

	private int detailTouchPoints;

	private bool waitForTouchReset;

	private int lastDetailTouchPoints;

	public virtual void  OnGUI()
	{
		GUI.skin = myGUISkin;
		if(!isActive)
		{
			return ;
		}
		// The button label names the mode it switches to, not the current one.
		if(!isHighQuality)
		{
			qualityButtonText = "ENHANCED";
		}
		else
		{
			qualityButtonText = "BASIC SHADING";
		}
		if(!MenuBarGUI.overlayActive)
		{
			if(GUI.Button(qualityBUttonRect, qualityButtonText))
			{
				// Runs before the flag flips, so it is passed the new quality.
				SetWeaponAllShaders(!isHighQuality, false);
				isHighQuality = !isHighQuality;
			}
		}
		Color prevColor = GUI.color;
		// Only the sliders are drawn at 35% alpha; the quality button keeps full opacity.
		prevColor.a = 0.35f;
		GUI.color = prevColor;
		// The vertical slider's top is maxFOV and its bottom minFOV. The horizontal slider runs
		// from 180 on the left to -180 on the right.
		vSliderValue = GUI.VerticalSlider(vSliderRect, vSliderValue, maxFOV, minFOV);
		hSliderValue = GUI.HorizontalSlider(hSliderRect, hSliderValue, 180f, -180f);
		// GUI.changed covers the sliders and the button. Any change re-applies both FOV and
		// rotation from the slider values.
		if(GUI.changed)
		{
			AdjustFOV(vSliderValue);
			AdjustWeaponRot(hSliderValue);
			guiWasChanged = true;
		}
		else
		{
			guiWasChanged = false;
		}
	}

	private string qualityButtonText;

	public virtual void  SetWeaponAllShaders( bool useHigh , bool correctOnly  )
	{
		Shader modelShader = weaponModel.renderer.material.shader;
		foreach(Material material in weaponModel.renderer.materials)
		{
			SetWeaponShader(material, useHigh, correctOnly);
		}
	}
	
	public virtual void  SetWeaponShader( Material mat , bool useHigh , bool correctOnly  )
	{
		Shader matShader = mat.shader;
		GameObject shaderDummyHolder = GameObject.Find("ShaderDummyHolder");
		Shader baseShader = shaderMBumpDiff;
		Shader higherShader = shaderMBumpSpec1L;
		// Any shader other than the two mobile bumped ones is treated as the higher one. With
		// correctOnly, a material keeps base or higher, and anything else becomes higher.
		if((matShader != baseShader) && (matShader != higherShader))
		{
			matShader = higherShader;
		}
		if(correctOnly)
		{
			mat.shader = matShader;
		}
		else
		{
			// Without correctOnly the current shader is ignored, and useHigh alone chooses between
			// mobile bumped diffuse and bumped specular with one directional light.
			if(!useHigh)
			{
				mat.shader = baseShader;
			}
			else
			{
				mat.shader = higherShader;
			}
		}
	}

	private Shader shaderDiffuse;

	private Shader shaderBumpSpec;

	private Shader shaderMBumpSpec;

	private Shader shaderMBumpSpec1L;

	private Shader shaderMBumpDiff;

	private Shader shaderMVlit;

	private Shader shaderVlit;
	public MenuBarGUI MenuBarGUIScript;

	private bool isHighQuality;

	public GUISkin myGUISkin;

	public virtual IEnumerator  LoadWeaponBundle()
	{
		AssetLoading al = (gameObject.GetComponent(typeof(AssetLoading)) as AssetLoading);
		int  bundleIdx = AssetLoading.GetAssetIdxForName(Menu.mainWeaponListSorted[Menu.selectedWeaponIdx].uniqueName);
		string localPath = "file://" + Application.persistentDataPath + "/" + "A2FR_Resource_" + bundleIdx + ".unity3d";
		print("Getting weapon from bundle " + localPath);
		WWW www = new WWW(localPath);
		yield return www;
		if(www.error == null)
		{
			weaponModel = GameObject.Instantiate(www.assetBundle.mainAsset) as GameObject;
			assetBundle = www.assetBundle;
		}
		else
		{
			print("Error: " + www.error);
			Application.Quit();
		}
	}

	private object bundleInstance;

	private Material bundleInstanceMat;

	private AssetBundle assetBundle;

	public virtual void  Main()
	{
	}

}
