/*
 * Turns the main camera each frame from tilt, touch drag, mouse or gamepad input, and clamps it to
 * lock angles set around the camera's starting rotation. Start caches those limits, finds the
 * reticule and the ControlScript, and registers itself as ControlScript.gShooterCamScript.
 * LateUpdate runs after other updates, so any value written into currFrameFireCamAdjust during the
 * frame is added once and then zeroed. Each frame, CamFloatLoop first moves a small random drift
 * (cameraFloatAdd) per axis, and a platform branch combines that drift with the input into new
 * Euler angles. Outside the ruins level, PreviewAimedAtTarget runs every 0.33 s and passes newly
 * aimed targets to ControlScript.
 */
using UnityEngine;

public class ShooterCam : MonoBehaviour
{	
	private GUIText		guiDbgCtrl;			  //	the GUIText object used to output debugging information
	
	public bool 		noFloatCam;
	public GUIText 		standAlonePlayerWarnText;
	
	
	
	/// <summary>
	/// Shared by all instances and set only through ToggleMouseCameraMovement, which also locks and
	/// hides the cursor; LateUpdate reads it to pick the drift scale and to decide whether mouse
	/// axes are applied.
	/// </summary>
	public static bool cameraMovedByMouse;
	public bool xInverted;
	public bool yInverted;
	public float xIPhoneTiltInputAdjust = 1.0f;
	public float yIPhoneTiltInputAdjust = 1.0f;
	public float xIPhoneJoyInputAdjust = 1.0f;
	public float yIPhoneJoyInputAdjust = 1.0f;
	public float xGamePadAdjust = 50.0f;
	public float yGamePadAdjust = 50.0f;
	public float yIPhoneZeroAngle;
	public float xCamLockAngle = 90;
	public float yCamLockAngle = 30;
	public float basicFOV = 45;
	public float zoomedFOV = 10.0f;
	public float zoomedScopeFOV = 50.0f;
	/// <summary>
	/// Desktop mouse-look sensitivity per axis, multiplied with the Mouse X/Y axes and 0.02; the
	/// zoomed pair replaces it while the weapon is near.
	/// </summary>
	public Vector2 standAloneCamCtrlAdj;
	public Vector2 standAloneZoomedCamCtrlAdj;
	/// <summary>
	/// Start fills these as start rotation ± lock angle, e.g. start pitch 0 with xCamLockAngle 90
	/// gives xCamMin -90 and xCamMax 90.
	/// </summary>
	float yCamStartRot;
	float xCamStartRot;
	float yCamMax;
	float yCamMin;
	float xCamMax;
	float xCamMin;
	float xJoyPos;
	float yJoyPos;
	[HideInInspector]
	public GUITexture gReticule;
	private ControlScript scriptControl;
	
	private bool aimingAtTarget;
	/// <summary>
	/// Neutral tilt reading shared by GetAdjustedTiltValues and GetCalibratedValue; each reading is
	/// measured against it.
	/// </summary>
	public static Vector2 calibrateValues;
	public bool adjustCalibration;
	/// <summary>
	/// Extra rotation in degrees, added to the camera by the next LateUpdate and then zeroed, so
	/// each value written applies once.
	/// </summary>
	public Vector2 currFrameFireCamAdjust;
	public Vector2 defaultCalibValue;
	public float adjTiltVal = 0.0f;
	public float calibTiltVal = 0.0f;
	public float currTiltVal = 0.0f;
	public float maxTiltVal;
	
	public float tiltMaxVal = 1f;
	public float calibSpreadSize = 0;
	public Vector3 adjustedTilt;
	/// <summary>
	/// Low-pass weight: each frame adjustedTilt moves 5% of the way toward the new reading.
	/// </summary>
	public float adjustedTiltFilterFactor = 0.05f;

	
	[HideInInspector]
	public static bool mainCameraIsActive;
	public static	Camera	currTargetCam;
	
// FLOAT CAM
	public float floatCamMaxRadius =1;
	public float floatCamMaxSpeed = 0.5f;
	public float maxDloatCamStrMoveTime = 2.0f;
	float floatCamStrMoveTime = 0.0f;
	Vector2 floatCamTotDelta;
	Vector2 floatCamDestCurDelta;
	Vector2 floatCamDestDelta;
	
	GameObject		lastAimedTarget;
	
	float touchControlMultiplBasic =2;
	float touchControlMultiplNear = 1.3f;
	public float TiltMultiplNear = 1.0f;
	
	/// <summary>
	/// Tilt dead zone for the far weapon; near weapons use the smaller values set in LateUpdate.
	/// </summary>
	float ignoreTiltLessThan = 0.0035f;
	
	/// <summary>
	/// Yaw and pitch accumulated in desktop mouse mode, seeded from the camera's world angles in
	/// Start.
	/// </summary>
	float x = 0.0f;
	float y = 0.0f;
	public Quaternion calibrationQuaternion;
	
	public bool AimingOverAimDisabler = false;

	[HideInInspector]
	public float tiltSensitAdj;
	[HideInInspector]
	public float dragSensitAdj;
	[HideInInspector]
	public bool resetCam;
	
	float timeToCheckTargets = 0.33f;    
	float timeToCheckTargetsCD = 0.0f;   
	
	/// <summary>
	/// One frame's drift step per axis, written by CamFloatLoop; it is a delta, not the accumulated
	/// offset.
	/// </summary>
	Vector3 cameraFloatAdd	= new Vector3();
	// FLOAT CAM
	float FC_maxOffset = 0.4f;
	float FC_maxSpeed = 0.06f;
	Vector2 totalOffset = new Vector2(0.0f,0.0f);
	Vector2 targValue = new Vector2 (0.0f,0.0f);
	
	Vector2 lastMouseDeltaStored;
	/// <summary>
	/// In joystick mode, drift is held at zero while drag continues and for 0.1 s after it stops.
	/// </summary>
	float zeroDeltaDelay = 0.0f;
	bool lastFrameWasStill = false;
	
	public bool opticsActive = false;
	
	public float a1 = 0.0f;
	public float a2 = 0.0f;
	
	
	public virtual	void	Start()
	{
		Vector3 angles = Camera.main.transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		// Limits are fixed here and are not recomputed if the camera's starting rotation changes
		// later.
		yCamStartRot = Camera.main.transform.localEulerAngles.y;
		xCamStartRot = Camera.main.transform.localEulerAngles.x;
		yCamMax = yCamStartRot + yCamLockAngle;
		yCamMin = yCamStartRot - yCamLockAngle;
		xCamMax = xCamStartRot + xCamLockAngle;
		xCamMin = xCamStartRot - xCamLockAngle;
		
		// Requires scene objects named "Reticule" and "Game Controls"; GameObject.Find returns
		// null when either is absent, and the next lines dereference the result.
		gReticule = (GameObject.Find("Reticule")).guiTexture;
		scriptControl = GameObject.Find("Game Controls").GetComponent(typeof(ControlScript)) as ControlScript;
		ControlScript.gShooterCamScript = this;
		
		gReticule.pixelInset = new Rect(0,0, MiscTools.GetAspAdjustedSize(new Vector2(40, 40)).x, MiscTools.GetAspAdjustedSize(new Vector2(40, 40)).y);
		
		// Also sets adjustCalibration, so the first tilt-mode frame resets the camera instead of
		// turning it.
		SetStoredTiltCalibration();
		
		GameObject gGround = GameObject.Find("Ground");
		if( gGround != null )
			gGround.renderer.enabled = false;
		
		mainCameraIsActive = true;
		
		// The warning text is shown only on players other than Android and iPhone.
		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer && standAlonePlayerWarnText != null)
		{
			standAlonePlayerWarnText.enabled = true;		
		}
	}

	/// <summary>
	/// Only Android loads the stored quaternion, falling back to (0, -0.3, 0, 0.9) when no value
	/// was saved; other platforms keep the field's current value.
	/// </summary>
	public virtual void SetStoredTiltCalibration()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			calibrationQuaternion.x = PlayerPrefs.GetFloat("CalibX", 0.0f);
			calibrationQuaternion.y = PlayerPrefs.GetFloat("CalibY", -0.3f);
			calibrationQuaternion.z = PlayerPrefs.GetFloat("CalibZ", 0.0f);
			calibrationQuaternion.w = PlayerPrefs.GetFloat("CalibW", 0.9f);
		}
		
		adjustCalibration = true;
	}
	
	/// <summary>
	/// The axes swap: the stick's negated vertical becomes the pitch input and its horizontal the
	/// yaw input.
	/// </summary>
	public	virtual	void	ReceiveJoystickValues(Vector2 pos)
	{
		xJoyPos = pos.y * -1;
		yJoyPos = pos.x;
	}
	
	/// <summary>
	/// Outside the shoot zone, requests to show the reticule are ignored, while requests to hide it
	/// always go through; aimIsVisible mirrors the texture's state.
	/// </summary>
	public	virtual	void	ToggleReticule(bool on)
	{
		if( !scriptControl.aimInShootZone )
		{
			if( on )
				return;
		}
		
		gReticule.guiTexture.enabled = on;
		
		scriptControl.aimIsVisible = on;
	}
	
	public virtual		GUITexture		GetCurrentRetic()
	{
		return	gReticule;
	}
	
	/// <summary>
	/// Returns the distance from the calibrated reading, scaled by the span from calibration to
	/// maxTiltVal and made negative when the current reading is above calibration. Example on
	/// Android: calibration 0.2, reading 0.5, maxTiltVal -1 gives 0.3 / 1.2 = 0.25, which becomes
	/// -0.25.
	/// </summary>
	public	virtual	float	GetAdjustedTiltValues(bool getX)
	{
		if (getX)
		{
			calibTiltVal = calibrateValues.x;
			currTiltVal = Input.acceleration.x;
		}
		else
		{
			calibTiltVal = calibrateValues.y;
			currTiltVal = Input.acceleration.y;
		}
		
		if( Application.platform == RuntimePlatform.Android )
			maxTiltVal = -1;
		
		adjTiltVal = Mathf.Abs(calibTiltVal - currTiltVal ) / Mathf.Abs( maxTiltVal - calibTiltVal );
		
		if( currTiltVal > calibTiltVal )
		{
			adjTiltVal *= -1;
		}
		
		return adjTiltVal;
	}
	
	// make sure Input.acceleration is adjusted by the calibration
	public virtual    Vector3 FixAcceleration(Vector3 acceleration)
	{
		return calibrationQuaternion * acceleration;
	}
	
	// this is called last [now we use LateUpdate so it's called after all update calls]
    public	virtual	void	LateUpdate() 
	{
		float xTouchAdj = 0.0f;
		float yTouchAdj = 0.0f;
		float camAngX = 0.0f;
		float camAngY = 0.0f;
		float ignoreTiltValue = 0.0f;
		
		// The target preview timer runs before the early returns, so it keeps running while menus
		// are open or the main camera is inactive.
		if( scriptControl.curLevel != gameLevels.levelRuins )
		{
			timeToCheckTargetsCD -= Time.deltaTime;
			if( timeToCheckTargetsCD <= 0 )
			{
				timeToCheckTargetsCD = timeToCheckTargets;
				PreviewAimedAtTarget();
			}
		}
		
		
		if( !mainCameraIsActive )
			return;
		
		if( ControlScript.gCurrWeaponScript == null )
			return;
		
		if( !scriptControl )
			return;
		
		
		
		// With a menu screen open the camera is not driven; a pending calibration is consumed once
		// here by clearing the pending adjustment and zeroing the local angles.
		if( scriptControl.showLevelSettings || scriptControl.showOptionsScreen || scriptControl.showChallengeEndScreen ) 
		{
			if( adjustCalibration == true )
			{
				adjustCalibration = false;
				currFrameFireCamAdjust.x = 0;
				currFrameFireCamAdjust.y = 0;
				Camera.main.transform.localEulerAngles = new Vector3(0, 0);
			}
		}
		else
		{	
			// The camera is left alone while the weapon moves or a zoom gesture is in progress.
			if(	ControlScript.gCurrWeaponScript.weaponState == eWeaponState.MovingClose ||
				ControlScript.gCurrWeaponScript.weaponState == eWeaponState.MovingAway ||
				ControlScript.gCurrWeaponScript.weaponState == eWeaponState.ZoomGesture )
				return;

			cameraFloatAdd.x = 0;
			cameraFloatAdd.y = 0;
			
			// The drift speed scale depends on weapon distance, optics and mouse control: 3 × 0.06
			// gives 0.18 per second for a far weapon with the mouse.
			float floatScale;
			
			if( ControlScript.gCurrWeaponScript.weaponIsNear )
			{
				if( ControlScript.gCurrWeaponScript.weaponOptics != optics.OPTICS_NONE ) 
				{
					if( cameraMovedByMouse ) 
						floatScale = 1f;
					else 
						floatScale = 2f;
				}
				else
				{
					if( cameraMovedByMouse ) 
						floatScale = 2f;
					else 
						floatScale = 2f;
				}
			}
			else
			{
				if( cameraMovedByMouse ) 
					floatScale = 3f;
				else 
					floatScale = 1.3f;
			}
			
			CamFloatLoop(true, floatScale);
			CamFloatLoop(false, floatScale);
			
		
			if( ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ) &&
				ControlScript.gCurrControlType == eCurrControlType.TiltControl )
			{
				Vector3 acceleration = FixAcceleration(Input.acceleration);
			
				// Example of the filter: a starting value of 0 and a steady reading of 1 give
				// 0.05, then 0.0975 on the next frame.
				adjustedTilt.x = (acceleration.x * adjustedTiltFilterFactor) + (adjustedTilt.x * (1.0f - adjustedTiltFilterFactor));
				adjustedTilt.y = (acceleration.y * adjustedTiltFilterFactor) + (adjustedTilt.y * (1.0f - adjustedTiltFilterFactor));
				adjustedTilt.z = (acceleration.z * adjustedTiltFilterFactor) + (adjustedTilt.z * (1.0f - adjustedTiltFilterFactor));
				
				// The threshold is subtracted rather than only cutting small values, so the output
				// rises from 0 at the edge: 0.01 becomes 0.0065 and -0.002 becomes 0.
				ignoreTiltValue = ignoreTiltLessThan;
				if( ControlScript.gCurrWeaponScript.weaponIsNear )
				{
					if( ControlScript.gCurrWeaponScript.weaponOptics != optics.OPTICS_NONE ) 
						ignoreTiltValue = 0.0022f;
					else
						ignoreTiltValue = 0.0028f;
				}
				if( Mathf.Abs(adjustedTilt.x) < ignoreTiltValue )
					adjustedTilt.x = 0;
				else
					if( adjustedTilt.x > 0 )
						adjustedTilt.x = adjustedTilt.x - ignoreTiltValue;
					else
						adjustedTilt.x = adjustedTilt.x + ignoreTiltValue;
				
				if( Mathf.Abs(adjustedTilt.y) < ignoreTiltValue )
					adjustedTilt.y = 0;
				else
					if( adjustedTilt.y > 0 )
						adjustedTilt.y = adjustedTilt.y - ignoreTiltValue;
					else
						adjustedTilt.y = adjustedTilt.y + ignoreTiltValue;
				
				xTouchAdj = adjustedTilt.x * Time.deltaTime * -1;
				yTouchAdj = adjustedTilt.y * Time.deltaTime;
				// Base gain 15, times TiltMultiplNear for a near weapon, times the tiltSensitAdj
				// sensitivity.
				float tiltMultipl = 15;
				if( ControlScript.gCurrWeaponScript.weaponIsNear ) 
					tiltMultipl *= TiltMultiplNear;
				
				tiltMultipl *= tiltSensitAdj;
				
				xTouchAdj *= xIPhoneTiltInputAdjust * tiltMultipl;
				yTouchAdj *= yIPhoneTiltInputAdjust * tiltMultipl;
			}
			else if( ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ) &&
				ControlScript.gCurrControlType == eCurrControlType.JoystickControl )
			{
				float touchControlMultipl;
				if( ControlScript.gCurrWeaponScript.weaponIsNear )
				{ 
					touchControlMultipl = touchControlMultiplNear;
				}
				else
				{
					touchControlMultipl = touchControlMultiplBasic;
				}
				
				// Example: far weapon and dragSensitAdj 1 give 2 / 30 ≈ 0.067 degrees per delta
				// unit; near with optics it becomes 1.3 / 30 × 0.2 ≈ 0.0087.
				touchControlMultipl /= 30;
				touchControlMultipl *= dragSensitAdj;
				if( ControlScript.gCurrWeaponScript.weaponIsNear && ControlScript.gCurrWeaponScript.weaponOptics != optics.OPTICS_NONE ) 
					touchControlMultipl *= 0.2f;
				
				// In this mode these ±1 values only carry the side of the 0–360 range the angle
				// lies on, and GetCamAngClampVal uses that as the direction.
				if( Camera.main.transform.localEulerAngles.y > 0 && Camera.main.transform.localEulerAngles.y < 180 )
				{ 
					yTouchAdj = 1;
				} 
				else 
				{ 
					yTouchAdj = -1;
				}
				if( Camera.main.transform.localEulerAngles.x > 0 && Camera.main.transform.localEulerAngles.x < 180 )
				{ 
					xTouchAdj = 1;
				} 
				else 
				{ 
					xTouchAdj = -1;
				}
				
				// delta × |delta| / 10 replaces the delta only when it is larger, which happens
				// when |delta| > 10: 20 becomes 40, while 5 stays 5.
				float scaledDeltaX = scriptControl.lastMouseDelta.x * Mathf.Abs(scriptControl.lastMouseDelta.x) / 10.0f;
				if( Mathf.Abs(scaledDeltaX) > Mathf.Abs(scriptControl.lastMouseDelta.x) )
					scriptControl.lastMouseDelta.x = scaledDeltaX;
				
				float scaledDeltaY = scriptControl.lastMouseDelta.y * Mathf.Abs(scriptControl.lastMouseDelta.y) / 10.0f;
				if( Mathf.Abs(scaledDeltaY) > Mathf.Abs(scriptControl.lastMouseDelta.y) )
					scriptControl.lastMouseDelta.y = scaledDeltaY;
				
				camAngX = scriptControl.lastMouseDelta.y * touchControlMultipl;
				camAngY = scriptControl.lastMouseDelta.x * touchControlMultipl;
				
				camAngX = Camera.main.transform.localEulerAngles.x + camAngX + currFrameFireCamAdjust.x;
				camAngY = Camera.main.transform.localEulerAngles.y + camAngY + currFrameFireCamAdjust.y;
				
				// Any drag sets a 0.1 s hold; lastFrameWasStill becomes true only after deltas
				// stay zero past that hold.
				if( scriptControl.lastMouseDelta.magnitude > 0 )
				{
					if( lastFrameWasStill )
						cameraFloatAdd *= 0.1f;
					
					lastFrameWasStill = false;
					zeroDeltaDelay = 0.1f;
				}
				else
				{
					if( zeroDeltaDelay > 0 )
					{
						zeroDeltaDelay -= Time.deltaTime;
					}
					else
					{
						lastFrameWasStill = true;
					}
				}
				
				if( zeroDeltaDelay > 0 )
					cameraFloatAdd = Vector2.zero;
				
				// The delta is consumed here so each drag delta is applied in one frame only.
				scriptControl.lastMouseDelta = Vector2.zero;
			}
			else if( Application.platform == RuntimePlatform.WindowsEditor || 
						Application.platform == RuntimePlatform.WindowsPlayer ||
						Application.platform == RuntimePlatform.WindowsWebPlayer ||
						Application.platform == RuntimePlatform.OSXEditor ||
						Application.platform == RuntimePlatform.OSXWebPlayer ||
						Application.platform == RuntimePlatform.OSXPlayer )
			{
				// The mouse moves the camera only while cameraMovedByMouse is set; this branch
				// rotates in world space and returns early, skipping the invert settings, the lock
				// angles and GetCamAngClampVal.
				if( cameraMovedByMouse )
				{
					if( !ControlScript.gCurrWeaponScript.weaponIsNear )
					{	
						x += Input.GetAxis ("Mouse X") *  standAloneCamCtrlAdj.x * 0.02f;
						y -= Input.GetAxis ("Mouse Y") * standAloneCamCtrlAdj.y * 0.02f;
					}
					else
					{
						x += Input.GetAxis ("Mouse X") *  standAloneZoomedCamCtrlAdj.x * 0.02f;
						y -= Input.GetAxis ("Mouse Y") * standAloneZoomedCamCtrlAdj.y * 0.02f;	
					}
				}
				
				// The clamp runs before the adjustment and drift are added, so x and y carry those
				// additions into the next frame, where they are clamped again.
				y = ClampAngle(y, -40, 80);
				x = ClampAngle(x, -60, 60);
				
				y += currFrameFireCamAdjust.x + cameraFloatAdd.x;
				x += currFrameFireCamAdjust.y + cameraFloatAdd.y;
				
				currFrameFireCamAdjust.x = 0;
				currFrameFireCamAdjust.y = 0;
				
				Quaternion rotation = Quaternion.Euler(y, x, 0);
				Vector3 position = rotation * new Vector3(0.0f, 0.0f, -10.0f) + Camera.main.transform.position;
				
				Camera.main.transform.rotation = rotation;
				
				return;
			}
			else 
			{
				// Example: full stick deflection (1) times 50 becomes 50 degrees per second once
				// multiplied by Time.deltaTime below.
				xTouchAdj = Input.GetAxis("Vertical") * xGamePadAdjust;
				yTouchAdj = Input.GetAxis("Horizontal") * yGamePadAdjust;
			}
		
			// apply invert settings
			if( xInverted )
				xTouchAdj = xTouchAdj * -1;
			if( yInverted )
				yTouchAdj = yTouchAdj * -1;
				
			// On mobile, only tilt recomputes the angles here; joystick mode keeps the angles
			// built from the drag delta.
			if ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android )
			{
				if( ControlScript.gCurrControlType == eCurrControlType.TiltControl )
				{
					// rotate the camera only ig not in adjust calibration mode
					if( !adjustCalibration )
					{
						camAngX = Camera.main.transform.localEulerAngles.x + currFrameFireCamAdjust.x + xTouchAdj * Time.deltaTime;
						camAngY = Camera.main.transform.localEulerAngles.y + currFrameFireCamAdjust.y + yTouchAdj * Time.deltaTime;
					}
					else
					{
						resetCam = true;
						adjustCalibration = false;
					}
				}
			}
			else
			{
				// The gamepad turns the camera as the tilt does.
				camAngX = Camera.main.transform.localEulerAngles.x + currFrameFireCamAdjust.x + xTouchAdj * Time.deltaTime;
				camAngY = Camera.main.transform.localEulerAngles.y + currFrameFireCamAdjust.y + yTouchAdj * Time.deltaTime;
			}
			
			// Clearing the filtered tilt as well keeps stale tilt from moving the camera right
			// after the snap to zero; other code can set resetCam too.
			if (resetCam == true)
			{
				camAngX = 0;
				camAngY = 0;
				adjustedTilt.x = 0;
				adjustedTilt.y = 0;
				resetCam = false;
			}

			// With optics active, both limits are divided by 3, e.g. -90..90 becomes -30..30.
			if( opticsActive )
			{
				camAngX = GetCamAngClampVal (camAngX, xCamMin / 3, xCamMax / 3, xTouchAdj);
				camAngY = GetCamAngClampVal (camAngY, yCamMin / 3, yCamMax / 3, yTouchAdj);
			}
			else
			{
				camAngX = GetCamAngClampVal (camAngX, xCamMin, xCamMax, xTouchAdj);
				camAngY = GetCamAngClampVal (camAngY, yCamMin, yCamMax, yTouchAdj);
			}
			
			currFrameFireCamAdjust.x = 0;
			currFrameFireCamAdjust.y = 0;
			
			// Drift is added after clamping, so it can push past a limit by at most the step of
			// one frame.
			Camera.main.transform.localEulerAngles = new Vector3(camAngX + cameraFloatAdd.x, camAngY + cameraFloatAdd.y, 0);
		}
		
	}
	
	/// <summary>
	/// Moves one axis's accumulated drift toward its target by FC_maxSpeed × scale × deltaTime
	/// without overshooting, and picks a new random target in ±FC_maxOffset once the target is
	/// reached. Only the step goes into cameraFloatAdd, because LateUpdate adds it to angles that
	/// carry over between frames. Example: 0.06 × 2 × 0.02 s gives a step of 0.0024.
	/// </summary>
	public virtual void CamFloatLoop( bool isX, float scale )
	{
		float	val;
		float	interpVal = 0.0f;
		float	dest;
		float floatAdd = FC_maxSpeed * scale;

		if( isX )
		{
			val =  totalOffset.x;
			dest = targValue.x;
		}
		else
		{
			val =  totalOffset.y;
			dest = targValue.y;
		}

		// Min and Max below land exactly on dest, so this equality reliably detects arrival.
		if( val == dest )
			dest = Random.Range(-FC_maxOffset, FC_maxOffset);

		if( val < dest )
		{
			interpVal	= floatAdd * Time.deltaTime;
			val = Mathf.Min(val + interpVal, dest);
		}
		else if( val > dest )
		{
			interpVal	= -floatAdd * Time.deltaTime;
			val = Mathf.Max(val + interpVal, dest);
		}

		if( isX )
		{
			cameraFloatAdd.x = interpVal;
			totalOffset.x =  val;
			targValue.x = dest;
		}
		else
		{
			cameraFloatAdd.y = interpVal;
			totalOffset.y = val;
			targValue.y = dest;
		}
	}

	// get the calibrated tilt value
	public virtual float GetCalibratedValue( float curValue )
	{
		// The spread is computed once and kept until calibSpreadSize is set back to 0. Example:
		// tiltMaxVal 1 and calibration x -0.3 give spread 0.3; input is clamped to -0.6..1, so
		// -0.6 maps to -1 and 0 maps to 1.
		if( calibSpreadSize == 0 )
		{
			if( Mathf.Abs(calibrateValues.x) < (tiltMaxVal / 2) )
				calibSpreadSize = Mathf.Abs(calibrateValues.x);
			else
				calibSpreadSize = Mathf.Abs(tiltMaxVal) - Mathf.Abs( calibrateValues.x );
		}
		curValue = Mathf.Clamp(curValue, calibrateValues.x - calibSpreadSize, tiltMaxVal);
		return ( Mathf.Abs(calibrateValues.x) - Mathf.Abs(curValue) ) / calibSpreadSize;
	}
	
	public		virtual	void	ToggleMouseCameraMovement()
	{
		ToggleMouseCameraMovement(!cameraMovedByMouse);
	}
	
	public		virtual	void	ToggleMouseCameraMovement(bool mouseControlled)
	{
		// Turning mouse control on is refused while a menu screen is open; turning it off always
		// goes through.
		if( mouseControlled )
			if ( scriptControl.showLevelSettings || scriptControl.showOptionsScreen || scriptControl.showChallengeEndScreen ) 
				return;
		
		cameraMovedByMouse = mouseControlled;
		Screen.lockCursor = mouseControlled;
		Screen.showCursor = !cameraMovedByMouse;
	}
	
	
	/// <summary>
	/// Handles ranges that cross 0 in Unity's 0–360 Euler angles. When min is below 0, the range
	/// forms a gap between maxVal and 360 + minVal, and a value in that gap goes to minVal for
	/// negative input or to maxVal for positive input. Example: -90..90, val 200, input +1 gives
	/// 90. With input 0 the value is left unchanged. Ranges past 360 mirror this; any other range
	/// is a plain clamp.
	/// </summary>
	public	virtual	float		GetCamAngClampVal(float val, float minVal, float maxVal, float input)
	{
		if( minVal < 0 )
		{
			if( input < 0 && val > maxVal && val < 360 + minVal )
			{
				val = minVal;
			}
			else if( input > 0 && val > maxVal && val < 360 + minVal )
			{
				val = maxVal;
			}
		}
		else if( maxVal > 360 )
		{
			if( input < 0 && val < minVal && val > maxVal - 360 )
			{
				val = minVal;
			}
			else if( input > 0 && val < minVal && val > maxVal - 360 )
			{
				val = maxVal;
			}
		}
		else
		{
			val = Mathf.Clamp(val, minVal, maxVal);
		}
		return val;
	}
	
	/// <summary>
	/// Folds back only one turn before clamping: -370 becomes -10, and 370 becomes 10.
	/// </summary>
	public	static float		ClampAngle(float angle, float min, float max)
	{
		if( angle < -360 )
			angle += 360;
		if( angle > 360 )
			angle -= 360;
		
		return Mathf.Clamp(angle, min, max);
	}
	
	/// <summary>
	/// Returns null on every path. SetPreviewTarget is called only when the aimed object differs
	/// from the last one sent; lastAimedTarget is not cleared when nothing is aimed at, so aiming
	/// back at the same object sends nothing.
	/// </summary>
	public virtual object PreviewAimedAtTarget()
	{
		if( scriptControl == null )
		{
		}
		else if( scriptControl.sceneReady )
		{
			if( ControlScript.gCurrWeaponScript == null )
				return null;
			
			var objInAim = ControlScript.gCurrWeaponScript.GetCurAimedAtTarget();

			if (objInAim != null)
			{
				if( objInAim.gameObject.name == "aimDisabler" )
					AimingOverAimDisabler = true;
				else
					AimingOverAimDisabler = false;
				
				aimingAtTarget = true;
				
				if( objInAim == lastAimedTarget )
					return null;
				lastAimedTarget = objInAim;
				
				scriptControl.SetPreviewTarget(objInAim.gameObject, false);
			}
			else
			{
				aimingAtTarget = false;
			}
		}
		
		return null;
	}
	
	public	virtual	Vector3		GetCameraToReticleDir()
	{
		GUITexture retic = GetCurrentRetic();
		Rect rct = retic.GetScreenRect();
		// The reticule's transform position is read as a screen fraction, scaled to pixels, then
		// offset by half its rect to reach its centre, since Start puts the pixel inset's origin
		// at 0,0.
		float x = Screen.width * retic.transform.position.x + rct.width / 2;
		float y = Screen.height * retic.transform.position.y + rct.height / 2;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(x, y, 0));
		return ray.direction;
	}
	
}
