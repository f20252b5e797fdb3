/*
 * Holds eleven achievements and moves each one from progress to done to submitted.
 * RefreshAchievement adds plain counts. RefreshAchievementSpec handles three achievements that
 * track a set of ranges, a set of weapons or a career flag. Both paths end in AchievementDone,
 * which marks, stores and announces the unlock. Only RefreshAchievement submits at once; unlocks
 * from RefreshAchievementSpec, or ones made offline, wait for CheckForUnSubmitted at start-up.
 * State is kept in PlayerPrefs under "Achievement_<id>_..." keys and in two digit strings.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public partial class Achievements : MonoBehaviour
{
	/// <summary>
	/// One slot per range for Acquainted, set to 1 once a non-sandbox round has started there; the
	/// slot index is the range value passed in, minus one.
	/// </summary>
	public int[] FRdone;

	/// <summary>
	/// Weapon Expert flags by weapon index, 1 once that weapon is checked; StoreWeaponCheckedArr
	/// writes all of them as one digit string.
	/// </summary>
	public int[] WeaponsChecked;

	public Achievement ACH_ACQUAINTED;

	public Achievement ACH_WEAPON_EXPERT;

	public Achievement ACH_BULLET_STORM;

	public Achievement ACH_VETERAN;

	public Achievement ACH_BULLS_EYE;

	public Achievement ACH_BULLS_EYE_MASTERY;

	public Achievement ACH_FR_DESERT_MASTERY;

	public Achievement ACH_FR_PLAINS_MASTERY;

	public Achievement ACH_FR_HANGAR_MASTERY;

	public Achievement ACH_QUICK_REFLEXES;

	public Achievement ACH_ENEMY;

	private Menu WeaponListScript;

	public AudioClip sndFanfare;

	[HideInInspector]
	public PersDataHolder persDataHolderScript;

	public Achievements()
	{
		// Sized here so Awake can fill it from the stored digits before any refresh writes to it.
		FRdone = new int[3];
	}

	/// <summary>
	/// Resends each unlock that is done but not yet sent. SubmitAchUnlocked does nothing offline,
	/// so the flags stay unset and the next call tries again.
	/// </summary>
	public virtual void CheckForUnSubmitted()
	{
		if (ACH_ACQUAINTED.isDone && !ACH_ACQUAINTED.submited)
		{
			SubmitAchUnlocked(ACH_ACQUAINTED);
		}
		if (ACH_WEAPON_EXPERT.isDone && !ACH_WEAPON_EXPERT.submited)
		{
			SubmitAchUnlocked(ACH_WEAPON_EXPERT);
		}
		if (ACH_BULLET_STORM.isDone && !ACH_BULLET_STORM.submited)
		{
			SubmitAchUnlocked(ACH_BULLET_STORM);
		}
		if (ACH_VETERAN.isDone && !ACH_VETERAN.submited)
		{
			SubmitAchUnlocked(ACH_VETERAN);
		}
		if (ACH_BULLS_EYE.isDone && !ACH_BULLS_EYE.submited)
		{
			SubmitAchUnlocked(ACH_BULLS_EYE);
		}
		if (ACH_BULLS_EYE_MASTERY.isDone && !ACH_BULLS_EYE_MASTERY.submited)
		{
			SubmitAchUnlocked(ACH_BULLS_EYE_MASTERY);
		}
		if (ACH_FR_DESERT_MASTERY.isDone && !ACH_FR_DESERT_MASTERY.submited)
		{
			SubmitAchUnlocked(ACH_FR_DESERT_MASTERY);
		}
		if (ACH_FR_PLAINS_MASTERY.isDone && !ACH_FR_PLAINS_MASTERY.submited)
		{
			SubmitAchUnlocked(ACH_FR_PLAINS_MASTERY);
		}
		if (ACH_FR_HANGAR_MASTERY.isDone && !ACH_FR_HANGAR_MASTERY.submited)
		{
			SubmitAchUnlocked(ACH_FR_HANGAR_MASTERY);
		}
		if (ACH_QUICK_REFLEXES.isDone && !ACH_QUICK_REFLEXES.submited)
		{
			SubmitAchUnlocked(ACH_QUICK_REFLEXES);
		}
		if (ACH_ENEMY.isDone && !ACH_ENEMY.submited)
		{
			SubmitAchUnlocked(ACH_ENEMY);
		}
	}

	public virtual void StoreWeaponCheckedArr()
	{
		string checkedDigits = string.Empty;
		// One character per entry, so any flag other than 0 or 1 would shift the string; Awake
		// reads it back by position and takes anything but '1' as 0.
		for (int i = 0; i < 66; i++)
		{
			checkedDigits = checkedDigits + WeaponsChecked[i].ToString();
		}
		PlayerPrefs.SetString("Achievement_weapChecked", checkedDigits);
	}

	/// <summary>
	/// Handles the achievements whose progress is not a running sum and returns once done. Unlike
	/// RefreshAchievement it never submits, so CheckForUnSubmitted sends these unlocks at the next
	/// start.
	/// </summary>
	public virtual void RefreshAchievementSpec(Achievement ac, int val)
	{
		int checkedCount = 0;
		if (ac.isDone)
		{
			return;
		}
		if (RuntimeServices.EqualityOperator(ac, ACH_ACQUAINTED))
		{
			// val is the range number 1 to 3, so the slot is val - 1; Hangar passes 3 and sets
			// FRdone[2]. Any other val throws.
			FRdone[checked(val - 1)] = 1;
			// Stored as three digits, such as "101", after every call, so ranges played in earlier
			// sessions still count.
			PlayerPrefs.SetString("Achievement_part_FRdone", string.Empty + FRdone[0] + FRdone[1] + FRdone[2]);
			if (FRdone[0] == 1 && FRdone[1] == 1 && FRdone[2] == 1)
			{
				AchievementDone(ac);
			}
		}
		else if (RuntimeServices.EqualityOperator(ac, ACH_WEAPON_EXPERT))
		{
			WeaponsChecked[val] = 1;
			// Counts only the first totalToDone entries, which is 20; with indices 5 and 12
			// checked, progress is 2.
			for (int i = 0; i < ACH_WEAPON_EXPERT.totalToDone; i++)
			{
				if (WeaponsChecked[i] == 1)
				{
					checkedCount++;
				}
			}
			ac.progress = checkedCount;
			StoreWeaponCheckedArr();
			if (ac.progress >= ac.totalToDone)
			{
				AchievementDone(ac);
			}
		}
		else if (RuntimeServices.EqualityOperator(ac, ACH_ENEMY) && PlayerPrefs.GetInt("CareerFactoryUnlocked", 0) == 1)
		{
			// Enemy unlocks only when the career flag is already stored; AdvanceCareer writes that
			// flag before it calls here.
			AchievementDone(ac);
		}
	}

	public virtual void RefreshAchievement(Achievement ac, int val)
	{
		RefreshAchievement(ac, val, false);
	}

	/// <summary>
	/// Adds val to a counting achievement; a totalToDone of -1 marks the achievements left to
	/// RefreshAchievementSpec.
	/// </summary>
	public virtual void RefreshAchievement(Achievement ac, int val, bool resetIfNotDone)
	{
		if (ac.isDone)
		{
			return;
		}
		if (ac.totalToDone == -1)
		{
			return;
		}
		ac.progress = checked(ac.progress + val);
		if (ac.isPersistData)
		{
			// The sum is stored before any reset below.
			PlayerPrefs.SetInt("Achievement_" + ac.id + "_pr", ac.progress);
		}
		if (ac.progress >= ac.totalToDone)
		{
			AchievementDone(ac);
			SubmitAchUnlocked(ac);
		}
		else if (resetIfNotDone)
		{
			// The count restarts after each call that falls short, so the goal must be met in one
			// call. Bull's Eye Mastery needs 5, so a call with 3 leaves progress at 0.
			ac.progress = 0;
		}
	}

	public virtual void SubmitAchUnlocked(Achievement ac)
	{
		// When offline, nothing is sent or marked, which leaves the unlock for
		// CheckForUnSubmitted.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			gameObject.BroadcastMessage("OF_UnlockAchievement", ac.OFId);
			// Marked as sent once broadcast, whether or not any receiver handled it.
			ac.submited = true;
			PlayerPrefs.SetInt("Achievement_" + ac.id + "_submited", 1);
			if (PersDataHolder.FBenabled)
			{
				gameObject.BroadcastMessage("FBPostMessage", "I've just unlocked '" + ac.name + "' achievement at Arma 2: Firing Range");
			}
		}
	}

	public virtual void AchievementReset(Achievement ac)
	{
		// Persisted progress survives, and done achievements keep their count.
		if (!ac.isDone && !ac.isPersistData)
		{
			ac.progress = 0;
		}
	}

	public virtual void AchievementResetAll()
	{
		AchievementReset(ACH_ACQUAINTED);
		AchievementReset(ACH_WEAPON_EXPERT);
		AchievementReset(ACH_BULLET_STORM);
		AchievementReset(ACH_VETERAN);
		AchievementReset(ACH_BULLS_EYE);
		AchievementReset(ACH_BULLS_EYE_MASTERY);
		AchievementReset(ACH_FR_DESERT_MASTERY);
		AchievementReset(ACH_FR_PLAINS_MASTERY);
		AchievementReset(ACH_FR_HANGAR_MASTERY);
		AchievementReset(ACH_QUICK_REFLEXES);
	}

	/// <summary>
	/// A second call returns early, so the fanfare and the message appear only once.
	/// </summary>
	public virtual void AchievementDone(Achievement ac)
	{
		if (ac.isDone)
		{
			return;
		}
		ac.isDone = true;
		PlayerPrefs.SetInt("Achievement_" + ac.id + "_done", 1);
		// The holder is looked up until found and then cached; without it no fanfare plays.
		if (persDataHolderScript == null)
		{
			GameObject persDataHolder = GameObject.Find("Pers Data Holder");
			if (persDataHolder != null)
			{
				persDataHolderScript = (persDataHolder.GetComponent(typeof(PersDataHolder)) as PersDataHolder);
			}
		}
		if (persDataHolderScript != null && sndFanfare != null && PersDataHolder.SFXEnabled)
		{
			audio.PlayOneShot(sndFanfare);
		}
		MessageSystem.ShowMessage("Achievement " + ac.name + " UNLOCKED!", 4f);
	}

	/// <summary>
	/// Unlike AchievementReset, this zeroes progress whatever the done and persist flags are.
	/// </summary>
	public virtual void ResetAchievement(Achievement ac)
	{
		ac.progress = 0;
	}

	public virtual void testX()
	{
	}

	public virtual void Main()
	{
	}
}
