/*
 * Drives a soldier character's animations and voice reactions to shot results. ChangeState maps
 * each state to a named animation, played instantly or crossfaded over interpDuration. TalkCheck
 * is a coroutine that, after passing mesh, sound-setting and timing checks, rolls random numbers
 * to decide whether to speak and which of two clips to play. It sets lastTimePlayed to -1 while
 * speaking; Update replaces that with the real time once the clip ends, and the 0.5 s gap check
 * then reads it.
 */
using UnityEngine;
using System.Collections;

public class SoldierScript : MonoBehaviour 	
{
	public AudioClip		clipGoodShot1     ;
	public AudioClip		clipGoodShot2     ;
	public AudioClip		clipBullsEye1     ;
	public AudioClip		clipBullsEye2     ;
	public AudioClip		clipMissed1       ;
	public AudioClip		clipMissed2       ;
	public AudioClip		clipCrazy1        ;
	public AudioClip		clipGoodScore     ;
	
    [HideInInspector]
	public PersDataHolder	persDataHolderScript;
	
	float minTimetoSpeakAgain = 0.5f;
	eSoldierState	soldierState = eSoldierState.BinocDown;
	
	eTalkHitType lastSaidType = eTalkHitType.None;
	
	/// <summary>
	/// Chance of speaking for each hit type; a roll below the value speaks, so 1.0 speaks on any
	/// roll under 1.
	/// </summary>
	float talkProb_GoodHit = 0.35f;
	float talkProb_DoubleHit = 1.0f;
	float talkProb_MissHit = 0.45f;
	float talkProb_CrazyHit = 1.0f;

	float lastTimePlayed = 0.0f;
	AudioSource soldierTalkAS;
	float interpDuration		= 0.5f;
	SkinnedMeshRenderer	mesh;
	public GameObject	soldierModel;

	
	public virtual	void	ToggleSoldier( bool isActive )
	{
		if( soldierModel == null )
			return;
		
		mesh.enabled = isActive;
	}
	
	
	/// <summary>
	/// Requires soldierModel to carry a SkinnedMeshRenderer and this object to have an Animation
	/// and an AudioSource; every animation state then plays at quarter speed.
	/// </summary>
	public	virtual	void	Start()
	{
		mesh = soldierModel.GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		
		gameObject.animation.Play ("idleDown");
		soldierTalkAS = GetComponent(typeof(AudioSource)) as AudioSource;
		soldierTalkAS.volume = 0.9f;		
		 
		GameObject persDataHolderObj = GameObject.Find("Pers Data Holder");
		if( persDataHolderObj != null )
			persDataHolderScript = persDataHolderObj.GetComponent(typeof(PersDataHolder)) as PersDataHolder;
		
        foreach( AnimationState state in gameObject.animation)
        {
			state.speed = 0.25f;
		}
	}
	
	public	virtual		void	Update()
	{
		// -1 marks a clip still playing; the finish time is stored only after it stops.
		if( lastTimePlayed == -1 )
			if( soldierTalkAS != null && soldierTalkAS.isPlaying == false )
			lastTimePlayed = Time.realtimeSinceStartup;
	}
	
	public	virtual		void	ChangeState(eSoldierState newState, bool inst)
	{
		string anim = null;
		
		if( soldierState == newState ) // if no change - go back
			return;
			
		soldierState = newState;
		
		switch (newState) 
		{
			case eSoldierState.BinocDown:
				anim = "idleDown";
				break;
			case eSoldierState.BinocUp:
				anim = "idleUp";
				break;
			case eSoldierState.SayingYes:
				anim = "Yes";
				break;
			case eSoldierState.SayingNo:
				anim = "No";
				break;
			case eSoldierState.SayingSomething:
				anim = "Something";
				break;
		}
		
		if( inst )
			gameObject.animation.Play(anim);
		else
			gameObject.animation.CrossFade(anim, interpDuration);
	}
	
	
	public	virtual	IEnumerator		TalkCheck( eTalkHitType typ )
	{
		float talkRoll = Random.value;
		float clipRoll = Random.value;
		AudioClip clipToPlay = null;
		
		if( mesh.enabled == false )
			yield break;
		
		if( !PersDataHolder.SFXEnabled )
			yield break;
			
		// A GoodScore line waits, checking once a second, for the current clip to end; any other
		// type gives up if a clip is playing or the last one ended under 0.5 s ago.
		if( typ != eTalkHitType.GoodScore )
		{
			if( soldierTalkAS.isPlaying )
				yield break;
			
			if( Time.realtimeSinceStartup - lastTimePlayed < minTimetoSpeakAgain )
				yield break;
		}
		else
		{
			if( soldierTalkAS.isPlaying )
				while( true )
			{
				if( !soldierTalkAS.isPlaying)
					break;
				
				yield return new WaitForSeconds(1);
			}
		}
		
		// A type change lowers the roll, making speech likelier: MissHit with roll 0.6 becomes
		// 0.3, which is under 0.45, so the soldier speaks.
		if( typ != lastSaidType )
			talkRoll -= 0.3f;
		
		lastSaidType = typ;
		
		if( typ == eTalkHitType.GoodHit && talkRoll < talkProb_GoodHit )
		{
			if( clipRoll <= 0.5f )
				clipToPlay = clipGoodShot1;
			else
				clipToPlay = clipGoodShot2;
		}
		else if( typ == eTalkHitType.DoubleHit && talkRoll < talkProb_DoubleHit )
		{
			if( clipRoll <= 0.5f )
				clipToPlay = clipBullsEye1;
			else
				clipToPlay = clipBullsEye2;
		}
		else if( typ == eTalkHitType.MissHit && talkRoll < talkProb_MissHit )
		{
			if( clipRoll <= 0.5f )
				clipToPlay = clipMissed1;
			else
				clipToPlay = clipMissed2;
		}
		else if( typ == eTalkHitType.CrazyHit && talkRoll < talkProb_CrazyHit )
		{
			clipToPlay = clipCrazy1;
		}
		else if( typ == eTalkHitType.GoodScore )
		{
			clipToPlay = clipGoodScore;
		}
		else
		{
			yield break;
		}
		
		soldierTalkAS.clip = clipToPlay;
		soldierTalkAS.Play(); 
		
		lastTimePlayed = -1;
		
		yield break;
	
	}
}
