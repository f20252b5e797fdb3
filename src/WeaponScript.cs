/*
 * Drives one player weapon: it sets up firing, sound and pose data, moves the weapon model between
 * far, near and reload anchor objects, fires bullets it simulates itself with drag and gravity,
 * and passes hits to target scripts and the soldier's talk checks. When a "Pers Data Holder"
 * object exists, Start leaves every weapon but the selected one uninitialized. InitWeapon must run
 * after Start and before firing, since it sets isActive, caches the anchors and draws the weapon
 * through the ReloadWeapon coroutine. FireWeapon puts bullets into the fixed activeBullets pool,
 * and Update advances that pool through SimulateBullets until each bullet hits something or passes
 * bulletTerminalDist. The weaponState field, set by the movement coroutines, gates firing, zooming
 * and reloading, while shot totals and the shot budget live on the ControlScript found in Start.
 */
using UnityEngine;
using System.Collections;



[System.Serializable]
[AddComponentMenu("Arma SR/WeaponlScript")]
public class WeaponScript: MonoBehaviour {
	
	
	// unity inspector exposed variables
    public bool dbgNoGravity;
    /// <summary>
    /// When set, Start copies rounds per minute, magazine size, reload time, fire modes, burst
    /// size, sounds and bullet speed from that object's WeaponScript instead of loading sounds by
    /// name; KickbackType is copied too, but only inside the copyPositionsFrom branch.
    /// </summary>
    public GameObject copyWeapSettingsFrom;
    /// <summary>
    /// FireWeapon turns this into a minimum frame gap using the current frame time: 900 rounds per
    /// minute is 15 per second, so at 60 fps the gap is 60 / 15 = 4 frames, truncated to an int.
    /// </summary>
    public int roundsPerMinute = 900;
    /// <summary>
    /// Multiplies the unit aim direction in FireWeapon, giving each bullet's starting velocity per
    /// second for SimulateBullets.
    /// </summary>
    public int bulletSpeed = 650;
    
    /// <summary>
    /// Magazine size used on every refill; Start also sets the camera script's zoomed FOV to 45
    /// when this is below 10.
    /// </summary>
    public int maxAmmoRounds = 60;
    public float reloadTime = 2f;
    /// <summary>
    /// These three flags decide which modes ChangeFireMode cycles through; with neither semi nor
    /// full allowed, InitWeapon switches the rate button off.
    /// </summary>
    public bool shootingModeSingle = true;
    public bool shootingModeSemi = true;
    public bool shootingModeFull = true;
    /// <summary>
    /// Burst length in SemiMode: once roundsFiredInBurst reaches it, FireWeapon locks the trigger
    /// until release.
    /// </summary>
    public int roundsShotOnSemi = 3;
    public AudioClip[] shotSounds;
    /// <summary>
    /// Clip names under the Sounds/Weapons resource path; when no settings are copied, Start
    /// rebuilds shotSounds from these, replacing any clips set in the inspector, and an empty list
    /// leaves FireWeapon playing the generic shot sound.
    /// </summary>
    public string[] shotSoundsNames;
    public AudioClip reloadSound;
    /// <summary>
    /// Loaded and instantiated as reloadSound only when neither null nor empty; otherwise the
    /// inspector clip stays, and with no clip at all ReloadWeapon plays and times the generic shot
    /// sound instead.
    /// </summary>
    public string reloadSoundName;
    public GameObject dbgObj;
    /// <summary>
    /// When set, Start finds the anchors, muzzle, sight and sight plane under this object by path;
    /// InitWeapon later searches this weapon's own children only for the ones still null.
    /// </summary>
    public GameObject copyPositionsFrom;
    /// <summary>
    /// Any value other than AutomaticGuns makes DelayedInit halve the scale of the shared automatic
    /// muzzle flashes on the ControlScript.
    /// </summary>
    public eMuzzleFlashes MuzzleFlashes = eMuzzleFlashes.AutomaticGuns;
    
    [HideInInspector]
    public GameObject WeaponModel;
    
    // weapon positions in the level
    private GameObject WeaponFarPosition;
    /// <summary>
    /// Anchor objects whose transforms give the model's poses: far is the drawn pose, near is where
    /// CloseWeaponIn brings it when zooming, and reload is the pose ReloadWeapon visits; InitWeapon
    /// deactivates them after lookup, so only their transforms are used.
    /// </summary>
    private GameObject WeaponNearPosition;
    private GameObject WeaponReloadPosition;
	
    // muzzle and sight
    private GameObject muzzle;
    /// <summary>
    /// The sight's on-screen spot places the reticle in AdjustReticlePos; sight and sightPlane also
    /// give the direction of near shots in FireWeapon, with sightPlane checked first.
    /// </summary>
    private GameObject sight;
    private GameObject sightPlane;
    
    // script refs
    [HideInInspector]
    public SoldierScript SoldierCharScript;

    // kickback variables
    public eKickBacks KickbackType = eKickBacks.HandGun;
    /// <summary>
    /// Defaults only; SetKickbackValues overwrites all five from KickbackType during Start.
    /// </summary>
    private float kickBackNearDist = 0.015f;
    private float kickBackFarDist = 0.015f;
    private float kickBackTime = 0.3f;
    private float minCamAngleAddPerShot = 0.3f;
    private float maxCamAngleAddPerShot = 1f;

	// is it active and how many shots in the air
    private bool isActive = false;
    /// <summary>
    /// Number of occupied bullet slots: CreateBullet raises it and SimulateBullets lowers it before
    /// each RemoveBullet, letting Update skip the simulation at zero.
    /// </summary>
    private int shotsInAir = 0;
    
    // unity exposed stuff, that can no be changed	
    [HideInInspector]
    public eWeaponState weaponState;
    /// <summary>
    /// Cycled by ChangeFireMode; FireWeapon reads it for burst counting and PlayShotSound for how
    /// long a shot's audio object lives.
    /// </summary>
    [HideInInspector]
    public eCurrShootMode currShotMode;
    [HideInInspector]
    public bool weaponIsNear;

    
    /// <summary>
    /// Static, so the flag is shared by every WeaponScript: FireWeapon sets it after a single shot,
    /// a finished burst or an emptied magazine, and ResetFire clears it.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public static  bool waitForTriggerRelease = false;
    /// <summary>
    /// Rounds in the magazine; FireWeapon refuses to fire at zero, and refills respect the
    /// ControlScript's maxBulletsToUse budget unless that is -1.
    /// </summary>
    [HideInInspector]
    public int ammoRoundsLeft;
    [HideInInspector]
    public int roundsFiredInBurst = 0;
    
    /// <summary>
    /// Read only by the log line in ChangeFireMode.
    /// </summary>
    private  string WeaponModeName = "SINGLE";
	
    // self references and stuffs
    private ControlScript scriptGameControls;
    private ShooterCam scriptMainCam;
    /// <summary>
    /// Counts Update calls a shown muzzle flash has stayed visible: it goes 0 to 1, then 1 to 2,
    /// and on the third call the flash is hidden and the count reset.
    /// </summary>
    private int muzzleFlashVisibleFramesCount = 0;
    /// <summary>
    /// Frame number of the last shot, used both for the rate limit and to allow at most one shot
    /// per frame.
    /// </summary>
    private int lastFrameFired = 0;
    private GameObject curMuzzleFlash;
	
    private float zoomSnapSpeed = 5f;
    /// <summary>
    /// MoveMeTo adds deltaTime times this to its progress, so a full zoom move lasts about 1 / 6 of
    /// a second.
    /// </summary>
    private float zoomSpeed = 6;
    /// <summary>
    /// Set by the first InitWeapon so later InitWeapon calls skip the path lookups and child setup.
    /// </summary>
    private bool childrenCached = false;
    
    // bullets and simulations
    [HideInInspector]
    public float cGravity = (float) 9.8066 ;//		/* Gravity acceleration (m/sec) */
    [HideInInspector]
    public float bulletTerminalDist =200;
    [HideInInspector]
    public int maxSimulatedBullets = 20;
    [HideInInspector]
    public armaBullet[] activeBullets = new armaBullet[20];
	
    // level placed named
    public Texture2D weaponNearSightOverlay;
    public Texture2D weaponNearSightOverlayCenter;
    public Vector2 weaponNearSightOvrCntrPos;
    /// <summary>
    /// Screen rect of the centre overlay, computed once in Start from the screen size at that
    /// moment.
    /// </summary>
    public Rect weaponNearSightOvrCntrRect;
    public bool hideWeaponWhenNear;
    public bool nearSightCenterPivotOnTxtTop;
    /// <summary>
    /// Only when true does Start size the centre overlay; otherwise the size stays zero, so the
    /// rect has zero width and height.
    /// </summary>
    public bool resizeCenterWith1024Base = false;
	

    
    // this is for achievement sniper only
    public bool WeaponZoomDisabled = false;
    
    // magnified optics (that was for sniper only, on for now, but script still supports it)
    public optics weaponOptics = optics.OPTICS_NONE;
    public bool willReloadWhenBackInPos = false;
    /// <summary>
    /// Simulation step in seconds for near shots; hip shots use a fixed 0.05.
    /// </summary>
    public float bulletSimulTime  = 0.1f;

    /// <summary>
    /// Found in Start by object name; its selectedWeaponName decides whether this weapon
    /// initializes.
    /// </summary>
    [HideInInspector]
	public PersDataHolder persDataHolderScript;	// persistent data holder
    // *******************************************************************************************
	// WEAPON INITIALIZATION, PREPARATION
    // *******************************************************************************************
	
	// called only on start
	public virtual void Start(){
	

		// check if we don't need to init this weapon. happens only if this is the one selected by user to draw now
		GameObject tmpHolder = GameObject.Find("Pers Data Holder") ;
		// With no holder object in the scene, every weapon runs the full setup.
		if (tmpHolder != null)
		{
			persDataHolderScript = tmpHolder.GetComponent(typeof(PersDataHolder)) as PersDataHolder ;// initialize persistent data holder
			// The selection is matched against the GameObject's name, so weapon objects must be
			// named as the holder stores them.
			if (persDataHolderScript.selectedWeaponName != gameObject.name)
				return  ;// this is not the weapon the user selected, so do nothing
		}

		// Stays null when no source is set or the source has no WeaponScript, and the weapon then
		// loads its own sounds below.
		WeaponScript copiedWeapSettScript = null ;
        if (copyWeapSettingsFrom != null)
            copiedWeapSettScript = copyWeapSettingsFrom.GetComponent(typeof(WeaponScript)) as WeaponScript ;
        // An object without a weapon script is logged, and the weapon keeps its own settings.
        if (copyWeapSettingsFrom != null && copiedWeapSettScript == null)
            Debug.LogError("Weapon "+gameObject.name+" tries to copy weapon settings from invalid object") ;
        // The clip array is assigned by reference, so this weapon and the source share the same
        // shotSounds array.
        if (copiedWeapSettScript != null)
		{
            roundsPerMinute = copiedWeapSettScript.roundsPerMinute;
            maxAmmoRounds = copiedWeapSettScript.maxAmmoRounds;
            reloadTime = copiedWeapSettScript.reloadTime;
            shootingModeSingle = copiedWeapSettScript.shootingModeSingle;
            shootingModeSemi = copiedWeapSettScript.shootingModeSemi;
            shootingModeFull = copiedWeapSettScript.shootingModeFull;
            roundsShotOnSemi = copiedWeapSettScript.roundsShotOnSemi;
            roundsShotOnSemi = copiedWeapSettScript.roundsShotOnSemi;
            shotSounds = copiedWeapSettScript.shotSounds;
            reloadSound = copiedWeapSettScript.reloadSound;
			bulletSpeed = copiedWeapSettScript.bulletSpeed;
		}else
		{
			// this weapon is using it's own settings
			// load sounds
            shotSounds = new AudioClip[shotSoundsNames.Length];
	        // Each name loads one clip; a name with no matching AudioClip leaves null in that
	        // slot, which FireWeapon logs and replaces with the generic sound.
	        if (shotSoundsNames.Length > 0)
	        {
	            for (int tmpInt = 0; tmpInt < shotSounds.Length; tmpInt ++)
	                shotSounds[tmpInt] = Resources.Load("Sounds/Weapons/"+shotSoundsNames[tmpInt], typeof(AudioClip)) as AudioClip ;
	        }

            if (reloadSoundName != string.Empty && reloadSoundName != null)
				reloadSound =  Instantiate(Resources.Load("Sounds/Weapons/"+reloadSoundName, typeof(AudioClip)) as AudioClip) as AudioClip ;

		}
        
        // GameObject.Find only returns active objects, so the source is activated recursively for
        // the lookups, then its children are switched off again while its root stays active.
        if (copyPositionsFrom != null)
        {
            copyPositionsFrom.SetActiveRecursively(true);

            WeaponNearPosition =  GameObject.Find(copyPositionsFrom.name+"/pos near") ;
            WeaponFarPosition  = GameObject.Find(copyPositionsFrom.name+"/pos far") ;
            WeaponReloadPosition  = GameObject.Find(copyPositionsFrom.name+"/pos reload") ;


            sightPlane = GameObject.Find(copyPositionsFrom.name+"/weapon/sight plane") ;
            muzzle  = GameObject.Find(copyPositionsFrom.name+"/weapon/muzzle") ;
            sight = GameObject.Find(copyPositionsFrom.name+"/weapon/sight") ;
 
            copyPositionsFrom.SetActiveRecursively(false);
            copyPositionsFrom.active = true;
            // The kickback type is taken from the settings source only when positions are copied
            // as well; SetKickbackValues below turns it into numbers.
            if (copyWeapSettingsFrom != null)
               	KickbackType = copiedWeapSettScript.KickbackType;
        }

        // Example with resizeCenterWith1024Base on a 2048x1536 screen and a 256x128 texture: width
        // 2048 / 1024 * 256 = 512, height 512 / 256 * 128 = 256, x = 1024 - 256 = 768, and y = 768
        // - 128 = 640, or 768 when the pivot is on the texture top.
        if (weaponNearSightOverlayCenter != null)
        {
            // recalc center overlay to fit in screen
            Vector2 sz = new Vector2();
            if (resizeCenterWith1024Base)
            {
                sz.x = Screen.width / 1024f * weaponNearSightOverlayCenter.width ;
                sz.y = sz.x / weaponNearSightOverlayCenter.width * weaponNearSightOverlayCenter.height;
            }
            weaponNearSightOvrCntrPos.x = Screen.width / 2 - sz.x / 2;
            if (!nearSightCenterPivotOnTxtTop)
                weaponNearSightOvrCntrPos.y = Screen.height / 2 - sz.y / 2;
            else
                weaponNearSightOvrCntrPos.y = Screen.height / 2;

            weaponNearSightOvrCntrRect = new Rect(weaponNearSightOvrCntrPos.x, weaponNearSightOvrCntrPos.y, sz.x, sz.y);

        }

        // Only logged; InitWeapon later looks the model up by the "/weapon" path if it is still
        // missing.
        if (WeaponModel == null)
			Debug.LogError("Weapon "+gameObject.name+" has no weapon model attached") ;
        
        // Starts full; the draw run by InitWeapon then trims this to the shot budget if one is
        // set.
        ammoRoundsLeft = maxAmmoRounds;

        // Nearly every later method goes through these two references, so both objects must exist
        // when Start runs.
        scriptGameControls = GameObject.Find("Game Controls").GetComponent(typeof(ControlScript)) as ControlScript ;
        scriptMainCam = Camera.main.GetComponent(typeof(ShooterCam)) as ShooterCam ;

        // Runs after KickbackType may have been copied, so a copied type takes effect here.
        SetKickbackValues();
        
        // delayed init
        Invoke("DelayedInit", 1f);
        // Magazines under 10 rounds get a zoomed FOV of 45 on the shared camera script.
        if (maxAmmoRounds <10)
            scriptMainCam.zoomedFOV = 45;
        
    }

    /// <summary>
    /// Runs one second after Start through Invoke, for each weapon that passed the selection check.
    /// </summary>
    public virtual void DelayedInit()
    {
        GetSoldierRef();
        // Halves the shared flashes once per weapon that reaches this, so several such weapons
        // shrink them further.
        if (MuzzleFlashes != eMuzzleFlashes.AutomaticGuns)
            ScaleMuzzleFlashes();
    }
    
    public virtual void GetSoldierRef()
    {
        // SoldierCharScript stays null when no object named "Soldier" exists; SimulateBullets
        // calls this again before using it.
        GameObject character = GameObject.Find("Soldier");
        
        if (character != null)
            SoldierCharScript = character.GetComponent(typeof(SoldierScript)) as SoldierScript ;
    }
    /// <summary>
    /// Places the reticle GUI texture in viewport coordinates so it sits on the sight as seen from
    /// the near pose, or on the screen centre for optics or when there is no sight.
    /// </summary>
    public virtual void AdjustReticlePos()
    {
        Vector3 pos = new Vector3();
        Rect r = scriptMainCam.gReticule.guiTexture.GetScreenRect();

        // reticle autoadjust
        if (weaponOptics != optics.OPTICS_NONE || sight == null)
        {
            scriptMainCam.gReticule.transform.position = pos;

            // Subtracting half the reticle's screen rect, as a viewport fraction, centres it on
            // the point: a 64 px reticle on a 1024 px wide screen shifts by 32 / 1024 = 0.03125,
            // giving x = 0.46875.
            pos.x = 0.5f - (r.width / 2) /  Screen.width;
            pos.y = 0.5f - (r.height / 2) /  Screen.height;
        }else
        {
            // reticle reset
            // 1. save the weapon pos
            Vector3 curPos = WeaponModel.transform.position;
            // The model is posed at the near anchor only for the projection and put back within
            // this same call, so the reticle matches where the sight will be when zoomed in.
            Quaternion curRot = WeaponModel.transform.rotation;
            // 2. temporary move it to near pos
            WeaponModel.transform.position = WeaponNearPosition.transform.position;
            WeaponModel.transform.rotation = WeaponNearPosition.transform.rotation;
            // 3. calculate screen space pos of the sight
            
            pos = Camera.main.WorldToViewportPoint( sight.transform.position);
            // 4. move the weapon back in the original pos
            WeaponModel.transform.position = curPos;
            WeaponModel.transform.rotation = curRot;

            pos.x = pos.x - ((r.width / 2) /  Screen.width);
            pos.y = pos.y - ((r.height / 2) /  Screen.height);
        }
        scriptMainCam.gReticule.transform.position = pos;
    }
    
    // set the kickback values depending on the weapon
    public virtual void SetKickbackValues()
    {
        // Only these two types get recoil; every other type zeroes all five values, so KickBack
        // adds no camera jitter and no offset.
        if (KickbackType == eKickBacks.HandGun || KickbackType == eKickBacks.AutomaticRifle)
        {
            kickBackNearDist = 0.0025f;
            kickBackFarDist = 0.015f;
            kickBackTime = 0.3f;
            minCamAngleAddPerShot = 0.3f;
            maxCamAngleAddPerShot = 1.0f;

        }else
        {
            // With kickBackTime at zero, KickBackReturnMovement's rate is 1 / 0 = float infinity,
            // so its loop ends after one frame with Lerp clamped to the end pose.
            kickBackNearDist = 0;
            kickBackFarDist = 0;
            kickBackTime = 0;
            minCamAngleAddPerShot = 0;
            maxCamAngleAddPerShot = 0;
        }
    }
    // *******************************************************************************************
	// WEAPON INITIALIZATION, PREPARATION
    // *******************************************************************************************
    
	// called each frame, but only when weapon is active
	public virtual void Update()
	{
		// An unselected weapon switches itself off as soon as a current weapon exists (it left
		// Start early, without the controls).
		if (!isActive && ControlScript.gCurrWeaponScript != null)
		{
			gameObject.active = false  ;
            return;

		}
        // A weapon does nothing here until InitWeapon sets isActive.
        if (!isActive)
            return;
        
        // A debug switch on the ControlScript halts bullet simulation and flash handling.
        if (scriptGameControls.dbgNoScript)
            return ;
        
        
        // SimulateBullets gets the frame time and decides per bullet whether a step is due.
        if (shotsInAir > 0)
            SimulateBullets(Time.deltaTime);
        
        
        // reset muzzle flash if needed
        if (curMuzzleFlash != null)
            if (curMuzzleFlash.renderer.enabled && muzzleFlashVisibleFramesCount <= 1)
                muzzleFlashVisibleFramesCount ++;
            else
            {
                // Clearing curMuzzleFlash here also makes the outer null check skip later frames
                // until the next ShowMuzzleFlash.
                HideMuzzleFlash();
                muzzleFlashVisibleFramesCount = 0;
            }
        
	}

    // init the weapon variables
    public virtual void InitWeapon()
    {

        // Lets Update run the bullet simulation and flash handling for this weapon.
        isActive=true ;


        // preload all the weapon shooting sounds to fix the delay at first shot
        Invoke("FakeSoundsPreload", 0.1f);

        // Path lookups need the hierarchy active, hence SetActiveRecursively first; fields already
        // filled from copyPositionsFrom are kept.
        if (!childrenCached)
        {
            childrenCached = true;
            gameObject.SetActiveRecursively(true);
            if (WeaponModel == null)
                WeaponModel = GameObject.Find(gameObject.name+"/weapon") ;

            if (WeaponNearPosition == null)
                WeaponNearPosition =  GameObject.Find(gameObject.name+"/pos near") ;
 
            if (WeaponFarPosition == null)
             	WeaponFarPosition = GameObject.Find(gameObject.name+"/pos far") ;
			
            if (WeaponReloadPosition == null)
             	WeaponReloadPosition = GameObject.Find(gameObject.name+"/pos reload") ;

            if (muzzle == null)
			muzzle = GameObject.Find(gameObject.name+"/weapon/muzzle") ;
			
            if (sight == null)
			sight = GameObject.Find(gameObject.name+"/weapon/sight") ;

            if (sightPlane == null)
			sightPlane = GameObject.Find(gameObject.name+"/weapon/sight plane") ;
			
            // From here the anchors and muzzle serve only as transforms; the sight plane is the
            // one child kept active and rendered.
            WeaponNearPosition.active = false;
            WeaponFarPosition.active = false;
            WeaponReloadPosition.active = false;
            muzzle.active = false;
            if (sight!= null)
                sight.active = false;

            if (sightPlane != null)
            {
				sightPlane.active = true;
                sightPlane.renderer.enabled = true;
            }                
        }

        // ReloadWeapon plays its clip through the model's AudioSource, so one is added if missing.
        if (WeaponModel.GetComponent(typeof(AudioSource)) as AudioSource  == null)
        {
            Debug.LogWarning("Weapon "+gameObject.name+" should have an AudioSource component");
            WeaponModel.AddComponent(typeof (AudioSource));
        }
        
        // Needs WeaponNearPosition and sight set above, since it briefly poses the model at the
        // near anchor.
        AdjustReticlePos();

        // Starts at the far pose in Ready state, which the ReloadWeapon call below requires.
        WeaponModel.transform.position = WeaponFarPosition.transform.position;
        WeaponModel.transform.rotation = WeaponFarPosition.transform.rotation;
        weaponState = eWeaponState.Ready ;

        // turn on reticule
        scriptMainCam.ToggleReticule(true);

        // Taken from the level setting on each initialization, replacing the field's default.
        bulletTerminalDist = (float) FRLevel.sMaxDistToSimulateBullets;

        Camera.main.fieldOfView = scriptMainCam.basicFOV;

        // Draw only: the coroutine snaps the model to the reload pose, trims ammo to the budget,
        // then moves it back to the far anchor and sets Ready again.
        StartCoroutine(ReloadWeapon(false ,true)) ;
        
        // Without semi or full modes there is nothing to cycle, so the rate button is turned off.
        if (!shootingModeSemi && !shootingModeFull)
            scriptGameControls.ToggleButton("myChangeRateButton", false);
        
    }
	
	// redraw an already initialized weapon
    public virtual void ReDrawWeapon()
    {
            // Unlike InitWeapon there are no lookups, no draw animation and no reticle adjustment;
            // with a budget of 100, 95 shots fired and a 30-round magazine, the refill gives 5
            // rounds.
            WeaponModel.transform.position = WeaponFarPosition.transform.position;
            WeaponModel.transform.rotation = WeaponFarPosition.transform.rotation;
            weaponState = eWeaponState.Ready ;

            // turn on reticule
            scriptMainCam.ToggleReticule(true);
            // With a shot budget (not -1), redrawing restores only the rounds still allowed, at most
            // a full magazine.
            if (scriptGameControls.maxBulletsToUse != -1)
                ammoRoundsLeft = Mathf.Min(maxAmmoRounds, scriptGameControls.maxBulletsToUse - scriptGameControls.totalBulletsFired) ;
            else 
                ammoRoundsLeft = maxAmmoRounds ;

            Camera.main.fieldOfView = scriptMainCam.basicFOV;

    }
	
    public virtual void DeactivateWeapon()
    {
    }

    public virtual void WeaponSnapToClosestPos(float curZoom)
    {
        // A near weapon goes back to far when curZoom is 0.5 or more and otherwise returns near; a
        // far weapon goes to far when curZoom is 0.5 or less and moves near above that, e.g. far
        // at 0.7 runs CloseWeaponIn. Each coroutine starts its lerp at the opposite anchor, not at
        // the model's current spot.
        if ((weaponIsNear && curZoom >= 0.5f || (!weaponIsNear && !(curZoom > 0.5f))))
                    StartCoroutine(MoveWeaponAway()) ;
                else
                    StartCoroutine( CloseWeaponIn());
        
    }

    public virtual void ZoomWeapon(bool zoomIn)
    {
        // Zoom requests are ignored unless weaponState is Ready, so they do nothing during recoil,
        // reload or another move.
        if (zoomIn && weaponState == eWeaponState.Ready && !weaponIsNear)
            StartCoroutine(CloseWeaponIn());
        else
        if (!zoomIn && weaponState == eWeaponState.Ready && weaponIsNear)
                StartCoroutine(MoveWeaponAway());
    }
    

    
	// called from the UI and evaluates the script for the weapons
    // and change accordingly to the button that was pressed
	public virtual void ChangeFireMode()
	{
        // Single goes to Semi if allowed, else to Full if allowed, else stays Single; Semi goes to
        // Full if allowed, else Single; Full goes to Single. With only Single and Full enabled the
        // cycle is Single, Full, Single.
        if (currShotMode == eCurrShootMode.SingleMode)
        {
            if (shootingModeSemi)
                currShotMode = eCurrShootMode.SemiMode;
            else
                if (shootingModeFull)
                    currShotMode = eCurrShootMode.FullMode;
                
        }else 
            if (currShotMode == eCurrShootMode.SemiMode)
            {
                // semi found before, so look for the full
                 if (shootingModeFull)
                     currShotMode = eCurrShootMode.FullMode;
                else
                    currShotMode = eCurrShootMode.SingleMode;
            }else
                    currShotMode = eCurrShootMode.SingleMode;
                
            // The alternate texture index 1, 2 or 3 on the rate button matches Single, Semi and
            // Full.
            if (currShotMode == eCurrShootMode.SingleMode)
            {
                scriptGameControls.SetButtonAltTexture("myChangeRateButton",1);
                WeaponModeName = "SINGLE";

            }
            else
                if (currShotMode == eCurrShootMode.SemiMode)
                {
                    scriptGameControls.SetButtonAltTexture("myChangeRateButton",2);
                    WeaponModeName = "SEMI";

                }
                else
                {
                    scriptGameControls.SetButtonAltTexture("myChangeRateButton",3);
                    WeaponModeName = "FULL";
                }
            Debug.Log("Current rate of fire: "+WeaponModeName); 
            


	}

    // snap weapon to near pos
    public virtual IEnumerator CloseWeaponIn()
    {

        // With zoom disabled the coroutine ends at once and weaponState is left unchanged.
        if (WeaponZoomDisabled)
            yield break;
        // MoveMeTo reads this state to pick the FOV target and the scope fade direction.
        weaponState = eWeaponState.MovingClose;
        scriptMainCam.ToggleReticule(false);
            yield return StartCoroutine(MoveMeTo(WeaponModel, WeaponFarPosition, WeaponNearPosition, zoomSpeed));
        // hide the weapon model as it might be too close to the camera

        weaponIsNear = true;
        weaponState = eWeaponState.Ready;

        // Hides resWeaponModel on the ControlScript, not WeaponModel; MoveWeaponAway, ReloadWeapon
        // and MoveWeaponAlongZoomPath show it again.
        if (hideWeaponWhenNear)
           scriptGameControls.resWeaponModel.renderer.enabled = false;

        // With optics, the FOV jumps to the scope value after the move and the scope overlay and
        // shoot point are set; without optics the zoomed FOV is set exactly, ending MoveMeTo's
        // easing.
        if (weaponOptics != optics.OPTICS_NONE)
        {
            scriptGameControls.ToggleSkyBoxPlane(true);
            scriptMainCam.opticsActive = true;

            Camera.main.fieldOfView = scriptMainCam.zoomedScopeFOV;

            scriptGameControls.SetScreenShootPoint(weaponOptics);
            scriptGameControls.ToggleOptOverlay(true);

        }else
            Camera.main.fieldOfView = scriptMainCam.zoomedFOV;

    }

    // snap weapon to far pos
    public virtual IEnumerator MoveWeaponAway()
    {
        // Optics are switched off before the move starts, so the FOV drops to basic at once; the
        // overlay and screen shoot point are cleared for every weapon, with or without optics.
        if (weaponOptics != optics.OPTICS_NONE)
        {
            scriptGameControls.ToggleSkyBoxPlane(false);
            scriptMainCam.opticsActive = false;
            Camera.main.fieldOfView = scriptMainCam.basicFOV;
        }
        scriptGameControls.ToggleOptOverlay(false);

        scriptGameControls.SetScreenShootPoint(optics.OPTICS_NONE);
        
        if (hideWeaponWhenNear)
           scriptGameControls.resWeaponModel.renderer.enabled = true;

        // The reticle returns at the start of the move, not after it.
        weaponState = eWeaponState.MovingAway;
        // turn reticule on
        scriptMainCam.ToggleReticule(true);
        yield return StartCoroutine(MoveMeTo(WeaponModel, WeaponNearPosition, WeaponFarPosition, zoomSpeed));

        weaponIsNear = false;
        weaponState = eWeaponState.Ready;

    }

    // move the weapon from it's current position to another one, in a constrained movement
    public virtual IEnumerator MoveMeTo(GameObject     movedObj, GameObject startObj, GameObject  destObj, float moveSpeed)
    {
        // Progress t grows by deltaTime * moveSpeed and is clamped to 1, so the last frame lands
        // exactly on the destination; at 60 fps with speed 6, t rises by 0.1 per frame and the
        // move takes 10 frames.
        float t= 0;
        
        // Moving away with optics starts with the scope fully opaque.
        if (weaponOptics != optics.OPTICS_NONE && weaponState != eWeaponState.MovingClose)
            scriptGameControls.scopeFadeAlpha = 1f;

        while(t < 1.0f)
        {
            t += Time.deltaTime * moveSpeed;
            t = Mathf.Min(t,1f);
            movedObj.transform.position = Vector3.Lerp(startObj.transform.position, destObj.transform.position, t);
            // Without optics the FOV is lerped from its own current value each frame with a
            // growing t, which eases toward the target instead of moving in a straight line.
            if (weaponOptics != optics.OPTICS_NONE)
            {
                if (weaponState == eWeaponState.MovingClose)
                {
                    // Closing in fades the scope in over the last 30 percent of the move, e.g. t =
                    // 0.85 gives (0.85 - 0.7) / 0.3 = 0.5; moving away fades it as 1 - 1.5t,
                    // reaching 0 near t = 0.67.
                    if (t > 0.7f)
                        scriptGameControls.scopeFadeAlpha = ((t-0.7f) / (0.3f));
                }else
                    scriptGameControls.scopeFadeAlpha = 1f - t * 1.5f;
            }else
                // adjust camera fov
                if (weaponState == eWeaponState.MovingClose)
                    Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, scriptMainCam.zoomedFOV, t);
                else
                    Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, scriptMainCam.basicFOV, t);
            // Rotation is not interpolated: the model takes the destination's local rotation from
            // the first frame.
            movedObj.transform.localRotation = destObj.transform.localRotation;

            yield return null;
        }
    }
    
    // apply the kick back to the weapon and start the movement back to the
    // appopriate position
    public virtual void KickBack() 
    {
        float kickBackDistance =0;
        GameObject destObj = null;
        
        // A second call during KickBack is ignored, but in KickBackRet a new shot restarts the
        // recoil.
        if (weaponState == eWeaponState.KickBack)
                return;

        // For handguns and rifles the camera's per-frame fire adjustment loses a random 0.3 to 1
        // on x and gets a random shift between -0.3 and 0.3 on y.
        scriptMainCam.currFrameFireCamAdjust.x -=  Random.Range(minCamAngleAddPerShot, maxCamAngleAddPerShot);
        scriptMainCam.currFrameFireCamAdjust.y -=  Random.Range(-minCamAngleAddPerShot, minCamAngleAddPerShot);


        weaponState = eWeaponState.KickBack ;
        if (weaponIsNear)
        {
            kickBackDistance = kickBackNearDist;
            destObj = WeaponNearPosition ;
        }else{
            kickBackDistance = kickBackFarDist ;
            destObj = WeaponFarPosition ;
        }
        
		// The offset is measured along local z from the anchor, not from the current pose, so
		// back-to-back shots do not push the model further back.
		float destZ = destObj.transform.localPosition.z -  kickBackDistance;
		Vector3 tmpVect ;
		tmpVect = WeaponModel.transform.localPosition;
		tmpVect.z = destZ ;
		WeaponModel.transform.localPosition = tmpVect;
        // StopCoroutine with a string only stops coroutines started with the same string, which is
        // why both calls use the name; a running return movement restarts from the new offset.
        StopCoroutine("KickBackReturnMovement");
        StartCoroutine("KickBackReturnMovement");
        
    }
    public virtual IEnumerator KickBackReturnMovement() 
    {
		// With kickBackTime 0.3 the rate is about 3.33, so the model returns over about 0.3
		// seconds.
		float rate = 1/kickBackTime;
        float t =0 ;
        Vector3 startPos = new Vector3(),endPos = new Vector3();
        
		// FireWeapon accepts this state too, so a new shot and KickBack can interrupt the return.
		weaponState = eWeaponState.KickBackRet;

		if (!weaponIsNear)
            endPos = WeaponFarPosition.transform.localPosition ;
        else
            endPos = WeaponNearPosition.transform.localPosition ;
        
        startPos = WeaponModel.transform.localPosition;

        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            WeaponModel.transform.localPosition = Vector3.Lerp(startPos, endPos, t);
            yield return null;
        }
        // Ready is set again only once the return is complete.
        weaponState = eWeaponState.Ready;
        
    }
	
	// use a % of the zooming to specify perc of movement (0..1)
	public virtual void MoveWeaponAlongZoomPath(float perc)
	{
        // perc of 1 or more hands off to the snap coroutines and makes the controls ignore
        // gestures until release; below 1 the pose and FOV follow perc directly from the current
        // end, so from far at 0.5 the model sits halfway between anchors with the FOV halfway
        // between basic and zoomed.
        if (perc >= 1.0f)
		{
            // end of the zoom path
            if (weaponIsNear)
                StartCoroutine(MoveWeaponAway()) ;
			else
                StartCoroutine(CloseWeaponIn()) ;
            scriptGameControls.ignoreGestTillRelease = true;
            
		}else
		{
            // During a manual zoom the reticle is hidden and the model shown, whichever end it
            // started from.
            scriptMainCam.ToggleReticule(false);
			if (hideWeaponWhenNear)
                scriptGameControls.resWeaponModel.renderer.enabled = true;

            // middle of the zoom path
            if (!weaponIsNear)
			{
                WeaponModel.transform.localPosition = Vector3.Lerp(WeaponFarPosition.transform.localPosition, WeaponNearPosition.transform.localPosition, perc);
                Camera.main.fieldOfView = Mathf.Lerp(scriptMainCam.basicFOV, scriptMainCam.zoomedFOV, perc);
				WeaponModel.transform.rotation= Quaternion.Slerp( WeaponFarPosition.transform.rotation, WeaponNearPosition.transform.rotation, perc);
			}else
			{
				WeaponModel.transform.localPosition = Vector3.Lerp(WeaponNearPosition.transform.localPosition,WeaponFarPosition.transform.localPosition,  perc);
                Camera.main.fieldOfView = Mathf.Lerp(scriptMainCam.zoomedFOV, scriptMainCam.basicFOV, perc);
				WeaponModel.transform.rotation= Quaternion.Slerp( WeaponNearPosition.transform.rotation, WeaponFarPosition.transform.rotation, perc);
			}
			
		}
	}
	
	// start a normal reload
    public virtual void ReloadWeapon()
    {
        // Player-requested reload: animated, and not a weapon change.
        StartCoroutine(ReloadWeapon(false, false));
    }

	// reload weapon to automatically take ttl ammo available in the current round
    public virtual IEnumerator ReloadWeapon(bool changeWeapon, bool drawOnly)
    {
        GameObject initObj = null ;

        // There is nothing to load when the magazine is empty and every budgeted shot has been
        // fired.
        if (ammoRoundsLeft == 0 && scriptGameControls.maxBulletsToUse == scriptGameControls.totalBulletsFired)
            yield break;

        // Only starts from Ready, so a reload requested during recoil, zoom or another reload is
        // dropped.
        if (weaponState != eWeaponState.Ready ) 
            yield break;

		// The pose to return to after reloading, chosen by whether the weapon is zoomed in.
		if (weaponIsNear)
			initObj = WeaponNearPosition;
		else
			initObj = WeaponFarPosition ;

        scriptMainCam.ToggleReticule(false);

		if (!drawOnly)
		{
            // Shows resWeaponModel, which CloseWeaponIn may have hidden.
            scriptGameControls.resWeaponModel.renderer.enabled = true;

			weaponState = eWeaponState.MovingToReload ;

            // t grows by deltaTime * 2 after each frame, so the move lasts about half a second and
            // ends once t passes 1, without another pose update.
            float t = 0;
            while (t < 1.0f )
            {
                WeaponModel.transform.position = Vector3.Lerp(initObj.transform.position, WeaponReloadPosition.transform.position, t);
                WeaponModel.transform.rotation = Quaternion.Slerp(initObj.transform.rotation, WeaponReloadPosition.transform.rotation, t);
                yield return null;
                t +=Time.deltaTime * 2 ;
            }
		}else
		{
            // With a budget of 100, 90 shots fired and a 30-round magazine, ammo becomes 10; when
            // 30 or more remain, ammo is left as it is.
            if (scriptGameControls.maxBulletsToUse != -1)
            {
                if (scriptGameControls.maxBulletsToUse - scriptGameControls.totalBulletsFired < maxAmmoRounds)
                    ammoRoundsLeft = scriptGameControls.maxBulletsToUse - scriptGameControls.totalBulletsFired ;
            }

			WeaponModel.transform.position = WeaponReloadPosition.transform.position;
			WeaponModel.transform.rotation = WeaponReloadPosition.transform.rotation;
		}
        // A weapon change stops here, leaving the model at the reload pose with the magazine
        // unchanged.
        if (changeWeapon)
            yield break;

		if (!drawOnly)
		{
            float waitTime = 0;
			weaponState = eWeaponState.Reloading ;
            // The wait equals the length of the clip played; without a reload clip the generic
            // shot sound is both played and timed.
            if (reloadSound == null)
            {
                // use the generic sound instead
                if (PersDataHolder.SFXEnabled)
                    WeaponModel.audio.PlayOneShot(scriptGameControls.genericShotSound);
                waitTime = scriptGameControls.genericShotSound.length;
            }else
            {
                if (PersDataHolder.SFXEnabled)
                    WeaponModel.audio.PlayOneShot(reloadSound);
                waitTime = reloadSound.length;
            }
            // With a budget, the magazine is refilled to the budget left, at most maxAmmoRounds.
            if (scriptGameControls.maxBulletsToUse != -1)
            {
                // With a budget of 100 and 40 fired, 60 remain, more than 30, so the magazine gets
                // 30; with 85 fired it gets 15.
                if (scriptGameControls.maxBulletsToUse - scriptGameControls.totalBulletsFired > maxAmmoRounds)
                    ammoRoundsLeft = maxAmmoRounds ;
                else
                    ammoRoundsLeft = scriptGameControls.maxBulletsToUse - scriptGameControls.totalBulletsFired ;
            }
            else
				ammoRoundsLeft = maxAmmoRounds ;
            // The count is refreshed before the wait, so the display shows the new magazine while
            // the sound plays.
            scriptGameControls.RefreshAmmoText();
            yield return new WaitForSeconds(waitTime);
		}

        // MoveTowards limits travel to 0.2 units per second while Slerp eases the rotation; the
        // loop ends when both match initObj, which can happen because Unity's == on Vector3 and
        // Quaternion compares approximately.
        weaponState = eWeaponState.MovingFromReload;
        while (true)
        {
            WeaponModel.transform.position = Vector3.MoveTowards(WeaponModel.transform.position, initObj.transform.position, Time.deltaTime * 0.2f);
            WeaponModel.transform.rotation = Quaternion.Slerp(WeaponModel.transform.rotation, initObj.transform.rotation, Time.deltaTime * 15f);
                     
            if (WeaponModel.transform.position == initObj.transform.position
                && WeaponModel.transform.rotation == initObj.transform.rotation)
                break;
            yield return null;
        
        }
        
        // When zoomed in, the model is hidden again and the reticle stays off, matching the state
        // CloseWeaponIn leaves.
        if(hideWeaponWhenNear && weaponIsNear)
           scriptGameControls.resWeaponModel.renderer.enabled = false;

        if (!weaponIsNear)
            scriptMainCam.ToggleReticule(true);
        weaponState = eWeaponState.Ready;
    }
    
    // get the direction of a game object from the main camera
    public virtual Vector3 GetObjFrCamVect(GameObject go)
    {
        // Round-trips the object through screen space, giving the unit direction of the camera ray
        // through the object's pixel.
        Vector3 sc= Camera.main.WorldToScreenPoint(go.transform.position);
        return Camera.main.ScreenPointToRay(sc).direction;
    }
    
	
	// delayed firing to smoothen the animation
	public virtual void FireWeaponDelayed()
	{
        // wait till kickback, so we don't start rounds early
        Invoke("FireWeapon", 0.05f) ;
	}

    // the main firing procedure, shoot a shoot if possible. a check is made if the gun is visible enough
    // to fire
	public virtual void FireWeapon()
	{
        // how many updates before firing the next bullet. used to limit bullets per minute
        int fireRateFramesInterv = (int)( 1 / Time.deltaTime / ((float)roundsPerMinute/60));


        // Gates in order: aim zone, weapon state, rate limit, trigger lock, ammo and one shot per
        // frame; a failing gate drops the shot without any message.
        if (!scriptGameControls.aimInShootZone)
            return;


		
        // Shots are allowed during recoil and its return, but not during zoom moves or reloading.
        if (weaponState != eWeaponState.Ready && weaponState != eWeaponState.KickBack
            && weaponState != eWeaponState.KickBackRet)
            return;
            
        // At 600 rounds per minute and 30 fps the gap is 30 / 10 = 3 frames; when the frame rate
        // is below the rounds per second, the gap truncates to 0 and this check never blocks.
        if ((Time.frameCount - lastFrameFired) < fireRateFramesInterv)
            return;

        if ( waitForTriggerRelease)
                return;
            
        if (ammoRoundsLeft == 0)
            return;

        // avoid multiple shots in the same frame, this was first noted in fast-firerate mp41 where sometimes
        // there are 2 bullets shooted in the same frame depending on devices
        if (lastFrameFired == Time.frameCount)
                    return;

        // Counted once per bullet that passes all the gates.
        scriptGameControls.AchievementScript.RefreshAchievement(scriptGameControls.AchievementScript.ACH_BULLET_STORM,1);
			
        lastFrameFired = Time.frameCount ;

        // Counted toward the budget before the bullet flies; SimulateBullets compares this total
        // with maxBulletsToUse to end the shooting.
        scriptGameControls.totalBulletsFired ++;
            
        // Hip shots start at the camera and head for the reticle with a fixed 0.05 s step, air
        // friction -0.0005 and full gravity.
        if (!weaponIsNear)
        {
                // this are the inaccurate shoots.
            
			Vector3 tVect = new Vector3();
			tVect = scriptMainCam.GetCameraToReticleDir() * bulletSpeed;
			 CreateBullet(Camera.main.transform.position, tVect, 0.05f, -0.0005f, 1f);
        }else
		{
            Vector3 tVect = new Vector3();
            Vector3 fromP = new Vector3();

            // Near-shot direction, by priority: the optics screen shoot point, the sight plane,
            // the sight, the screen centre when an overlay is set, and otherwise the muzzle
            // position with tVect left at zero.
            if (scriptGameControls.screenShootPoint != Vector2.zero)
            {
                tVect = Camera.main.ScreenPointToRay( new Vector3(scriptGameControls.screenShootPoint.x,scriptGameControls.screenShootPoint.y,0)).direction * bulletSpeed;
                fromP = Camera.main.transform.position;
            }else if (sightPlane != null)
            {
                tVect = GetObjFrCamVect(sightPlane);
                tVect *= bulletSpeed;
                fromP = Camera.main.transform.position;
            }else if (sight!=null)
            {
                tVect = GetObjFrCamVect(sight);
			    tVect *= bulletSpeed;
                fromP = Camera.main.transform.position;
            }else
                if (weaponNearSightOverlayCenter != null || weaponNearSightOverlay != null)
                {
                    tVect = Camera.main.ScreenPointToRay( new Vector3(Screen.width / 2,Screen.height / 2,0)).direction * bulletSpeed;
                    fromP = Camera.main.transform.position;
                }else
                {
                    fromP = muzzle.transform.position;
                }
            
            CreateBullet(fromP, tVect, bulletSimulTime, -0.0005f, 1f);
		}
        // play shot sound
        if (shotSounds.Length > 0)
        {
            // Picks a random clip; a null slot is logged and the generic shot sound plays instead.
            int tmpInt = Random.Range(0, shotSounds.Length);
            
            if (shotSounds[tmpInt] == null)
            {
                Debug.LogError("Null value in shotSounds "+gameObject.name);
                if (PersDataHolder.SFXEnabled)
                    PlayShotSound(scriptGameControls.genericShotSound);
            }else
                if (PersDataHolder.SFXEnabled)
                    PlayShotSound(shotSounds[tmpInt]);
        }else
            if (PersDataHolder.SFXEnabled)
                PlayShotSound(scriptGameControls.genericShotSound);
        
        // showmuzzle flash
		if (!weaponIsNear || !hideWeaponWhenNear)
            ShowMuzzleFlash() ;

        // increase global bullet counter
        PlayerPrefs.SetInt("CareerShotsCount",PlayerPrefs.GetInt("CareerShotsCount", 0) +1);


        // The magazine shrinks after the bullet, sound and flash are made, then the ammo display
        // is refreshed.
        ammoRoundsLeft -- ;
        scriptGameControls.RefreshAmmoText();
        scriptGameControls.RefreshAmmoText();


        // start kickback
        KickBack();

        // Burst counting applies to Semi and Full; Single locks the trigger right away below.
        if (currShotMode != eCurrShootMode.SingleMode)
            roundsFiredInBurst ++;

      
        // With roundsShotOnSemi 3, shots one and two raise the count to 1 and 2 and the third
        // reaches 3 and locks the trigger; Full locks only when the magazine empties.
        if (currShotMode == eCurrShootMode.SingleMode  
            || (currShotMode == eCurrShootMode.SemiMode && roundsFiredInBurst >= roundsShotOnSemi)
            || ammoRoundsLeft == 0)
        {
            // wait for the player to release the trigger and press again in order to shoot again
            // all gun modes except full automatic mode
            roundsFiredInBurst = 0 ;
            // Cleared again by ResetFire, which also resets the burst count.
            waitForTriggerRelease = true ;
        }
        
	}
    // some strange problem - the first shot sound is delayed with the second, so reduce delay by preloading
    public virtual void FakeSoundsPreload()
    {
        // Null slots are skipped, whereas FireWeapon plays the generic sound for them.
        if (shotSounds.Length > 0)
        {
            for (int tmpInt =0 ; tmpInt < shotSounds.Length; tmpInt++ )
                if (shotSounds[tmpInt] != null)
                PlaySilentSound(shotSounds[tmpInt]);
        }
    }
    
    public virtual void PlaySilentSound(AudioClip clip)
    {
        // Each call makes a temporary object at the model's position playing at 1 percent volume,
        // destroyed after the clip's length.
        GameObject go = new GameObject("One shot audio");
        go.transform.position = WeaponModel.transform.position;
        AudioSource source = go.AddComponent(typeof(AudioSource)) as AudioSource;
        source.clip=clip;
        source.volume = 0.01f;
        source.Play();
        Destroy(go, clip.length);
    }
    
    public virtual void PlayShotSound(AudioClip clip)
    {
        // One object per shot, so rapid shots overlap; the lifetime is cut to 0.5 s in Full and
        // 1.5 s in Semi, and destroying the object ends its sound.
        GameObject go = new GameObject("One shot audio");
        go.transform.position = WeaponModel.transform.position;
        AudioSource source = go.AddComponent(typeof(AudioSource)) as AudioSource;
        source.clip=clip;
        source.volume = 1;
        source.Play();
        if (currShotMode== eCurrShootMode.FullMode)
            Destroy(go, 0.5f);
        else
        if (currShotMode== eCurrShootMode.SemiMode)
            Destroy(go, 1.5f);
        else
            Destroy(go, clip.length);
    }
    
    
	// hide existing muzzle flash
	public virtual void HideMuzzleFlash()
	{
        // Only disables the renderer and forgets the flash; the flash stays parented to the weapon
        // model.
        if (curMuzzleFlash == null)
            return ;
        
        curMuzzleFlash.renderer.enabled = false;
        curMuzzleFlash = null;

    }
    
    // scale down muzzle flash automatic guns, so it seems we have less bigger smoke when shooting
    public virtual void ScaleMuzzleFlashes()
    {
        // Scales the ControlScript's shared flash objects in place, so the change stays for any
        // weapon that uses them later.
        for (int tmpInt = 0 ; tmpInt < scriptGameControls.MuzzleFlashesAutomatic.Length; tmpInt++)
            scriptGameControls.MuzzleFlashesAutomatic[tmpInt].transform.localScale *= 0.5f ;
    }

	// instantiate and show muzzle flash
	public virtual void ShowMuzzleFlash()
	{
        int noOfMuzzles ;
        // Flashes always come from the ControlScript's automatic pool, whatever MuzzleFlashes is
        // set to; any previous flash is hidden first, so one shows at a time.
        if (muzzle == null)
            Debug.LogWarning("No muzzle exists for "+gameObject.name);
		else{

            if (curMuzzleFlash != null)
                curMuzzleFlash.renderer.enabled = false;
                
            noOfMuzzles = scriptGameControls.MuzzleFlashesAutomatic.Length ;
            if (noOfMuzzles > 0)
            {
                int tmpInt = Random.Range(0, noOfMuzzles);

                curMuzzleFlash = scriptGameControls.MuzzleFlashesAutomatic[tmpInt];

                if (curMuzzleFlash == null)
                    Debug.LogError("Null value in MuzzleFlashes "+gameObject.name);
                else{
                    
                    curMuzzleFlash.renderer.enabled = true;
                    // Placed at the muzzle, then parented to the model so it follows recoil and
                    // pose moves until Update hides it.
                    curMuzzleFlash.transform.position = muzzle.transform.position;
                    // modify the muzzle flash to use the gun transfomrations, so we can rotate one single
                    // muzzle flash

                    curMuzzleFlash.transform.parent = WeaponModel.transform;
                }
            
            }
		}
	}
    
    // to allow shoots again
	public virtual void ResetFire()
	{
        // Clears the shared static lock, so every weapon may fire again, and restarts the burst
        // count.
        waitForTriggerRelease = false;
        roundsFiredInBurst = 0 ;
    }
    
    
    // **********************************************************************************
    // bullets and simulations
    // **********************************************************************************

    // this is the method that the bullet shots are updated
	// they simulate some physics (speed, air friction and gravity)
	// and behaves as true physics objects that can be queered, so we
	// check where are and if they have hit an object.
    // and hit them with bullet hole and default dynamics
	public virtual void SimulateBullets(float timeDelta)
	{
		Vector3 airForce = new Vector3();
		Vector3 gravityForce = new Vector3();
        
        // physics prerequisited
        Vector3 prevSpeed = new Vector3(), prevPos= new Vector3();

        // to query future speed and position
        RaycastHit hit = new RaycastHit();
        float distTravelled;
        

        
        // Every slot up to maxSimulatedBullets is checked each frame, active or not.
        for (int tmpInt =0 ; tmpInt < maxSimulatedBullets ; tmpInt ++)
        {
            if (activeBullets[tmpInt].updateTimeDelta <=0)
                continue;
            // Frame time accumulates until it reaches the slot's updateTimeDelta, and the whole
            // total is then used as the step; with a 0.05 s step at 60 fps that is about every
            // third frame.
            activeBullets[tmpInt].timeSinceLastUpd += timeDelta;

            if (activeBullets[tmpInt].timeSinceLastUpd >= activeBullets[tmpInt].updateTimeDelta)
            {
                // calculate gravity and air force for the bullet
                airForce = activeBullets[tmpInt].curSpeed * (activeBullets[tmpInt].curSpeed.magnitude * activeBullets[tmpInt].airFriction);

                // Gravity pulls straight down at cGravity times the bullet's coefficient,
                // independent of its speed.
                if (dbgNoGravity)
                    gravityForce = Vector3.zero;
                else
                    gravityForce = Vector3.down* cGravity* activeBullets[tmpInt].gravityCoef ;
				

                // Drag is velocity times speed times airFriction, so the negative coefficient
                // opposes motion: at 650 units per second it is 650 * 0.0005 = 0.325 times the
                // velocity, about 211 units per second squared; speed is updated first and the new
                // speed moves the position, while prevPos and prevSpeed are kept for the hit ray.
                prevSpeed =  activeBullets[tmpInt].curSpeed ;
                // calculate new current speed
                activeBullets[tmpInt].curSpeed = activeBullets[tmpInt].curSpeed + (airForce + gravityForce) *activeBullets[tmpInt].timeSinceLastUpd;
                
                
                prevPos = activeBullets[tmpInt].curPos;
                // calculate new current pos
                activeBullets[tmpInt].curPos = activeBullets[tmpInt].curPos + activeBullets[tmpInt].curSpeed * activeBullets[tmpInt].timeSinceLastUpd;

				// reset time so far since last update
                activeBullets[tmpInt].timeSinceLastUpd = 0 ;

                // Range is measured from the bullet's start point, not per step.
                distTravelled = Vector3.Distance(activeBullets[tmpInt].startPos, activeBullets[tmpInt].curPos) ;
                // Passing bulletTerminalDist counts as a miss: achievements are reset, shooting
                // may end if this was the last budgeted bullet, and the soldier's talk check runs
                // with MissHit.
                if (distTravelled > bulletTerminalDist)
                {
                    // disable the bullet
                    shotsInAir --;
                    RemoveBullet(tmpInt);

                    scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_QUICK_REFLEXES);
                    scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_BULLS_EYE_MASTERY);
                    if (ammoRoundsLeft == 0 && scriptGameControls.maxBulletsToUse == scriptGameControls.totalBulletsFired)
                        scriptGameControls.ShootingDoneDelayed();

                    if (SoldierCharScript == null)
                        GetSoldierRef();
                    SoldierCharScript.StartCoroutine(SoldierCharScript.TalkCheck(eTalkHitType.MissHit));

					continue ;
                }
                
				// detect a hit using ray tracking
                // check if is a target hit in the first hand and do callback
                if (Physics.Raycast(prevPos, prevSpeed, out hit, distTravelled))
                {
                    // The ray just cast starts at the previous position along the previous
                    // velocity, and its length is the total distance from the start point rather
                    // than this step's length.
                    if (hit.collider != null)
                    {
                        // When this returns an object carrying a TargetScript, the target resolves
                        // the hit with the velocity from before the step; a returned object
                        // without that script just ends the bullet.
                        GameObject curGO = ControlScript.GetParentWTargetScript (hit.collider.gameObject);
                        if (curGO != null)
                        {
                            TargetScript sc = curGO.GetComponent(typeof(TargetScript)) as TargetScript ;
                            if (sc != null)
                            {
                                sc.ResolveBulletHit(hit, prevSpeed);
                                if (ammoRoundsLeft == 0 && scriptGameControls.maxBulletsToUse == scriptGameControls.totalBulletsFired)
                                    scriptGameControls.ShootingDoneDelayed();

                            }
                            
                        }else
						{
                            scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_BULLS_EYE_MASTERY);
                            scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_QUICK_REFLEXES);
                            if (ammoRoundsLeft == 0 && scriptGameControls.maxBulletsToUse == scriptGameControls.totalBulletsFired)
                                scriptGameControls.ShootingDoneDelayed();

                            // Euler angles run from 0 to 360, so this tests pitch within 22
                            // degrees of zero and yaw from -10 to 31 degrees: inside, the soldier
                            // talks with MissHit; outside, such as yaw 40, with CrazyHit. Both
                            // branches reset the consecutive shot counters.
                            if (!((Camera.main.transform.localEulerAngles.x >= 338 || Camera.main.transform.localEulerAngles.x <= 22)
                                && (Camera.main.transform.localEulerAngles.y >= 350 || Camera.main.transform.localEulerAngles.y <=31)))
                            {
                                if (SoldierCharScript == null)
                                    GetSoldierRef();
                                SoldierCharScript.StartCoroutine(SoldierCharScript.TalkCheck(eTalkHitType.CrazyHit));
                                scriptGameControls.consecShotsCount = 0;
                                scriptGameControls.consecGoodShotsCount = 0;
                            }
                            else
                            {
                                if (SoldierCharScript == null)
                                    GetSoldierRef();
                                scriptGameControls.consecShotsCount = 0;
                                scriptGameControls.consecGoodShotsCount = 0;
                                
                                SoldierCharScript.StartCoroutine(SoldierCharScript.TalkCheck(eTalkHitType.MissHit));
                            }

                            // Non-target hits then get the collider's HitMaterial effect, if it
                            // has one.
                            InitBasicObjBulletHit(hit.collider.gameObject, hit, prevSpeed);
                        }
                    }
                    // Any raycast hit ends the bullet, whether or not a script handled it.
                    shotsInAir --;

                    // disable the bullet
                    RemoveBullet(tmpInt);
                }
            }
        }
    }

    public virtual void InitBasicObjBulletHit(GameObject go, RaycastHit hit,Vector3 dirToHit)
    {
        // Looks on the collider's own object only, not on its parents.
        HitMaterial hitMatScr = hit.collider.gameObject.GetComponent(typeof(HitMaterial)) as HitMaterial;
        if (hitMatScr != null)
            hitMatScr.InitHit(go, hit, dirToHit);
    }


    // call this to insert a new bullet - the position, speed, update time, airfriction, gravity coef
    public virtual bool CreateBullet(Vector3 stPos, Vector3 stSpeed, float updDelta,float airFric, float gravCoef)
    {
        // Takes the first free slot; with all maxSimulatedBullets slots busy it returns false, and
        // FireWeapon ignores the result, so that round is spent without a bullet.
        for (int tmpInt = 0; tmpInt < maxSimulatedBullets; tmpInt++)
        {
            if (activeBullets[tmpInt].updateTimeDelta == 0)
            {
                activeBullets[tmpInt] = new armaBullet(stPos, stSpeed, updDelta,airFric,gravCoef);
                shotsInAir ++;
                return true;
            }
        }
        return false;
    }

    // mark a bullet as inactive
    public virtual void RemoveBullet(int idx)
    {
        // Only marks the slot free; callers adjust shotsInAir themselves.
        activeBullets[idx].updateTimeDelta = 0;
    }
    
    
    // to be used by the craps feature, we want the position, so get the hit position from here
    public virtual GameObject GetCurAimedAtTarget()
	{
        // Follows FireWeapon's hip and overlay aim rules but ignores the screen shoot point, sight
        // plane and sight, probes 2000 units, and returns the hit collider's object, or null on a
        // miss.
        Vector3 aimP = new Vector3(), aimDir = new Vector3();
        float aimProbeDist = 2000;
        RaycastHit hit = new RaycastHit();
        
        if (!weaponIsNear)
        {
            // aim point
            aimP = Camera.main.transform.position;
            aimDir = scriptMainCam.GetCameraToReticleDir();
        }else
            if (weaponNearSightOverlayCenter != null || weaponNearSightOverlay != null)
        {
            // aim point
            aimP = Camera.main.transform.position;
            aimDir =  Camera.main.ScreenPointToRay( new Vector3(Screen.width / 2,Screen.height / 2,0)).direction;
        }else
        {
            
            aimP = muzzle.transform.position ;
            aimDir = Camera.main.transform.forward;
        }
        
        // do a raytrace to see the hit position
        if (!Physics.Raycast(aimP, aimDir, out hit, aimProbeDist))
                return null;
            
        return hit.collider.gameObject;

    }
    
    // Main should be left blank, because scrips should work by callback and Unity events, and not have Main and once invoked
    public virtual void Main() {}

} 
