using System;
using UnityEngine;

[Serializable]
public class LevelSettings : MonoBehaviour
{

    public static bool showSpecialTargetsAtRuins = false;   //Show ballistic targets at Ruins level =>No longer displaying
    public static int CareerTierOneMinScore = 40; 			//Min score for Soldier To Master
    public static int CareerTierThreeMinScore = 100;		//Min score for Master to Legend

    public static int CareerTierFourConsHitCount = 3; 		//How many consecutive hits for ballistics targets
    public static int CareerTierFiveConsHitCount = 7;		//and flying swallows
    public static int CareerTierSixScore = 40;				//Min score for Snipers
    public static int CareerTierSevenScore = 50;			//and Elite Snipers

    public static int PtsPerTerroristHit = 1;
    public static int PtsPerTerroristHeadHit = 5;
    public static int PtsPerCiviliantHit = -10;

    [HideInInspector] public Rect LevelGoalTextRect;//Rects
    [HideInInspector] public Rect LevelSetSliderRect;
    [HideInInspector] public Rect LevelSetSlider2Rect;
    [HideInInspector] public Rect LevelSetOKButtRect;
    [HideInInspector] public Rect LevelSetBackButtRect;
    [HideInInspector] public Rect LevelSetBcgRect;
    [HideInInspector] public Rect LevelSetSandboxButtRect;
    [HideInInspector] public Rect OrdersTextRect;

    public GUIStyle LevelGoalTextStyle;
    public GUIStyle LevelSetgSliderTextStyle;
    public GUIStyle LevelOrdersTextStyle;

    [HideInInspector] public float lvlSettingsTargetDist;		//Actual target position in Desert level
    [HideInInspector] public float lvlSettingsTargetDistMin; 
    [HideInInspector] public float lvlSettingsTargetDistMax;
    [HideInInspector] public float targetBaseDist;	//as well as min and max

    [HideInInspector] public float minDistScoreAdj; 	//Minimum score multiplier at long distances
    [HideInInspector] public float maxDistScoreAdj;	//Maximum score multiplier at short distances

    [HideInInspector] public float LevelSetMinTime;		//Level time
    [HideInInspector] public float LevelSetMaxTime;
    [HideInInspector] public float LevelSetTime; 		//Level minimum set time in seconds
    [HideInInspector] public float LevelBaseTime;

    [HideInInspector] public float minTimeScoreAdj;
    [HideInInspector] public float maxTimeScoreAdj;

    [HideInInspector] public float lvlSettingsTargUpMax;	//How many targets are up at once
    [HideInInspector] public float lvlSettingsTargUpMin;
    [HideInInspector] public float lvlSettingsTargUpBase;   //Up at once and max time settings for ballistics and flying swallows
    [HideInInspector] public float lvlSettingsTargUp;
    [HideInInspector] public float lvlSettingsTargUpMinAdj;
    [HideInInspector] public float lvlSettingsTargUpMaxAdj;

    [HideInInspector] public float lvlSettingsTargVisTimeMax;	//How long particular forced targets are up
    [HideInInspector] public float lvlSettingsTargVisTimeMin;
    [HideInInspector] public float lvlSettingsTargVisTimeBase;
    [HideInInspector] public float lvlSettingsTargVisTime;
    [HideInInspector] public float lvlSettingsTargVisTimeMinAdj;
    [HideInInspector] public float lvlSettingsTargVisTimeMaxAdj;

    [HideInInspector] public float lvlSettingsTargetSpeed;		//Target's speed in Tajikistan level
    [HideInInspector] public float lvlSettingsTargetSpeedMin;
    [HideInInspector] public float lvlSettingsTargetSpeedMax;
    [HideInInspector] public float targetBaseSpeed;
	
    [HideInInspector] public float minSpeedScoreAdj;		//Minimum score multiplier at the slowest speed
    [HideInInspector] public float maxSpeedScoreAdj; 		//Maximum score multiplier at the fastest speed
 
	//Other
	public  LevelSettings()
	{
		lvlSettingsTextHeight =-1;
		sandBoxButtText = "SANDBOX MODE OFF";
		sandboxText = "Unlimited time and ammo... Have fun!";
		lockedCtrlAlpha = 0.3f;
	}
	
	[HideInInspector] public float 	lvlSettingsTextHeight;				//Level settings different slider texts y pos
	
	[HideInInspector] public int   	maxTargetsUpAtOnce;		//How many targets are up at once
	[HideInInspector] public int   	targetsCurrUp;
		   public static float targetsVisibleTimeMax;		//How long targets are up and down
   		   public static float targetsVisibleTimeMin;
		   public static float targetsHiddenTimeMin;
		   public static float targetsHiddenTimeMax;
	[HideInInspector] public float  forcedTargetsUpTime;				//How long forced targets are up (%)
	
	[HideInInspector] public float	maxTargetsToShow;	//How many targets will be shown before going in next level
	[HideInInspector] public float  targetsShownCount;
	
	[HideInInspector] public float	scoreAdjPerc;						//Current position for pointer rotation ratio
	[HideInInspector] public float	scoreAdjPerc2;
	
	[HideInInspector] public float	totalCDTime;						//Countdown time for all levels
		   public static bool	   isSandbox = false;					//No time limit, no ammo needed to play
	
	                  public bool 	LastTargetIsUp 		= false;	//Set to true when last target is up
	[HideInInspector] public float 	aspectRatio;
	
	    private ControlScript CtrlScript;    							//caching CtrlScript 
		private string		  sandBoxButtText;							//Sandbox mode button text
		private string 		  sandboxText;								//Sandbox level text
		[HideInInspector] public FontRefs fontRefScript;				//Access to localized fonts
	
	private float 	lockedCtrlAlpha;									//"Locked controls" alpha, 0.6 for every level type but Load tasks which is 0.3		
	public bool 	forcePositionTarget;								//This is true at LevelSettings screen so users can see where the target is
	private bool 	settingsAreLocked 						 = false;	//This is true once user picks OK so no more changes can be made
	private int 	allCtrlYOffset							 = 0;		//This is offset for all controls in LevelSettings
	public  static int currCareerStep 						 = -1;		//Which career training step we are currently in (Career Tasks)

	#region START
	/// <summary>
	/// Start this instance.
	/// </summary>	
	public virtual void Start()
	{
		// This offset is added to every rect below and to each text y position, so all controls
		// move together.
		if(Application.platform == RuntimePlatform.Android)									//Android needs its own control offset
			allCtrlYOffset = -30;
        
		CtrlScript = GetComponent(typeof(ControlScript)) as ControlScript;
		fontRefScript 			= GetComponent(typeof(FontRefs)) as FontRefs;
		
		// The static flag is only ever switched on here; nothing in this class sets it back to
		// false.
		if(PlayerPrefs.GetInt("CareerFactorySpecTargsUnlocked", 0)==1)							//if user has factory in Career mode bought, Ballistics are unlocked
			showSpecialTargetsAtRuins 	= true;
	
		//Calculate Rects for all controls - Ugly as hell but works
		LevelGoalTextRect 		= MiscTools.GetAspAdjustedRect(new Rect(162, 100, 700, 50 ));
		OrdersTextRect 			= MiscTools.GetAspAdjustedRect(new Rect(162, 250,700, 500 ));			//font size 50

		LevelSetSliderRect		= MiscTools.GetAspAdjustedRect(new Rect(256, 200, 512, 55 ));
		LevelSetSlider2Rect		= MiscTools.GetAspAdjustedRect(new Rect(256, 360, 512, 55 ));
		LevelSetBackButtRect	= MiscTools.GetAspAdjustedRect(new Rect(160, 599.04f, 128, 60));
		LevelSetOKButtRect		= MiscTools.GetAspAdjustedRect(new Rect(740, 599.04f, 128, 60));
		LevelSetBcgRect			= MiscTools.GetAspAdjustedRect(new Rect(128, 64, 768, 620 	 ));
		LevelSetSandboxButtRect	= MiscTools.GetAspAdjustedRect(new Rect(380, 599.04f, 290, 60));

		LevelGoalTextStyle.font 		= fontRefScript.GetProperFont(fontRefScript.fontMedium1024);
		LevelSetgSliderTextStyle.font 	= fontRefScript.GetProperFont(fontRefScript.fontMedium1024);
		LevelOrdersTextStyle.font 		= fontRefScript.GetProperFont(fontRefScript.fontMedium1024);

		// The offset must be applied after GetAspAdjustedRect, so it stays in screen pixels rather
		// than being scaled.
		LevelGoalTextRect.y		+= allCtrlYOffset;
		LevelSetSliderRect.y	+= allCtrlYOffset;
		LevelSetSlider2Rect.y	+= allCtrlYOffset;
		LevelSetBackButtRect.y	+= allCtrlYOffset;
		LevelSetOKButtRect.y	+= allCtrlYOffset;
		LevelSetBcgRect.y		+= allCtrlYOffset;
		LevelSetSandboxButtRect.y	+= allCtrlYOffset;		
	}
	#endregion	

	#region UPDATE
	/// <summary>
	/// Update this instance.
	/// </summary>
	public virtual void Update()
	{		
		//Make sure that target is in Level Settings range so you can see the target dist change in real time
		if(forcePositionTarget==true && CtrlScript!=null && CtrlScript.targetMain!=null)
		{	
			// The extra 0.5 places the target just beyond the chosen distance along z, matching
			// the recentering done in DrawDesertSettingsGUI.
			float distFromTarg = lvlSettingsTargetDist+0.5f;					//Distance between xscope and target so it appears in the middle
						
			Vector3 newTargPos				=  CtrlScript.targetMain.transform.position;
					newTargPos.z =  distFromTarg;
					CtrlScript.targetMain.transform.position = newTargPos;
		}
	}
	#endregion

	#region SET LEVEL SETTINGS
	//Set absolute level settings for every level type
	
	//Level settings
	//New settings for each level (min value, max value, medium value, min score adjustment, max score adjustment)
	public virtual void SetLevelSettings(gameLevels curLevel)
	{
		if(curLevel== gameLevels.levelDesert)				//Desert range
		{
			lvlSettingsTargetDistMin = 5;		
			lvlSettingsTargetDistMax = 50;		
			targetBaseDist    		 = 15;
			
			minDistScoreAdj			 = 50;
			maxDistScoreAdj 		 = 300;
			
			// Step 2 starts at 40 m. Any other career step leaves lvlSettingsTargetDist at its
			// previous value.
			if(currCareerStep == -1) //Regular mode, not career one
			{							
				lvlSettingsTargetDist	 = 	10;
			}
			else if(currCareerStep == 0 || currCareerStep == 1)						//Career mode
			{
				lvlSettingsTargetDist = 10;
			}
			else if(currCareerStep == 2)											//Career mode
			{
				lvlSettingsTargetDist = 40; 
			}

			
		}
		else if(curLevel== gameLevels.levelTajikistan)		//Tajikistan range
		{
			lvlSettingsTargetSpeedMin = 25; 		
			lvlSettingsTargetSpeedMax = 500;		
			targetBaseSpeed 		  = 50;
			
			minSpeedScoreAdj 		  = 20;
			maxSpeedScoreAdj 		  = 500;
			
			lvlSettingsTargetSpeed	  = 50;

			LevelSetMinTime  		  = 30;
			LevelSetMaxTime  		  = 120;

			LevelSetTime			  = 60;
			minTimeScoreAdj			  = 25;
			maxTimeScoreAdj			  = 200;
			LevelBaseTime 			  = 60;

			// Both branches set the same values that were assigned just above, so every mode
			// starts at base speed and base time.
			if(currCareerStep == -1)											//Regular mode
			{
				lvlSettingsTargetSpeed	 = 	targetBaseSpeed;
				LevelSetTime 			 =  LevelBaseTime;
			}
			else if(currCareerStep == 3)										//Career mode
			{
				lvlSettingsTargetSpeed	 = 	targetBaseSpeed;
				LevelSetTime 			 =  LevelBaseTime;
			}
		}
		else if(curLevel== gameLevels.levelHangar)			//Hangar - flying swallows
		{
			targetsVisibleTimeMax 	= 7;
			targetsVisibleTimeMin 	= 4;
			targetsHiddenTimeMin 	= 2;
			targetsHiddenTimeMax 	= 5;
			maxTargetsUpAtOnce		= 1;
			targetsCurrUp			= 0;
			targetsShownCount		= 0;
			
			LastTargetIsUp			= false;			
			
			lvlSettingsTargUpMax    = 100;
			lvlSettingsTargUpMin	= 10;
			lvlSettingsTargUpBase	= 30;	
			lvlSettingsTargUp		= 30;	
			lvlSettingsTargUpMinAdj = 300;
			// MinAdj and MaxAdj here are the multipliers at the slider's low and high ends, not
			// lower and upper bounds: fewer targets or a shorter raised time pay more.
			lvlSettingsTargUpMaxAdj = 20;	
			
			lvlSettingsTargVisTimeMax 	= 9;
			lvlSettingsTargVisTimeMin 	= 1;
			lvlSettingsTargVisTimeBase	= 5;	
			lvlSettingsTargVisTime		= 5;	
			lvlSettingsTargVisTimeMinAdj= 500;
			lvlSettingsTargVisTimeMaxAdj= 20;			
		}
		else if(curLevel== gameLevels.levelRuins)			//Ruins - ballistics
		{
			targetsVisibleTimeMax 	= 7;
			targetsVisibleTimeMin 	= 4;
			targetsHiddenTimeMin 	= 2;
			targetsHiddenTimeMax 	= 5;
			maxTargetsUpAtOnce		= 1;
			targetsCurrUp			= 0;
			targetsShownCount		= 0;
			
			LastTargetIsUp			= false;			
			
			lvlSettingsTargUpMax    = 100;
			lvlSettingsTargUpMin	= 10;
			lvlSettingsTargUpBase	= 50;	
			lvlSettingsTargUp		= 50;	
			lvlSettingsTargUpMinAdj = 300;
			lvlSettingsTargUpMaxAdj = 20;	
			
			lvlSettingsTargVisTimeMax 	= 7;
			lvlSettingsTargVisTimeMin 	= 1;
			lvlSettingsTargVisTimeBase	= 5;	
			lvlSettingsTargVisTime		= 5;	
			lvlSettingsTargVisTimeMinAdj= 500;
			lvlSettingsTargVisTimeMaxAdj= 20;						
		}
	}
	#endregion

	#region RESET LEVEL SETTINGS
	//ResetLevelSettings					when you want to remove user made level settings and put in default mode (Desert 15m)
	public virtual void ResetLevelSettings ( gameLevels curLevel)
	{
		if(curLevel== gameLevels.levelDesert)				//Desert range
		{
			totalCDTime = 0;
			ControlScript.oneTargActiveOnly = false;
			ControlScript.targetsStartDown = false;			
		}
		else if(curLevel== gameLevels.levelTajikistan)		//Tajikistan range
		{
			ControlScript.oneTargActiveOnly = false;
			ControlScript.targetsStartDown = false;		
			// This carries the time chosen on the settings screen into the countdown. Desert
			// clears totalCDTime to 0 instead.
			ControlScript.curCDTime = totalCDTime;									
		}
		else if(curLevel== gameLevels.levelHangar)			//Hangar - flying swallows
		{
			ControlScript.oneTargActiveOnly = false;
			ControlScript.targetsStartDown = true;		
			targetsShownCount	= 0;
			
			maxTargetsUpAtOnce	= 1;
			targetsCurrUp		= 0;
			targetsShownCount	= 0;
			
			LastTargetIsUp		= false;			
		}
		else if(curLevel== gameLevels.levelRuins)			//Ruins - ballistic targets
		{
			ControlScript.oneTargActiveOnly = false;
			ControlScript.targetsStartDown  = true;		
			targetsShownCount	= 0;
			
			maxTargetsUpAtOnce	= 1;
			targetsCurrUp		= 0;
			targetsShownCount	= 0;
			
			LastTargetIsUp		= false;						
		}
	}
	#endregion

	#region DRAW desert SETTINGS GUI

	//DRAW Desert SETTINGS GUI			Draws the Desert settings screen GUI
	public virtual void DrawDesertSettingsGUI()
	{
		DrawLevSettBcg();
		if(!isSandbox)
			DrawLevSettGoalText("No time limit, but only 10 rounds. Make them count!");
		else
			DrawLevSettGoalText(sandboxText);
		
		DrawSliderDesc(LevelSetSliderRect, lvlSettingsTargetDistMin +" m", lvlSettingsTargetDistMax+" m");
		
		if(!settingsAreLocked)
			lvlSettingsTargetDist = GUI.HorizontalSlider(LevelSetSliderRect, lvlSettingsTargetDist, lvlSettingsTargetDistMin, lvlSettingsTargetDistMax);
		else // set locked slider so it can't move
			GUI.HorizontalSlider(LevelSetSliderRect, lvlSettingsTargetDist, lvlSettingsTargetDistMin, lvlSettingsTargetDistMax);
		
		float tempTargDist	= Mathf.Round(lvlSettingsTargetDist);		
							
		//Score multiplier adjustment		
		//How far it is compared to normal (targetBaseDist)		
		if(lvlSettingsTargetDist < targetBaseDist)		//We are closer than defualt dist -> score bonus
			scoreAdjPerc = minDistScoreAdj+(lvlSettingsTargetDist - lvlSettingsTargetDistMin)/(targetBaseDist-lvlSettingsTargetDistMin)*(100-minDistScoreAdj);
		else 											//We are farther
			if(lvlSettingsTargetDist > targetBaseDist)			
				scoreAdjPerc = 100 + (lvlSettingsTargetDist - targetBaseDist)/(lvlSettingsTargetDistMax-targetBaseDist)*(maxDistScoreAdj-100);
			else
				scoreAdjPerc = 100;
			
		// This turns the percent into a factor rounded to two decimals, so 242.86 becomes 2.43.
		// The rounding happens after the piecewise choice, so the exact base value still maps to
		// 1.00.
		scoreAdjPerc = Mathf.Round(scoreAdjPerc)/100;		
		// Sandbox always scores at x1, whatever the slider says. The slider value is still kept,
		// so turning sandbox off restores the computed multiplier on the next frame.
		if(isSandbox)
			CtrlScript.scoreMulti = 1;
		else
			CtrlScript.scoreMulti = scoreAdjPerc;
		
		
		if(!settingsAreLocked)
			DrawLvlSetText(0.36f,"Current distance: "+ tempTargDist+" m"  , 0.75f);
		else
			DrawLvlSetText(0.36f,"Current distance: "+ tempTargDist+" m (LOCKED)" , 0.75f);
		
		//Update target
		if(CtrlScript.targetMain!=null)
		{	
			float distFromTarg	         = lvlSettingsTargetDist+0.5f;					//Distance between xscope and target recenter
						
			Vector3 newTargPos				=  CtrlScript.targetMain.transform.position;
					newTargPos.z =  distFromTarg;
					CtrlScript.targetMain.transform.position = newTargPos;
		}
		
		//Raise up or down soldier depending on distance
		//Optimised: added if
		if(CtrlScript.SoldierCharScript!=null)
			if(lvlSettingsTargetDist <= 10)
				CtrlScript.SoldierCharScript.ChangeState(eSoldierState.BinocDown, false);
			else
				CtrlScript.SoldierCharScript.ChangeState(eSoldierState.BinocUp, false);
		
		DrawLvlSetScoreText(0.68f,"Total score multiplier: x "+ GetAdjFractString(CtrlScript.scoreMulti));
		
		DrawLvlSetBackButt();
		DrawLvlSetConfirmButt();
		DrawLvlSetSandboxButt();
	}
	#endregion

	#region DRAW TAJIKISTAN SETTINGS GUI
	//DRAW TAJIKISTAN SETTINGS GUI			Draws the Tajikistan settings screen GUI
	public virtual void DrawTajikistanSettingsGUI()
	{
		DrawLevSettBcg();
		
		if(!isSandbox)
			DrawLevSettGoalText("What score can you get within a given time?");
		else
			DrawLevSettGoalText(sandboxText);
		
		//Target clear speed
		DrawSliderDesc(LevelSetSliderRect, lvlSettingsTargetSpeedMin+"%", lvlSettingsTargetSpeedMax+"%");
		
		if(!settingsAreLocked)
			lvlSettingsTargetSpeed = GUI.HorizontalSlider(LevelSetSliderRect, lvlSettingsTargetSpeed, lvlSettingsTargetSpeedMin, lvlSettingsTargetSpeedMax);
		else
			GUI.HorizontalSlider(LevelSetSliderRect, lvlSettingsTargetSpeed, lvlSettingsTargetSpeedMin, lvlSettingsTargetSpeedMax);
		
		//Rounded number	
		float tempTargSpeed	= Mathf.Round(lvlSettingsTargetSpeed);													

		//How easy it is to hit compared to normal? more sensitive sensor -> harder to hit -> more score
		float scoreAdjPerc			= 0;
		
		if(lvlSettingsTargetSpeed < targetBaseSpeed)		//Speed is set lower than default 50
			scoreAdjPerc = minSpeedScoreAdj + (lvlSettingsTargetSpeed - lvlSettingsTargetSpeedMin)/(targetBaseSpeed-lvlSettingsTargetSpeedMin)*(100-minSpeedScoreAdj);
		else 
			if(lvlSettingsTargetSpeed > targetBaseSpeed)	//Speed is set higher than default 50			
				scoreAdjPerc = 100 + (lvlSettingsTargetSpeed - targetBaseSpeed)/(lvlSettingsTargetSpeedMax-targetBaseSpeed)*(maxSpeedScoreAdj-100);	
			else
				scoreAdjPerc = 100;
		
		scoreAdjPerc				= Mathf.Round(scoreAdjPerc)/100;

		if(!settingsAreLocked)
			DrawLvlSetText(0.3f,"Target speed: "+ tempTargSpeed+"%","(Score x "+GetAdjFractString(scoreAdjPerc)+")", 0.75f );
		else
			DrawLvlSetText(0.3f,"Target speed: "+ tempTargSpeed+"%","(Score x "+GetAdjFractString(scoreAdjPerc)+") (LOCKED)", 0.75f );
		
		//Level time
		if(!isSandbox)
		{
			DrawSliderDesc(LevelSetSlider2Rect, LevelSetMinTime+ " s", LevelSetMaxTime+ " s");
			
			if(!settingsAreLocked)
				LevelSetTime = GUI.HorizontalSlider(LevelSetSlider2Rect, LevelSetTime, LevelSetMinTime, LevelSetMaxTime);
			else // set locked slider so it can't move
				GUI.HorizontalSlider(LevelSetSlider2Rect, LevelSetTime, LevelSetMinTime, LevelSetMaxTime);
			
			// Below the base time the factor climbs from 100% at the base to 200% at
			// LevelSetMinTime. With base 60 and min 30, a 45 s round gives ((60-45)/30+1)*100 =
			// 150%. maxTimeScoreAdj is never read here.
			if(LevelSetTime < LevelBaseTime)		//More time -> less score
				scoreAdjPerc2 = ((LevelBaseTime-LevelSetTime)/(LevelBaseTime-LevelSetMinTime)+1)*100;
			else 
				if(LevelSetTime > LevelBaseTime)	//Less time -> More score			
					scoreAdjPerc2 = ( 1- (1-(LevelSetMaxTime - LevelSetTime)/(LevelSetMaxTime - LevelBaseTime))*(1-minTimeScoreAdj/100) )*100; 
				else
					scoreAdjPerc2 = 100;

			// The time is rounded only after the factor is computed, so the factor comes from the
			// raw slider value while the displayed time and totalCDTime use whole seconds.
			LevelSetTime   		= Mathf.Round(LevelSetTime);					
			scoreAdjPerc2		= Mathf.Round(scoreAdjPerc2)/100;

			if(!settingsAreLocked)
				DrawLvlSetText(0.52f,"Total time: "+ LevelSetTime+" s","(Score x "+GetAdjFractString(scoreAdjPerc2)+")", 0.75f );
			else
				DrawLvlSetText(0.52f,"Total time: "+ LevelSetTime+" s","(Score x "+GetAdjFractString(scoreAdjPerc2)+") (LOCKED)", 0.75f );
			
			// Only the non-sandbox path writes totalCDTime, so in sandbox it keeps whatever value
			// it had before.
			totalCDTime = LevelSetTime;
		}
		
		if(isSandbox)
			CtrlScript.scoreMulti = 1;
		else
			CtrlScript.scoreMulti = scoreAdjPerc * scoreAdjPerc2;
		
		DrawLvlSetScoreText(0.68f,"Total score multiplier: x "+ GetAdjFractString(CtrlScript.scoreMulti));
		
		DrawLvlSetBackButt();
		DrawLvlSetConfirmButt();
		DrawLvlSetSandboxButt();
	}
	#endregion
	
	#region DRAW HANGAR SETTINGS GUI

	//DRAW HANGAR SETTINGS GUI			Draws the Hangar settings screen GUI
	public virtual void DrawHangarSettingsGUI()
	{
		DrawLevSettBcg();
		if(!isSandbox)
			DrawLevSettGoalText("What score can you get within a given time?");
		else
			DrawLevSettGoalText(sandboxText);
		
		// This starts at 0 so that, if the sandbox branch skips the slider, the product below is
		// 0. That product is then overridden by the sandbox check.
		float scoreAdjPerc = 0;
		
		//Targets up at once
		if(!isSandbox)
		{
			DrawSliderDesc(LevelSetSliderRect, string.Empty + lvlSettingsTargUpMin, string.Empty + lvlSettingsTargUpMax);
			
			if(!settingsAreLocked)
				lvlSettingsTargUp = GUI.HorizontalSlider(LevelSetSliderRect, lvlSettingsTargUp, lvlSettingsTargUpMin, lvlSettingsTargUpMax);
			else
				GUI.HorizontalSlider(LevelSetSliderRect, lvlSettingsTargUp, lvlSettingsTargUpMin, lvlSettingsTargUpMax);
			
			float tempTargAtOnce	 = Mathf.Round(lvlSettingsTargUp);						

			//How easy it is to shoot compared to normal, more ups -> less score
			if(lvlSettingsTargUp < lvlSettingsTargUpBase)		//Less ups than before that earns you bonus
				scoreAdjPerc = lvlSettingsTargUpMinAdj + (lvlSettingsTargUp - lvlSettingsTargUpMin)/(lvlSettingsTargUpBase-lvlSettingsTargUpMin)*(100-lvlSettingsTargUpMinAdj);
			else 
				if(lvlSettingsTargUp > lvlSettingsTargUpBase)	//More ups than before so less score			
					scoreAdjPerc = 100 + (lvlSettingsTargUp - lvlSettingsTargUpBase)/(lvlSettingsTargUpMax-lvlSettingsTargUpBase)*(lvlSettingsTargUpMaxAdj-100);
				else
					scoreAdjPerc = 100;
			
			// The same slider sets both the multiplier and how many targets the round will show,
			// so the shown count always matches the multiplier on screen.
			maxTargetsToShow		 = Mathf.Round(lvlSettingsTargUp); 		//also set new number of targets to show
			
			scoreAdjPerc		= Mathf.Round(scoreAdjPerc)/100;

			if(!settingsAreLocked)
				DrawLvlSetText(0.3f,"Targets to show: "+ tempTargAtOnce, "(Score x "+GetAdjFractString(scoreAdjPerc)+")" , 0.75f );
			else
				DrawLvlSetText(0.3f,"Targets to show: "+ tempTargAtOnce, "(Score x "+GetAdjFractString(scoreAdjPerc)+") (LOCKED)" , 0.75f );
		}
		
		//Flying swallow raising time
		DrawSliderDesc(LevelSetSlider2Rect, string.Empty +lvlSettingsTargVisTimeMin+	 " s", string.Empty +lvlSettingsTargVisTimeMax+	 " s");
		
		if(!settingsAreLocked)
			lvlSettingsTargVisTime = GUI.HorizontalSlider(LevelSetSlider2Rect, lvlSettingsTargVisTime, lvlSettingsTargVisTimeMin, lvlSettingsTargVisTimeMax);
		else
			GUI.HorizontalSlider(LevelSetSlider2Rect, lvlSettingsTargVisTime, lvlSettingsTargVisTimeMin, lvlSettingsTargVisTimeMax);			
		
		if(lvlSettingsTargVisTime < lvlSettingsTargVisTimeBase)		//Visible time increased to compared to default valeu gives you bonus
			scoreAdjPerc2 = lvlSettingsTargVisTimeMinAdj + (lvlSettingsTargVisTime - lvlSettingsTargVisTimeMin)/(lvlSettingsTargVisTimeBase-lvlSettingsTargVisTimeMin)*(100-lvlSettingsTargVisTimeMinAdj);
		else 
			if(lvlSettingsTargVisTime > lvlSettingsTargVisTimeBase)			
				scoreAdjPerc2 = 100 + (lvlSettingsTargVisTime - lvlSettingsTargVisTimeBase)/(lvlSettingsTargVisTimeMax-lvlSettingsTargVisTimeBase)*(lvlSettingsTargVisTimeMaxAdj-100);
			else
				scoreAdjPerc2 = 100;
			
		// This is rounded to two decimals for display only. forcedTargetsUpTime below takes the
		// unrounded slider value.
		float tempTargVisTime = Mathf.Round(lvlSettingsTargVisTime*100)/100;
		scoreAdjPerc2		  = Mathf.Round(scoreAdjPerc2)/100;
		
		if(!settingsAreLocked)
			DrawLvlSetText(0.52f,"Target raised time: "+ GetAdjFractString(tempTargVisTime)+" s","(Score x "+GetAdjFractString(scoreAdjPerc2)+")" , 0.75f );
		else
			DrawLvlSetText(0.52f,"Target raised time: "+ GetAdjFractString(tempTargVisTime)+" s","(Score x "+GetAdjFractString(scoreAdjPerc2)+") (LOCKED)" , 0.75f );
		
		forcedTargetsUpTime = lvlSettingsTargVisTime;
			
		if(isSandbox)
			CtrlScript.scoreMulti = 1;
		else
			CtrlScript.scoreMulti = scoreAdjPerc * scoreAdjPerc2;
		
		DrawLvlSetScoreText(0.68f,"Total score multiplier: x "+ GetAdjFractString(CtrlScript.scoreMulti));
		
		DrawLvlSetBackButt();
		DrawLvlSetConfirmButt();
		DrawLvlSetSandboxButt();
	}
	#endregion

	#region DRAW RUINS SETTINGS GUI

	//DRAW RUINS SETTINGS GUI			Draws the Ruins settings screen GUI
	public virtual void DrawRuinsSettingsGUI()
	{
		DrawLevSettBcg();
		if(!isSandbox)
			DrawLevSettGoalText("What score can you get within a given time?");
		else
			DrawLevSettGoalText(sandboxText);
		
		float scoreAdjPerc = 0;
		
		//Targets up at once
		if(!isSandbox)
		{
			DrawSliderDesc(LevelSetSliderRect, string.Empty+lvlSettingsTargUpMin, string.Empty+lvlSettingsTargUpMax);
			
			if(!settingsAreLocked)
				lvlSettingsTargUp = GUI.HorizontalSlider(LevelSetSliderRect, lvlSettingsTargUp, lvlSettingsTargUpMin, lvlSettingsTargUpMax);
			else
				GUI.HorizontalSlider(LevelSetSliderRect, lvlSettingsTargUp, lvlSettingsTargUpMin, lvlSettingsTargUpMax);
			
			float tempTargAtOnce	 = Mathf.Round(lvlSettingsTargUp);						

			//How easy it is to shoot compared to normal, more ups -> less score
			if(lvlSettingsTargUp < lvlSettingsTargUpBase)		//increased visibility - no bonus
				scoreAdjPerc = lvlSettingsTargUpMinAdj + (lvlSettingsTargUp - lvlSettingsTargUpMin)/(lvlSettingsTargUpBase-lvlSettingsTargUpMin)*(100-lvlSettingsTargUpMinAdj);
			else 
				if(lvlSettingsTargUp > lvlSettingsTargUpBase)	//Decreased visibility - bonus			
					scoreAdjPerc = 100 + (lvlSettingsTargUp - lvlSettingsTargUpBase)/(lvlSettingsTargUpMax-lvlSettingsTargUpBase)*(lvlSettingsTargUpMaxAdj-100);
				else
					scoreAdjPerc = 100;
			
			maxTargetsToShow		= Mathf.Round(lvlSettingsTargUp); //also set new number of targets to show
			
			scoreAdjPerc			= Mathf.Round(scoreAdjPerc)/100;

			if(!settingsAreLocked)
				DrawLvlSetText(0.3f,"Targets to show: "+ tempTargAtOnce, "(Score x "+GetAdjFractString(scoreAdjPerc)+")", 0.75f );
			else
				DrawLvlSetText(0.3f,"Targets to show: "+ tempTargAtOnce, "(Score x "+GetAdjFractString(scoreAdjPerc)+") (LOCKED)", 0.75f );
		
		}				
		
		//Time that they are shown
		DrawSliderDesc(LevelSetSlider2Rect, string.Empty + lvlSettingsTargVisTimeMin + " s", string.Empty + lvlSettingsTargVisTimeMax+" s");
		// Unlike the other sliders, this one is drawn without the settingsAreLocked check.
		lvlSettingsTargVisTime = GUI.HorizontalSlider(LevelSetSlider2Rect, lvlSettingsTargVisTime, lvlSettingsTargVisTimeMin, lvlSettingsTargVisTimeMax);				
		
		if(lvlSettingsTargVisTime < lvlSettingsTargVisTimeBase)		//Shorter time than fefault earns bonus
			scoreAdjPerc2 = lvlSettingsTargVisTimeMinAdj + (lvlSettingsTargVisTime - lvlSettingsTargVisTimeMin)/(lvlSettingsTargVisTimeBase-lvlSettingsTargVisTimeMin)*(100-lvlSettingsTargVisTimeMinAdj);
		else 
			if(lvlSettingsTargVisTime > lvlSettingsTargVisTimeBase)			
				scoreAdjPerc2 = 100 + (lvlSettingsTargVisTime - lvlSettingsTargVisTimeBase)/(lvlSettingsTargVisTimeMax-lvlSettingsTargVisTimeBase)*(lvlSettingsTargVisTimeMaxAdj-100);
			else
				scoreAdjPerc2 = 100;			

		float tempTargVisTime	= Mathf.Round(lvlSettingsTargVisTime*100)/100;
		scoreAdjPerc2			= Mathf.Round(scoreAdjPerc2)/100;
		
		if(!settingsAreLocked)
			DrawLvlSetText(0.52f,"Target raised time: "+ GetAdjFractString(tempTargVisTime)+" s","(Score x "+GetAdjFractString(scoreAdjPerc2)+")", 0.75f);
		else
			DrawLvlSetText(0.52f,"Target raised time: "+ GetAdjFractString(tempTargVisTime)+" s","(Score x "+GetAdjFractString(scoreAdjPerc2)+") (LOCKED)", 0.75f);
		
		forcedTargetsUpTime = lvlSettingsTargVisTime;
			
		if(isSandbox)
			CtrlScript.scoreMulti = 1;
		else
			CtrlScript.scoreMulti = scoreAdjPerc * scoreAdjPerc2;
		
		DrawLvlSetScoreText(0.68f,"Total score multiplier: x "+ GetAdjFractString(CtrlScript.scoreMulti));
		
		DrawLvlSetBackButt();
		DrawLvlSetConfirmButt();
		DrawLvlSetSandboxButt();
	}
	#endregion

	#region DRAW LEVEL SETTINGS BACKGROUND
	//DRAW LEVEL SETTINGS BACKGROUND		Draws the Level settings background
	public virtual void DrawLevSettBcg()
	{
		GUI.color = Color.white;
		// The background is drawn at half alpha, then alpha is restored to 1 so later widgets are
		// drawn opaque.
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
		GUI.DrawTexture(LevelSetBcgRect, CtrlScript.fadeTile, ScaleMode.StretchToFill, true);
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);
	}
	#endregion

	#region DRAW LEVEL SETTINGS BACK BUTTON
	//DRAW LEVEL SETTINGS BACK BUTTON   Draws a back button from which user can return
	public virtual void DrawLvlSetBackButt()
	{
		GUI.color = Color.white;
		if(GUI.Button(LevelSetBackButtRect, "BACK"))
		{
			CtrlScript.showLevelSettings = false;
			CtrlScript.willLoadLevelIdx  = 2;	//Menu
			CtrlScript.PlayClickSound();
		}
	}
	#endregion

	#region DRAW LEVEL SETTINGS SANDBOX BUTTON

	//DRAW LEVEL SETTINGS SANDBOX BUTTON   Draws a button to play current level in Sandbox mode
	public virtual void DrawLvlSetSandboxButt()
	{
		// Career steps have fixed orders, so the sandbox toggle is hidden there; isSandbox keeps
		// whatever value it had.
		if(currCareerStep!=-1)				//Not used in career minigames
			return;
		
		GUI.color = Color.white;
		
		if(isSandbox == true)				//Active
		{
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1f);			
		}
		else								//Not active
		{
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.35f);
		}		
		
		if(GUI.Button(LevelSetSandboxButtRect, sandBoxButtText)) // Button in Level Settings so that players can choose pop-up target distance
		{
			// isSandbox is static, so the choice persists across levels and instances until it is
			// toggled again.
			isSandbox = !isSandbox;
			if(isSandbox)
			{
				sandBoxButtText = "SANDBOX MODE ON";
				MessageSystem.ShowMessage("Note: Your score / achievements won't be stored / submitted.", 4);
                MessageSystem.ShowMessAtBottom();
			}
			else
				sandBoxButtText = "SANDBOX MODE OFF";
			CtrlScript.PlayClickSound();
		}
	}
	#endregion

	#region DRAW LEVEL SETTINGS CONFIRM BUTTON
	//DRAW LEVEL SETTINGS CONFIRM BUTTON   Draws an OK button that starts the level
	public virtual void DrawLvlSetConfirmButt()
	{
		GUI.color = Color.white;
		if(GUI.Button(LevelSetOKButtRect, "OK"))
		{
			// This makes a trigger that is still held from pressing OK not fire the first shot.
			WeaponScript.waitForTriggerRelease = true;	// new System.. player need to release the trigger before being able to shot.
			
			GameObject admob = GameObject.Find("Plugins/AdMobUIManager");
			// A missing ad manager is only logged and does not stop the level from starting.
			if(admob == null)
				Debug.LogError("Can't find gameObject with AdMob controller");
			else
				admob.BroadcastMessage("AdMob_KillBanner", SendMessageOptions.DontRequireReceiver);
				
			if(!CtrlScript.calibHintShown) // if it's not yet calibrated...
			{
				CtrlScript.calibHintShown = true;
				if(ControlScript.gCurrControlType == eCurrControlType.JoystickControl)
					MessageSystem.ShowMessage("Drag to aim. Fire either by quick tapping or by touching two fingers at the same time.", 7);
				else
					MessageSystem.ShowMessage("Tap anywhere to shoot. Recalibrate by tapping the screen with two fingers at once.", 7);
			}
			
			CtrlScript.PlayClickSound();
			CtrlScript.showLevelSettings = false;
			settingsAreLocked = true;
			// The restart coroutine runs on CtrlScript, so it keeps running even though this
			// screen stops drawing.
			CtrlScript.StartCoroutine_Auto(CtrlScript.LevelReStart());		//Reset Level
			// This gives a one-second delay before shooting works, so the OK tap is not also taken
			// as a shot.
			CtrlScript.noShootCD 		 = 1.0f;		//Delay before mouse control is operational
			CtrlScript.sceneReady = true;				//Everything is enabled, scene ready 
		}
	}
	#endregion	

	#region GET ADJUSTED FORMATTED FRACTION NUMBER
	/// <summary>
	/// GetAdjFractString
	/// </summary>
	public virtual string GetAdjFractString(float value)
	{
		//max 0.00 format
		string tempStr =  string.Empty + value;
		// This keeps at most two decimals and pads to two places: 2.5 becomes "2.50" and 1 becomes
		// "1.00". Strings of other lengths, such as "12.5", are returned unpadded.
		if(tempStr.Length > 4)
		{
			value = Mathf.Round(value*100)/100;
			tempStr = string.Empty + value;
		}
		if(tempStr.Length==1)
			tempStr = tempStr + ".00";
		else
			if(tempStr.Length==3)
				tempStr = tempStr + "0";
		return tempStr;
	}
	#endregion
	
	#region DRAW CAREER TASK GUI
	/// <summary>
	/// DrawCareerTaskGUI
	/// </summary>
	
	public virtual void DrawCareerTaskGUI()
	{	
		DrawLevSettBcg();
		DrawLevSettGoalText("YOUR CURRENT ORDERS");

		GUI.color = Color.black;		
		// currCareerStep is used directly as an index into CareerTexts.soldierTexts, so this
		// screen must only be drawn while a career step is set (not -1). The label is drawn once
		// offset by one pixel in black to make a drop shadow.
		GUI.Label( new Rect(OrdersTextRect.x+1,OrdersTextRect.y+1, OrdersTextRect.width,  OrdersTextRect.height), CareerTexts.soldierTexts[currCareerStep], LevelOrdersTextStyle);
		GUI.color = Color.white;		
		GUI.Label(OrdersTextRect,CareerTexts.soldierTexts[currCareerStep], LevelOrdersTextStyle);

		if(currCareerStep==2)
		{
			  // This value is computed but not used for the score: step 2 always gets a fixed x2.5
			  // multiplier.
			  scoreAdjPerc = 100 + (lvlSettingsTargetDist-targetBaseDist)/(lvlSettingsTargetDistMax-targetBaseDist)*(maxDistScoreAdj-100);
		      scoreAdjPerc		  = Mathf.Round(scoreAdjPerc)/100;					
			  CtrlScript.scoreMulti = 2.5f;
			  DrawLvlSetScoreText(0.68f,"Total score multiplier: x "+ GetAdjFractString(CtrlScript.scoreMulti));			  
		}
		else if(currCareerStep==3)
			totalCDTime = LevelSetTime;
		else if(currCareerStep==4)
			maxTargetsToShow = Mathf.Round(lvlSettingsTargUp);
		else if(currCareerStep==5 || currCareerStep==6)
			maxTargetsToShow = Mathf.Round(lvlSettingsTargUp);
		else
			DrawLvlSetScoreText(0.68f,"Total score multiplier: x "+ "1.0");
		
		DrawLvlSetBackButt();
		DrawLvlSetConfirmButt();
	}
	#endregion	
	
	#region DRAW LEVEL SETTINGS (TEXT 2) WITH POSITION ADJ 0-1
	/// <summary>
	/// DrawLvlSetText					draw text in Level settings screen below the sliders
	/// </summary>
	public virtual void DrawLvlSetText(float yPos, string text, string text2, float alpha)
	{ 
		// This overload just reorders the arguments into the four-argument form.
		DrawLvlSetText(yPos,text, alpha, text2); 
	}
	#endregion
	
	#region DRAW LEVEL SETTINGS (TEXT) WITH POSITION ADJ 0-1
	/// <summary>
	/// DrawLvlSetText					draw text in Level settings screen below the sliders
	/// </summary>
	public virtual void DrawLvlSetText(float yPos, string text, float alpha)
	{ 
		DrawLvlSetText(yPos,text, alpha, string.Empty); 
	}	
	#endregion	

	#region DRAW LEVEL SETTINGS (TEXT) WITH POSITION ADJ 0-1
	/// <summary>
	/// DrawLvlSetText					draw text in Level settings screen below the sliders
	/// </summary>
	public virtual void DrawLvlSetText(float yPos, string text)
	{ 
		DrawLvlSetText(yPos,text, 1, string.Empty); 
	}
	#endregion

	#region DRAW LEVEL SETTINGS SCORE TEXT WITH POSITION ADJ 0-1
	/// <summary>
	/// DrawLvlSetScoreText
	/// </summary>
	public virtual void DrawLvlSetScoreText(float yPos, string text)
	{ 
		if(isSandbox)
			text = text + " [SANDBOX MODE]";
		
		GUI.color = Color.black;
		// The label has zero width, so its placement around Screen.width/2 depends on the style's
		// alignment. The black copy one pixel down and right forms the shadow.
		GUI.Label(new Rect(Screen.width/2 + 1,Screen.height * yPos + 1+ allCtrlYOffset,0,100), text, LevelSetgSliderTextStyle);			
		
		GUI.color = new Color32(255, 107,28,255);		 //Wanted orange but it's not exactly what you see on the screen since 255,165,0 is orange
		GUI.Label(new Rect(Screen.width/2, Screen.height * yPos + allCtrlYOffset,0,100), text, LevelSetgSliderTextStyle);

		GUI.color = Color.white;					
	}
	#endregion
	
	#region DRAW LEVEL SETTINGS (TWO TEXTS) WITH POSITION ADJ 0-1
	/// <summary>
	/// DrawLvlSetText
	/// </summary>
	public virtual void DrawLvlSetText(float yPos, string text, float alpha, string text2)
	{
		// A 320-pixel-high screen scales the controls, so the rows are pushed down by 10% to avoid
		// overlap.
		if(Screen.height == 320)			//Some positions needs to be adjusted on iPhone since controls are scaled and overlap
			yPos *=1.1f;
       
		// -1, set in the constructor, means the line height has not been measured yet. It is
		// measured once from the style and then cached.
		if(lvlSettingsTextHeight ==-1)
			lvlSettingsTextHeight = LevelSetgSliderTextStyle.CalcHeight(new GUIContent("A"),100f);
		
		GUI.color = Color.black;		
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		
		GUI.Label(new Rect(Screen.width/2 + 1,Screen.height * yPos + 1 + allCtrlYOffset,0,100), text, LevelSetgSliderTextStyle);			
		
		GUI.color = Color.yellow;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.Label(new Rect(Screen.width/2, Screen.height * yPos + allCtrlYOffset,0,100),text, LevelSetgSliderTextStyle);
		
		GUI.color = Color.white;		
		if(text2==string.Empty)
			return;
		
		GUI.color = Color.black;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha/2);
		
		// The second line sits 1.2 line heights below the first and is drawn at half alpha so it
		// reads as secondary.
		GUI.Label(new Rect(Screen.width/2 + 1,Screen.height * yPos + 1 + lvlSettingsTextHeight*1.2f+ allCtrlYOffset,0,100), text2, LevelSetgSliderTextStyle);
		
		GUI.color = Color.white;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha/2);
		
		GUI.Label(new Rect(Screen.width/2,Screen.height * yPos + lvlSettingsTextHeight*1.2f + allCtrlYOffset,0,100), text2, LevelSetgSliderTextStyle);
		
		GUI.color = Color.white;
	}
	#endregion	
		
	#region DRAW LEVEL SETTINGS GOAL TEXT 
	/// <summary>
	///  DrawLevSettgoalText - Level settings goal text 
	/// </summary>
	
	//Draws the goal text at the top of the Level Settings screen.
	public virtual void DrawLevSettGoalText(string text) {  DrawLevSettGoalText(text, 1.0f); }
	public virtual void DrawLevSettGoalText(string text, float alpha)
	{
		GUI.color = Color.black;	
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
		GUI.Label( new Rect(LevelGoalTextRect.x+1,LevelGoalTextRect.y+1, LevelGoalTextRect.width,  LevelGoalTextRect.height), text, LevelGoalTextStyle);
		GUI.color = Color.white;		
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);	
		GUI.Label(LevelGoalTextRect,text,LevelGoalTextStyle);
		GUI.color = Color.white;
	}
	#endregion

	#region DRAW SLIDER DESC
	/// <summary>
	/// DrawSliderDesc					Draw Slider description next to left and right slider
	/// </summary>
	public virtual void DrawSliderDesc(Rect rect, string minText, string maxText)
	{
		// This keeps 60% of the slider height, and the labels are placed that far above the
		// slider's top edge.
		rect.height = rect.height * 0.6f;		//30% taller so that it's mid text compared to slider
		
		GUI.color = Color.black;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.6f);
		
		GUI.Label(new Rect(rect.x+1+0,rect.y-rect.height+1,0,100),minText, LevelSetgSliderTextStyle); 
		GUI.Label(new Rect(rect.x+1+rect.width,rect.y-rect.height+1,0,100),maxText, LevelSetgSliderTextStyle); 

		GUI.color = Color.white;
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.6f);										
		//String.Empty +value = Remove unnecessery 0
		GUI.Label(new Rect(rect.x+0,rect.y-rect.height,0,100),minText, LevelSetgSliderTextStyle);					 //Tekst laevo
		GUI.Label(new Rect(rect.x+rect.width,rect.y-rect.height,0,100),maxText, LevelSetgSliderTextStyle); 			 //Tekst paremal
		Color tempC 	 	= GUI.color;
		tempC.a			 	= 1.0f;
		GUI.color		 	= tempC;		
	}
	#endregion
}
