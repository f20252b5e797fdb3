using System;
using UnityEngine;

/// <summary>
/// The initialiser of the achievements: builds the eleven of them (state read back by the
/// Achievement constructor), restores the per-range and per-weapon progress stored as digit
/// strings, and retries the unlocks that could not be submitted.
/// </summary>
public partial class Achievements
{
	public virtual void Awake()
	{
		// Ids are the order of the fields; -1 marks the two that RefreshAchievementSpec completes.
		ACH_ACQUAINTED = new Achievement("Acquainted", 1, -1, false, 1001, "acquainted");
		ACH_WEAPON_EXPERT = new Achievement("Weapon Expert", 2, 20, false, 1002, "weapon_expert");
		ACH_BULLET_STORM = new Achievement("Bullet Storm", 3, 1000, true, 1003, "bullet_storm");
		ACH_VETERAN = new Achievement("Veteran", 4, 100, true, 1004, "veteran");
		ACH_BULLS_EYE = new Achievement("Bull's Eye", 5, 100, true, 1005, "bulls_eye");
		ACH_BULLS_EYE_MASTERY = new Achievement("Bull's Eye Mastery", 6, 5, false, 1006, "bulls_eye_mastery");
		ACH_FR_DESERT_MASTERY = new Achievement("Desert Mastery", 7, 10, true, 1007, "desert_mastery");
		ACH_FR_PLAINS_MASTERY = new Achievement("Plains Mastery", 8, 10, true, 1008, "plains_mastery");
		ACH_FR_HANGAR_MASTERY = new Achievement("Hangar Mastery", 9, 10, true, 1009, "hangar_mastery");
		ACH_QUICK_REFLEXES = new Achievement("Quick Reflexes", 10, 10, false, 1010, "quick_reflexes");
		ACH_ENEMY = new Achievement("Enemy", 11, -1, false, 1011, "enemy");

		// StoreWeaponCheckedArr writes 66 digits, RefreshAchievementSpec writes "Achievement_part_FRdone" as 3.
		WeaponsChecked = new int[66];
		string frDone = PlayerPrefs.GetString("Achievement_part_FRdone", string.Empty);
		for (int i = 0; i < frDone.Length && i < FRdone.Length; i++)
		{
			FRdone[i] = frDone[i] == '1' ? 1 : 0;
		}
		string weapChecked = PlayerPrefs.GetString("Achievement_weapChecked", string.Empty);
		for (int i = 0; i < weapChecked.Length && i < WeaponsChecked.Length; i++)
		{
			WeaponsChecked[i] = weapChecked[i] == '1' ? 1 : 0;
		}
	}

	public virtual void Start()
	{
		// In Start, so the plugin receivers added after this component get the broadcast.
		CheckForUnSubmitted();
	}
}
