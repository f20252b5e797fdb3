using UnityEngine;
using System.Collections;

[System.Serializable]
public class WeaponMenuDef : MonoBehaviour {
	// INSPECTOR
	public packages isInPackage = packages.Package1;
	public int SortIdx;
	
	public weaponTypes weaponType = weaponTypes.WEAP_TYPE_ASSAULT_RIFLES;
	
	public string WeaponName; // used for display, tooltips, 3D-viewer
	public string WeaponNameBasic; // "CTMP", referenced via code
	public string shootRangeName; // must be referred to class LevelInits in INIT-SCENE
	
	public string[] WeaponAttachments = new string[4];
	public string[] WeaponAttachmentNames = new string[4];
	public string[] WeaponAttachmentsDesc = new string[4];
	public Texture2D[] WeaponAttachmentsInfoImg = new Texture2D[4];
	// !!: WeaponAttachmentsInfoImg: icon image for attachment in list like in SCAR and CTMP
	public string WeaponDesc; // displayed in weapons list
	public string WeaponDetailDesc; // displayed when weapon is selected
	
	public bool useAlterFont; // use this for hebrean description text
	public bool smallDescFnt; // use for long descriptions (hebrean)
	public bool smallAttachFnt; // use for long long hebrean attachment text
	public string familyName; // eg. CTR,CTM,CTMP,BXP - used for weapons family list
	public bool isFamilyToggler;
	
	public float weaponPreviewYOffset;
	
	public Texture2D WeaponListImage;  // displayed in weapons list
	public Texture2D WeaponInfoImage; // displayed when weapon is selected - currently not used
	
	public GameObject WeaponPreviewModel;
	public int containedInDataStorageIdx = 1;
	
	
	
	/// <summary>
	/// Registers this weapon in Menu's static list. The wait lets localized names load first.
	/// </summary>
	public IEnumerator Start () {
		bool turnOn = true;
		WeaponPreviewModel = gameObject;
				
		WeaponDef wd = new WeaponDef(gameObject.name);
		
		yield return new WaitForSeconds(0.1f); // needed at least for first frame to catch localized weapon names
		
		wd.isBought = isBought ();
		
		wd.weaponListTextureName = gameObject.name;
		
		// Adds the weapon when all weapons are shown, or when it is complete and only complete
		// weapons are shown. Menu.mainWeaponList must have room for it.
		if(!ControlScript.showCompleteWeaponsOnly // check for show all weapons
			|| (ControlScript.showCompleteWeaponsOnly == turnOn && wd.isComplete == turnOn) ) { // or only complete weapons
			
			Menu.mainWeaponList[Menu.weaponsInListCount] = wd;
			Menu.weaponsInListCount++;
			
			// Family togglers count toward the full list but not toward the no-toggle and Package1
			// counts.
			if(!isFamilyToggler) {
				Menu.weaponsNoToggleInListCount++;
				
				if(isInPackage == packages.Package1) { // from storage file
					Menu.weaponsListCountPack1++;
				}
			}
		}
	}
	
	/// <summary>
	/// PackageDefault never counts as bought. Package1 to Package9 map to BoughtPackages indices 1
	/// to 9, so that array needs at least 10 entries.
	/// </summary>
	public bool isBought() {
		return isInPackage != packages.PackageDefault
			&& ( (Menu.BoughtPackages[1] && isInPackage == packages.Package1)
			|| (Menu.BoughtPackages[2] && isInPackage == packages.Package2)
			|| (Menu.BoughtPackages[3] && isInPackage == packages.Package3)
			|| (Menu.BoughtPackages[4] && isInPackage == packages.Package4)
			|| (Menu.BoughtPackages[5] && isInPackage == packages.Package5)
			|| (Menu.BoughtPackages[6] && isInPackage == packages.Package6)
			|| (Menu.BoughtPackages[7] && isInPackage == packages.Package7)
			|| (Menu.BoughtPackages[8] && isInPackage == packages.Package8)
			|| (Menu.BoughtPackages[9] && isInPackage == packages.Package9)
			);
	}
}
