/// <summary>
/// A shooting-range target that registers itself in shared static arrays on ControlScript during a
/// staggered startup, then moves through the states UP, FALLING, DOWN and RAISING. ResolveBulletHit
/// scores each raycast hit in one of three ways: human planes by the alpha of the sampled texture
/// pixel, score targets by their texture coordinate, and anything else as a miss. It then updates
/// the career step, achievements, soldier talk and hit effects, and drops the target. TargetRaised
/// and TargetDown are coroutines that share currCrtIdx as a generation counter, so a wait that has
/// been overtaken by a newer run exits. TargetDown holds back re-raising against the counters in
/// LevelSettings.
/// </summary>
[System.Serializable]
public class TargetScript : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// When set and LevelSettings.showSpecialTargetsAtRuins is false, Start deactivates the object
	/// before it takes an index or registers.
	/// </summary>
	public bool isSpecialTarget;

	/// <summary>
	/// Guards the lifecycle: scoring and dropping in ResolveBulletHit need UP, and RaiseTarget only
	/// acts from DOWN.
	/// </summary>
	public states state = states.UP;
	/// <summary>
	/// Bounds of the random time TargetDown keeps the target down before trying to raise it again.
	/// </summary>
	public float timeToKeepStateMin = 2f;
	public float timeToKeepStateMax = 5f;
	/// <summary>
	/// When false, the target never drops, neither at start nor on hit, and is never added to
	/// actTargScriptArray, so it can't become the single active target.
	/// </summary>
	public bool changesStateOnHit = true;
	public string animOnStateChange;
	public string animOnStateReturn;
	public bool isTransparent;
	/// <summary>
	/// Looked up only by a Start that runs with myIdx still -1; if myIdx is preset, this stays null
	/// and Update does nothing.
	/// </summary>
	private ControlScript scriptGameControls;
	private LevelSettings SettingsScript;
	public UnityEngine.ParticleEmitter[] myHitEmitter;
	public UnityEngine.AudioClip[] myHitSound;
	public UnityEngine.GameObject[] myBulletHole;
	[UnityEngine.HideInInspector]
	public UnityEngine.GameObject myCameraObj;
	[UnityEngine.HideInInspector]
	public UnityEngine.Camera myCamera;
	/// <summary>
	/// Captured at the very start of Start, before any wait; RaiseTarget restores it on the ruins
	/// level.
	/// </summary>
	private UnityEngine.Vector3 myInitPos;
	public float playAnimDelayedTime;
	public string animToPlay;
	/// <summary>
	/// -1 means not yet registered; Start then assigns the next targetsCount value. It also becomes
	/// the z component of stored hit entries.
	/// </summary>
	public int myIdx = -1;
	public ScoreTargetObject scoredTargetScript;
	public bool hasScoredTarget;
	/// <summary>
	/// This target's slot in ControlScript.actTargScriptArray, compared with curActiveTargIdx when
	/// only one target may be active.
	/// </summary>
	public int myActiveTargArrIdx = -1;
	/// <summary>
	/// Generation counter: each TargetRaised or TargetDown run increments it and keeps its own
	/// copy, and after a wait it exits if the two differ.
	/// </summary>
	private int currCrtIdx;
	[UnityEngine.HideInInspector]
	public int myLastStoredEntryIdx;
	[UnityEngine.HideInInspector]
	public bool adjustAnimSpeedEnabled;
	[UnityEngine.HideInInspector]
	public bool InitShootEndOnThisDown;
	[UnityEngine.HideInInspector]
	public FontRefs fontRefScript;
	[UnityEngine.HideInInspector]
	public SoldierScript SoldierCharScript;
	public TerroristPlane myTerroristPlaneScript;

	/// <summary>
	/// Copied from SettingsScript in Start and every frame while level settings are shown; a
	/// nonzero value replaces the random visible time in TargetRaised.
	/// </summary>
	private float forcedUpTime = 0f;
	
	public virtual void Update()
	{
		// Null until Start has found the controls, so this does nothing during the first startup
		// waits.
		if(scriptGameControls != null)
		{
			if(scriptGameControls.showLevelSettings)
			{
				if(animToPlay != string.Empty)
				{
					foreach(UnityEngine.AnimationState anim in transform.parent.gameObject.animation)
					{
						// The setting is divided by 100, so a setting of 100 gives speed 1 for
						// every clip on the parent.
						anim.speed = SettingsScript.lvlSettingsTargetSpeed / 100;
					}
				}
			
				forcedUpTime = SettingsScript.forcedTargetsUpTime;
			}
		}
	}
	
	public virtual void StoreTargetHitVisual(float xTxtrCoord, float yTxtrCoord) 
	{
		// Ring buffer of hits: x and y are texture coordinates, and z carries this target's index
		// so the entry can be matched to its target.
		ControlScript.targetHits[ControlScript.targetHitsRewrPos] =  new UnityEngine.Vector3(xTxtrCoord, yTxtrCoord, myIdx);

		myLastStoredEntryIdx = ControlScript.targetHitsRewrPos;

		ControlScript.targetHitsRewrPos++;

		// Wraps the write position: with a maximum of 50, position 49 becomes 50 and then 0, so
		// the oldest entry is overwritten next.
		if(ControlScript.targetHitsRewrPos == ControlScript.targetMaxHitsCount)
			ControlScript.targetHitsRewrPos = 0;
		
		// The count rises until it reaches the maximum and then stays there while entries keep
		// rotating.
		if(ControlScript.targetHitsCount < ControlScript.targetMaxHitsCount)
			ControlScript.targetHitsCount++;
	}
	
	public virtual System.Collections.IEnumerator Start()
	{
		// Compared against ControlScript.targetsStartDown below.
		bool Targets_Start_Down = true;
		
		this.myInitPos = gameObject.transform.position;
		
		// Each 0.1 s wait splits startup into phases, so registration in actTargScriptArray
		// happens before this target tries to pick the active target.
		yield return new UnityEngine.WaitForSeconds(0.1f);
		
		playAnimDelayedTime = UnityEngine.Random.Range(0f, 5f);
		
		// A restart of Start from TargetDown skips this block, because myIdx is already set, so
		// the target is not counted again.
		if(myIdx == -1)
		{
			scriptGameControls = UnityEngine.GameObject.Find("Game Controls").GetComponent(typeof(ControlScript)) as ControlScript;
			SettingsScript = UnityEngine.GameObject.Find("Game Controls").GetComponent(typeof(LevelSettings)) as LevelSettings;
			//can be in some levels used as gameobject witthout script
			
			if(isSpecialTarget && LevelSettings.showSpecialTargetsAtRuins == false)
			{
				// Hidden special targets stop here, so they never take an index or a slot in
				// actTargScriptArray.
				gameObject.SetActiveRecursively(false);
				yield break;
			}
			
			myIdx = scriptGameControls.targetsCount;
			scriptGameControls.targetsCount++;
			
			forcedUpTime = SettingsScript.forcedTargetsUpTime;
			
			// The soldier is optional; every talk call checks SoldierCharScript for null.
			var sold = UnityEngine.GameObject.Find("Soldier");
			if(sold != null)
				SoldierCharScript = (sold.GetComponent(typeof(SoldierScript)) as SoldierScript);
		}
		
		yield return new UnityEngine.WaitForSeconds(0.1f);
				
		// On levels that start with targets down, only targets that react to hits are dropped.
		if(ControlScript.targetsStartDown == Targets_Start_Down && changesStateOnHit == true)
			DropTarget();
		
		// ResolveBulletHit plays wrongTargetSound through this AudioSource, so one must exist.
		if(GetComponent(typeof(UnityEngine.AudioSource)) == null)
			gameObject.AddComponent(typeof(UnityEngine.AudioSource));
		
		// Only the renderer is turned off; the object itself stays active.
		if(isTransparent == true)
			renderer.enabled = false;
		
		yield return new UnityEngine.WaitForSeconds(0.1f);
		
		// The -1 check keeps a restarted Start from registering the same target twice.
		if(changesStateOnHit == true && myActiveTargArrIdx == -1)
		{
			myActiveTargArrIdx = ControlScript.actTargScriptArrayCount;
			ControlScript.actTargScriptArray[ControlScript.actTargScriptArrayCount] = this;
			ControlScript.actTargScriptArrayCount++;
		}

		yield return new UnityEngine.WaitForSeconds(0.1f);
		
		//set a random target as active
		if(ControlScript.oneTargActiveOnly == true && ControlScript.curActiveTargIdx == -1)
			SetActiveTarget();
		
		if(animToPlay != string.Empty)
		{
			// A random delay of 0 to 5 seconds spreads out when the parent animations start.
			if(playAnimDelayedTime > 0)
				Invoke("PlayAnim", playAnimDelayedTime);
			else 
				PlayAnim();
		}
	}
	
	public virtual void PlayAnim()
	{
		if(transform.parent != null)
			transform.parent.gameObject.animation.Play(animToPlay);
	}
	
	public virtual void StopAnim()
	{
		transform.parent.gameObject.animation.Stop(animToPlay);
	}
	
	public virtual void SetActiveTarget()
	{
		int randomIdx = 0;
		// Up to 500 random draws; the loop stops at the first index that differs from both the
		// current and the previous active index. With fewer than three registered targets a draw
		// may never qualify, and then the last draw is used anyway.
		for(int i = 0; i < 500; i++)//allow at max 500 trials
		{
			randomIdx = UnityEngine.Random.Range(0, ControlScript.actTargScriptArrayCount);
			
			if(randomIdx != ControlScript.curActiveTargIdx && randomIdx != ControlScript.lastActiveTargIdx)
				break;
		}
		// Shifts history so the next pick avoids both this choice and the one before it.
		ControlScript.lastActiveTargIdx = ControlScript.curActiveTargIdx;
		ControlScript.curActiveTargIdx = randomIdx;
	}
	
	public virtual void ResolveBulletHit(UnityEngine.RaycastHit hit, UnityEngine.Vector3 dirToHit)
	{		
		// Particles are oriented with +x along the surface normal, while bullet holes below use
		// +y.
		var hitRot = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.right, hit.normal);
		UnityEngine.ParticleEmitter newParticle = null;
		int rndIdx = 0;
		
		// The component is looked up on the collider that was hit, which may be a different object
		// from the one holding this script.
		TerroristPlane human = hit.collider.gameObject.GetComponent(typeof(TerroristPlane)) as TerroristPlane;
		if(human != null)
		{
			// Texture coordinates are scaled to pixels: UV (0.5, 0.25) on a 256×512 texture
			// samples pixel (128, 128).
			var txtr = hit.collider.gameObject.renderer.material.mainTexture as UnityEngine.Texture2D;
			var pixelUV = hit.textureCoord;
			pixelUV.x *= txtr.width;
			pixelUV.y *= txtr.height;
			
			UnityEngine.Color alphaPixel = txtr.GetPixel((int)pixelUV.x, (int)pixelUV.y);
			
			bool humanInHead;
			// Alpha encodes the zones: partial alpha is the head, full alpha is the body, and zero
			// is empty space.
			if(alphaPixel.a > 0 && alphaPixel.a < 1f)
				humanInHead = true;
			else
				humanInHead = false;
			
			// Returning here also skips the particles, sound, bullet hole and drop below, so a
			// shot through empty space leaves no trace.
			if(alphaPixel.a == 0)//hit empty part of the terrorist plane, no extra points and no alert
				return;
			
			var humanHitPoints = 0;
			if(human.myType == humanTargetTypes.TYPE_TERRORIST)
			{
				if(humanInHead == true)
				{
					humanHitPoints = LevelSettings.PtsPerTerroristHeadHit;
					
					//Talking sequences
					if(SoldierCharScript != null) SoldierCharScript.StartCoroutine_Auto(SoldierCharScript.TalkCheck(eTalkHitType.DoubleHit));						
				}
				else
				{
					humanHitPoints = LevelSettings.PtsPerTerroristHit;
					
					//Talking sequences
					if(SoldierCharScript != null) SoldierCharScript.StartCoroutine_Auto(SoldierCharScript.TalkCheck(eTalkHitType.GoodHit));						
				}
	
				//check career for CreasingShoots
				if(scriptGameControls.curLevel == gameLevels.levelRuins &&
					UnityEngine.Mathf.Round(ControlScript.curScore * scriptGameControls.scoreMulti) >= LevelSettings.CareerTierSixScore && 
					LevelSettings.currCareerStep == 5)
				{
									
					scriptGameControls.AdvanceCareer();
				}
	
				//check career for last creasing shoot on ruins
				if(scriptGameControls.curLevel == gameLevels.levelRuins &&
					UnityEngine.Mathf.Round(ControlScript.curScore * scriptGameControls.scoreMulti) >= LevelSettings.CareerTierSevenScore && 
					LevelSettings.currCareerStep == 6)
				{
									
					scriptGameControls.AdvanceCareer();
				}
				
				
				
			}
			else
			{
				
				// Sound for hitting a non-terrorist plane, played through the AudioSource that
				// Start ensured.
				GetComponent(typeof(UnityEngine.AudioSource)).audio.PlayOneShot(scriptGameControls.wrongTargetSound);
				
				humanHitPoints = LevelSettings.PtsPerCiviliantHit;
				
				//Talking sequences
				if(SoldierCharScript != null) SoldierCharScript.StartCoroutine_Auto(SoldierCharScript.TalkCheck(eTalkHitType.CrazyHit));						
			}
			
			ControlScript.FlyOutHitNum(humanHitPoints);
		
			// A new object at this target's position carries the points as a FlyOutScore.
			var flyOutScoreObj = new UnityEngine.GameObject("FlyOutText");
			flyOutScoreObj.transform.position = gameObject.transform.position;
		
			var flyOutScore = flyOutScoreObj.AddComponent(typeof(FlyOutScore)) as FlyOutScore;
			flyOutScore.text = string.Empty + humanHitPoints;
			flyOutScore.scriptControls = scriptGameControls;
		
			// Apply damage to the score and the game objective
			ControlScript.AddPoints(humanHitPoints);

			scriptGameControls.UpdateScoreString();
			
		}
		else if(hit.collider.gameObject.GetComponent(typeof(ScoreTargetObject)) != null)
		{
			// Score targets only count while UP; a hit in any other state only resets the two
			// achievements.
			if(scoredTargetScript != null && state == states.UP)
			{
				// Only plain score targets, those without a TerroristPlane, are shown in the
				// preview.
				if(myTerroristPlaneScript == null)
				{
					scriptGameControls.SetPreviewTarget(gameObject, true);
					ControlScript.curPreviewedTargIdx = myIdx;
				}

				StoreTargetHitVisual(hit.textureCoord.x, hit.textureCoord.y);
				
				scriptGameControls.RefreshHitDots();
				
				// Points depend on where the hit lies in texture space and on the target type.
				var hitPoints = TargetDefs.GetTargetHitPoints(hit.textureCoord.x, hit.textureCoord.y, scoredTargetScript.targetType);
				
				ControlScript.AddPoints(hitPoints);
					
				scriptGameControls.UpdateScoreString();
									
				if(hitPoints > 0)
				{
					//Hits
					if(hitPoints < 4)
						scriptGameControls.consecGoodShotsCount = 0;
					
					//CAREER - keep some stuff
					if(ControlScript.gCurrWeaponScript.weaponIsNear == true)
						scriptGameControls.CareerZoomedShot = true;
					
					if(ControlScript.gCurrWeaponScript.currShotMode == eCurrShootMode.SingleMode)
						scriptGameControls.CareerShotSingle = true;
					
					if(ControlScript.gCurrWeaponScript.currShotMode == eCurrShootMode.SemiMode)
						scriptGameControls.CareerShotSemi = true;
					
					if(ControlScript.gCurrWeaponScript.currShotMode == eCurrShootMode.FullMode)
						scriptGameControls.CareerShotAuto = true;
				
					//check career
					if(scriptGameControls.curLevel == gameLevels.levelDesert &&
						UnityEngine.Mathf.Round(ControlScript.curScore * scriptGameControls.scoreMulti) >= LevelSettings.CareerTierOneMinScore && 
						LevelSettings.currCareerStep == 0)
					{
										
						scriptGameControls.AdvanceCareer();
					}
					
					//check career
					if(scriptGameControls.curLevel == gameLevels.levelDesert &&
						UnityEngine.Mathf.Round(ControlScript.curScore * scriptGameControls.scoreMulti) >= LevelSettings.CareerTierThreeMinScore && 
						LevelSettings.currCareerStep == 2)
					{			
						
						scriptGameControls.AdvanceCareer();
					}
					
					//check career
					if(scriptGameControls.curLevel == gameLevels.levelDesert &&
						scriptGameControls.CareerShotSingle &&
						scriptGameControls.CareerShotSemi &&
						scriptGameControls.CareerShotAuto &&
						scriptGameControls.CareerZoomedShot && 
						LevelSettings.currCareerStep == 1)
					{			
						
						scriptGameControls.AdvanceCareer();
					}
					
					// The zero-point branch below resets this counter.
					scriptGameControls.consecShotsCount++;
					
					if(hitPoints >= 4)
					{
						scriptGameControls.consecGoodShotsCount++;
					}
					
					//check career
					if(scriptGameControls.curLevel == gameLevels.levelTajikistan &&
						scriptGameControls.consecGoodShotsCount == LevelSettings.CareerTierFourConsHitCount && 
						LevelSettings.currCareerStep == 3)
					{			
						
						scriptGameControls.AdvanceCareer();
					}
					
					//check career
					if(scriptGameControls.curLevel == gameLevels.levelHangar &&
						scriptGameControls.consecGoodShotsCount == LevelSettings.CareerTierFiveConsHitCount && 
						LevelSettings.currCareerStep == 4)
					{			
						
						scriptGameControls.AdvanceCareer();
					}
					
					// Lifetime hit count kept in PlayerPrefs, read with a default of 0.
					UnityEngine.PlayerPrefs.SetInt("CareerHitCount", UnityEngine.PlayerPrefs.GetInt("CareerHitCount", 0) + 1);
			
					ControlScript.FlyOutHitNum(hitPoints);
				
					var flyOutScoreObj = new UnityEngine.GameObject("FlyOutText");
					flyOutScoreObj.transform.position = gameObject.transform.position;
				
					var flyOutScore = flyOutScoreObj.AddComponent(typeof(FlyOutScore)) as FlyOutScore;
					flyOutScore.text = string.Empty + hitPoints;
					flyOutScore.scriptControls = scriptGameControls;
					
					if(hitPoints >= 4 && hitPoints  < 10 && SoldierCharScript != null)
						//Talking sequences
						SoldierCharScript.StartCoroutine_Auto(SoldierCharScript.TalkCheck(eTalkHitType.GoodHit));						
					else if(hitPoints == 10 && SoldierCharScript != null)
						//Talking sequences
						SoldierCharScript.StartCoroutine_Auto(SoldierCharScript.TalkCheck(eTalkHitType.DoubleHit));						
						
					//ACHS
					if(scriptGameControls.curLevel == gameLevels.levelHangar || scriptGameControls.curLevel == gameLevels.levelTajikistan)
						scriptGameControls.AchievementScript.RefreshAchievement(scriptGameControls.AchievementScript.ACH_QUICK_REFLEXES, 1);

					// Bull's-eye achievements count only 10-point hits on the hangar or Tajikistan
					// levels, or on the desert level at a target distance of at least 20. Any
					// other hit resets the mastery streak.
					if(hitPoints == 10)
					{
						
						if(scriptGameControls.curLevel == gameLevels.levelHangar || 
							scriptGameControls.curLevel == gameLevels.levelTajikistan || 
							(scriptGameControls.curLevel == gameLevels.levelDesert && scriptGameControls.SettingsScript.lvlSettingsTargetDist >= 20))
							{
								scriptGameControls.AchievementScript.RefreshAchievement(scriptGameControls.AchievementScript.ACH_BULLS_EYE, 1);
								scriptGameControls.AchievementScript.RefreshAchievement(scriptGameControls.AchievementScript.ACH_BULLS_EYE_MASTERY, 1);
							}
							else
								scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_BULLS_EYE_MASTERY);
					}
					else
						scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_BULLS_EYE_MASTERY);
				}
				else
				{
					// A zero-point hit on the target face breaks the shot streak and both
					// achievement streaks.
					scriptGameControls.consecShotsCount = 0;
					
					//ACHS
					scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_BULLS_EYE_MASTERY);
					scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_QUICK_REFLEXES);
				}
			}
			else
			{
				//ACHS
				scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_BULLS_EYE_MASTERY);
				scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_QUICK_REFLEXES);
			}
		}
		else
		{
			//Talking sequences
			if(SoldierCharScript != null) SoldierCharScript.StartCoroutine_Auto(SoldierCharScript.TalkCheck(eTalkHitType.MissHit));
			
			//ACHS
			scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_BULLS_EYE_MASTERY);
			scriptGameControls.AchievementScript.AchievementReset(scriptGameControls.AchievementScript.ACH_QUICK_REFLEXES);
		}
		

		// Effects run for all three branches; only the empty-alpha return skips them. A null array
		// entry is logged and skipped.
		if(myHitEmitter.Length > 0)
		{
			rndIdx = UnityEngine.Random.Range(0, myHitEmitter.Length);
			if(myHitEmitter[rndIdx] == null)
			{
				UnityEngine.Debug.LogWarning("Null value in myHitEmitter " + gameObject.name);
			}
			else
			{
				newParticle = UnityEngine.Object.Instantiate(myHitEmitter[rndIdx], hit.point, hitRot) as UnityEngine.ParticleEmitter;

				newParticle.particleEmitter.emit = true;
				
				
			}
		}
		
		if(myHitSound.Length > 0)
		{
			rndIdx = UnityEngine.Random.Range(0, myHitSound.Length);
			if(myHitSound[rndIdx] == null)
			{
				UnityEngine.Debug.LogWarning("Null value in myHitSound " + gameObject.name);
			}
			else
			{
				PlayHitSound(myHitSound[rndIdx], hit.point);
			}
		}
			
		if(myBulletHole.Length > 0)
		{
			rndIdx = UnityEngine.Random.Range(0, myBulletHole.Length);
			if(myBulletHole[rndIdx] == null)
			{
				UnityEngine.Debug.LogWarning("Null value in myBulletHole " + gameObject.name);
			}
			else
			{
				var newBulletHole = UnityEngine.Object.Instantiate(myBulletHole[rndIdx], hit.point, UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.up, hit.normal)) as UnityEngine.GameObject;
				
				//push it a bit from the surface in the direction of the incoming bullet
				dirToHit = UnityEngine.Vector3.Normalize(dirToHit);
				// Before parenting, localPosition is the world position, so the hole moves 0.05
				// back along the bullet's path, toward the shooter.
				newBulletHole.transform.localPosition -= 0.05f * dirToHit;
				
				// Parenting after the offset makes the hole follow the object that was hit.
				newBulletHole.transform.parent = hit.transform;
				
			}
		}
		
		//if target is not up yet, do nothing
		if(state != states.UP)
			return;
		
		//prevents range poppers from dropping the whole popper when shot
		if(hit.collider.gameObject.name == "target_figure_popup_ACR_zakladna")
			return;
		
		//finally drop the target
		if(changesStateOnHit == true)
			DropTarget();
	}
	
	public virtual void PlayHitSound(UnityEngine.AudioClip clip, UnityEngine.Vector3 pos)
	{
		// Volume falls linearly with the distance of pos from the world origin, not from the
		// listener: a point 15 units from the origin plays at 0.5.
		float maxDist = 30f;
		float dist = pos.magnitude;
		
		UnityEngine.GameObject oneShotAudio = new UnityEngine.GameObject("One shot audio");
		// The temporary source sits at the origin and is destroyed once the clip has had time to
		// finish.
		oneShotAudio.transform.position = new UnityEngine.Vector3(0,0,0);
		UnityEngine.AudioSource oneShotSrc = oneShotAudio.AddComponent(typeof(UnityEngine.AudioSource)) as UnityEngine.AudioSource;
		oneShotSrc.clip = clip;
		oneShotSrc.volume = 1 - (dist / maxDist); 
		oneShotSrc.Play();
		UnityEngine.Object.Destroy(oneShotAudio, clip.length);
		
	}
	
	public virtual void DropTarget()
	{
		// Only marks the target FALLING; targetsCurrUp is reduced later by TargetDown.
		state = states.FALLING;
		
		if(animOnStateChange != string.Empty)
			gameObject.animation.Play(animOnStateChange);
	}
	
	public virtual void RaiseTarget()
	{
		// Raising only from DOWN stops a second call from counting the target as up twice.
		if(this.state != states.DOWN)
			return;
		
		switch(scriptGameControls.curLevel)
		{
			case gameLevels.levelRuins:
				// The ruins level moves the target back to its position at startup.
				gameObject.transform.position = myInitPos;
				break;
		}
		
		if(myTerroristPlaneScript != null)
			myTerroristPlaneScript.ToggleObjVisible(true);
		
		// The up count rises here, before the state changes, and TargetDown lowers it again.
		SettingsScript.targetsCurrUp++;
		
		state = states.RAISING;
		
		if (scriptGameControls != null)
			if (scriptGameControls.sndTargetRaise)
				PlayHitSound(scriptGameControls.sndTargetRaise, this.transform.position);
		
		if(animOnStateReturn != string.Empty)
			gameObject.animation.Play(animOnStateReturn);
	}
	
	public virtual System.Collections.IEnumerator TargetRaised()
	{
		int myCrtIdx;
		
		// A new generation, so any TargetDown still waiting will exit when it next checks.
		currCrtIdx ++;
		myCrtIdx = currCrtIdx;
		
		this.state = states.UP;//raised		
		
		// A maximum visible time of 0 leaves the target up until it is hit.
		if(LevelSettings.targetsVisibleTimeMax == 0)
			yield break;
		else if(forcedUpTime != 0)
		{
			// Civilians stay up for 35% of the forced time: 4 s becomes 1.4 s.
			if(myTerroristPlaneScript != null && myTerroristPlaneScript.myType == humanTargetTypes.TYPE_CIVILIAN)
				yield return new UnityEngine.WaitForSeconds(forcedUpTime * 0.35f);
			else
				yield return new UnityEngine.WaitForSeconds(forcedUpTime);
			
			if(myCrtIdx != currCrtIdx)//raised while waiting, break...
				yield break;
		}
		else
		{
			yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(LevelSettings.targetsVisibleTimeMin, LevelSettings.targetsVisibleTimeMax));
		
			if(myCrtIdx != currCrtIdx)//raised while waiting, break...
				yield break;
		}
		
		// If a hit already dropped the target during the wait, it is not dropped a second time.
		if(state != states.UP)
			yield break;

		DropTarget();
	}
	
	public virtual System.Collections.IEnumerator TargetDown()
	{
		bool Targets_Last_Is_Up = true;
		int myCrtIdx;
		
		// Gives the plane a new type and hides it while the target is down.
		if(myTerroristPlaneScript != null)
		{
			//randomize targs here
			myTerroristPlaneScript.SetMyType();
			myTerroristPlaneScript.ToggleObjVisible(false);
		}
		
		currCrtIdx ++;
		myCrtIdx = currCrtIdx;
		
		state = states.DOWN;//dropped
		// Clamped at 0 so a TargetDown without a matching raise can't push the count negative.
		SettingsScript.targetsCurrUp--;
		if(SettingsScript.targetsCurrUp < 0)
			SettingsScript.targetsCurrUp = 0;
		
		if(InitShootEndOnThisDown == true)
		{
			scriptGameControls.ShootingDone();
			
			InitShootEndOnThisDown = false;
		}
		
		//set a random target as active
		if(ControlScript.oneTargActiveOnly == true)
			if(myActiveTargArrIdx == ControlScript.curActiveTargIdx)
				SetActiveTarget();
		
		// Random down time between timeToKeepStateMin and timeToKeepStateMax.
		yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(this.timeToKeepStateMin, this.timeToKeepStateMax));
		
		if(myCrtIdx != currCrtIdx)//targ has been reactivated while waiting
			yield break;
		
		
		//wait until this target is the active one
		if(ControlScript.oneTargActiveOnly == true)
		{
			// Polls every 0.5 s until this target becomes the active one.
			while(true)
			{
				if(myActiveTargArrIdx == ControlScript.curActiveTargIdx)
					break;
				
				yield return new UnityEngine.WaitForSeconds(0.5f);
			}
		}

		//more targets than allowed are up...OR reloading anyway, wait
		while((SettingsScript.targetsCurrUp >= SettingsScript.maxTargetsUpAtOnce && SettingsScript.maxTargetsUpAtOnce > 0) || !ControlScript.readyToShoot || SettingsScript.LastTargetIsUp == Targets_Last_Is_Up)
			yield return new UnityEngine.WaitForSeconds(0.25f);
		
		if(myCrtIdx != currCrtIdx)//targ has been reactivated while waiting
			yield break;
		
		
		//don't re-raise a targ we should keep down
		if(SettingsScript.maxTargetsToShow > 0)
		{
			// Once the show limit is reached, coroutines are stopped and Start runs again. Because
			// myIdx and myActiveTargArrIdx are already set, Start only redoes the drop, hiding and
			// animation steps and does not raise the target.
			if(SettingsScript.targetsShownCount >= SettingsScript.maxTargetsToShow)
			{
				StopAllCoroutines();
				StartCoroutine_Auto(Start());

				yield break;
			}
		}
		
		if(scriptGameControls.showLevelSettings)
		{
			StopAllCoroutines();
			StartCoroutine_Auto(Start());

			yield break;
		}
		
		// Counts this raise toward maxTargetsToShow before the text is refreshed.
		SettingsScript.targetsShownCount++;
		
		//update scoretext so it shows how many targets left to complete our goal		
		scriptGameControls.RefreshTargetsToGoText();
		
		//keep displaying targets now
		if(SettingsScript.maxTargetsToShow > 0)
		{
			if(myTerroristPlaneScript != null)
				SettingsScript.maxTargetsUpAtOnce =  (int)(((float)SettingsScript.targetsShownCount / (float)SettingsScript.maxTargetsToShow) * 3 + 1);
			else
				SettingsScript.maxTargetsUpAtOnce = (int)(((float)SettingsScript.targetsShownCount / (float)SettingsScript.maxTargetsToShow) * 6);
			
			if(SettingsScript.maxTargetsUpAtOnce <= 0)
				SettingsScript.maxTargetsUpAtOnce = 1;//prevents having no targs up
		
		
			// The final target of a non-sandbox run flags LastTargetIsUp, which holds every other
			// TargetDown in the wait loop above.
			if(SettingsScript.targetsShownCount == SettingsScript.maxTargetsToShow && !LevelSettings.isSandbox)
			{
				InitShootEndOnThisDown = true;
				
				SettingsScript.LastTargetIsUp = true;
			}
		}
		
		// The nested run goes as far as its first wait before the RaiseTarget below runs, so it
		// first increments currCrtIdx, sets the state to DOWN and lowers targetsCurrUp.
		if(SettingsScript.LastTargetIsUp == true && !InitShootEndOnThisDown == true)
			StartCoroutine_Auto(TargetDown());

		RaiseTarget();
	}
	
	public virtual void Main()
	{
	}
}
