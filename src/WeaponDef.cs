/*
 * Builds one weapon entry for the menu from the scene object found at "Weapons/" plus the given
 * name, copying settings from its WeaponMenuDef component. The constructor first fills safe
 * defaults, so an object without that component still yields an entry whose uniqueName is set and
 * whose other fields stay empty. It then derives display text from the four attachment slots and
 * swaps known attachment descriptions for fixed text. It also looks up a storage index by display
 * name. An entry without a list image is marked incomplete.
 */
using UnityEngine;

[System.Serializable]
public class WeaponDef
{
	
	public WeaponDef( string weapMenuDef )
	{	
		uniqueName = string.Empty;
		name = string.Empty;
		nameBasic = string.Empty;
		shootRangeName = string.Empty;
		desc = string.Empty;
		menuDef = string.Empty;
		// Four attachment slots is the fixed layout every loop here assumes; these defaults are
		// replaced by the component's arrays below.
		attachments = new string[4];
		attachShowNames = new string[4];
		attachDescs = new string[4];
		WeaponDetailDesc = string.Empty;
		attachImages = new Texture2D[4];
		isComplete = true;
		
		// Ten package flags start false; nothing in this constructor sets them.
		AvailableInPackages = new bool[10];
		
		// A family member count of -1 marks that members have not been counted yet.
		familyMembers = -1;
		
		WeaponMenuDef weapDef = GameObject.Find( "Weapons/" + weapMenuDef ).GetComponent( typeof(WeaponMenuDef) ) as WeaponMenuDef;
		uniqueName = weapMenuDef;
		// Missing component: return with the defaults above, keeping only uniqueName.
		if( weapDef == null )
			return;
		
		familyName = weapDef.familyName;
		isFamilyToggler = weapDef.isFamilyToggler;
		weaponType = weapDef.weaponType;
		
		// Shared static tally, so each toggler entry constructed adds one, including repeat
		// constructions for the same weapon.
		if( isFamilyToggler )
			Menu.familyTogglersCount++;
		
		name = weapDef.WeaponName;
		nameBasic = weapDef.WeaponNameBasic;
		// Fallback chain: an empty display name becomes the lookup key, and an empty basic name
		// then copies the resulting display name.
		if( name == string.Empty ) 
			name = weapMenuDef; 
		
		if( nameBasic == string.Empty ) 
			nameBasic = name; 
		
		desc = weapDef.WeaponDesc; 
		
		weaponPreviewYOffset = weapDef.weaponPreviewYOffset;
		
		// The entry assigns the component's arrays instead of keeping the defaults, so both loops
		// below need at least four entries in each of them.
		attachShowNames = weapDef.WeaponAttachmentNames;
		attachments = weapDef.WeaponAttachments;
		attachImages = weapDef.WeaponAttachmentsInfoImg;
		attachDescs = weapDef.WeaponAttachmentsDesc;
		
		// Togglers have no asset of their own and get -1; other entries look up by the display
		// name after fallback, not by uniqueName.
		if( isFamilyToggler )	
			containedInDataStorageIdx = -1;
		else
			containedInDataStorageIdx = AssetLoading.GetAssetIdxForName( name ); 
		
		// Joins non-empty show names and counts them; the text starts null and concatenation
		// treats it as empty. A space is added before every name past slot 0, so slots "PSO-1" and
		// "Silencer" give "PSO-1 Silencer" with attachCount 2.
		for( int i = 0; i < 4; i++ ) 
		{
			if( attachShowNames[i] != string.Empty ) 
			{
				if( i > 0 ) 
					allAttachmentsNamesText += " ";
			
				allAttachmentsNamesText += attachShowNames[i];
				attachCount++;
			}
		}	
		
		// Must run after the attachment arrays are assigned, since it reads and overwrites them.
		ReplaceAttachDescWithGenStrings();
		
		// With a basic name "AK" and the text above, this gives "AK PSO-1 Silencer".
		NameAndAttachmentsText = nameBasic + " " + allAttachmentsNamesText;
		
		shootRangeName = weapDef.shootRangeName;
		model = weapDef.WeaponPreviewModel; 
		outlineImage = weapDef.WeaponListImage; 
		previewImage = weapDef.WeaponInfoImage;
		
		useAlterFont = weapDef.useAlterFont;
		smallDescFnt = weapDef.smallDescFnt;
		smallAttachFnt = weapDef.smallAttachFnt;
		
		WeaponDetailDesc = weapDef.WeaponDetailDesc;
		
		SortIdx = weapDef.SortIdx;
		
		pack = weapDef.isInPackage;
		
		// The list image decides completeness; the other images are not checked.
		if( outlineImage == null )
			isComplete = false;
	}
	

	/// <summary>
	/// For each slot whose attachment id is non-empty, compares the show name against a fixed set
	/// and overwrites that slot's description on a match. Unmatched names keep the description from
	/// the component, and an empty id skips the slot even if it has a show name.
	/// </summary>
	public virtual void ReplaceAttachDescWithGenStrings(  ) 
	{
		for( int i = 0; i < 4; i++ ) 
		{
			if( attachments[i] != string.Empty ) 
			{	
				if( attachShowNames[i] == "Kobra" )
				{
					attachDescs[i] = "The Kobra Sight is an open collimator " + 
						"'red dot' combat optic using laser-generated 'heads-up display' (HUD) " +
						"technology to superimpose a reticle pattern onto a filtered lens which acts " +
						"as an aiming device for the shooter.";
				}
				
				if( attachShowNames[i] == "GP-25" )
				{
					attachDescs[i] = "The GP-25 (Granatomyot Podstvolnyj)  is an underbarrel grenade launcher " +
						"that can shoot VOG-25 40mm fragmentation grenade as well as  Gvozd (Nail) tear gas cannister.";
				}
				
				if( attachShowNames[i] == "PSO-1" )
				{
					attachDescs[i] = "The Soviet PSO-1 (Pritsel Snaipersky Optichesky - 'Optical Sniper Sight') is an telescopic sight that features a battery powered red illuminated reticle with light provided by a simple diode bulb. The scope body is sealed and filled with nitrogen, which prevents fogging of optics.";
				}			
				
				if( attachShowNames[i] == "Silencer" )
				{
					attachDescs[i] = "This weapon is equipped with a silencer - a metal cylinder with internal " +
					"mechanisms that reduce the sound of firing by slowing the escaping propellant gas. It also " +
					"reduces the amount of flash generated by firing the weapon.";
				}	
				
				if( attachShowNames[i] == "Holosight" )
				{
					attachDescs[i] = "This weapon is equipped with non-magnifying holographic weapons sights. " +
					"It reflects a reticle image onto a lens which acts " +
					"as an aiming device for the shooter.";
				}	
				
				if( attachShowNames[i] == "M203" )
				{
					attachDescs[i] = "M203 is a single shot 40 mm grenade launcher designed to attach to a rifle. It is able to fire " + 
					"a variety of different rounds for many purposes.";
				}	
							
				if( attachShowNames[i] == "M203" )
				{
					attachDescs[i] = "M203 is a single shot 40 mm grenade launcher designed to attach to a rifle. It is able to fire " + 
					"a variety of different rounds for many purposes.";
				}	
				
				if( attachShowNames[i] == "RCO" )
				{
					attachDescs[i] = "This weapon is equipped with rifle combat optics (RCO). It exists in " + 
					"several models that provide fixed power magnification levels from 1.5x to 6x.";
				}	
				
				if( attachShowNames[i] == "CCO" )
				{
					attachDescs[i] = "This weapon is equipped with red dot reflex sight (CCO - Close Combat Optics). "+
					"The aiming dot is visible even through night vision scopes and goggles.";
				}	
				
				if( attachShowNames[i] == "EGLM" )
				{
					attachDescs[i] = "EGLM stands for Mk 13 Enhanced Grenade Launcher Module, which was designed to "+
					"replace the variants of the M203 grenade launcher. It features a double action trigger and a swing out chamber.";
				}
				
				if( attachShowNames[i] == "XM320" )
				{
					attachDescs[i] = "M320 is a new single-shot Grenade Launcher Module (GLM) meant to replace M230. It fires all types od NATO 40 mm grenades.";
				}	
				
				if( attachShowNames[i] == "Spectre" )
				{
					attachDescs[i] = "This weapon is equipped with a non-magnifying optical red dot sight.";
				}					
			}			
		}
	}	
	
	public string uniqueName;
	public string name;       
	public string nameBasic;       
	public string shootRangeName;
	public string desc;       
	public string menuDef;       
	public string[] attachments;  
	public string[] attachShowNames;
	public string[] attachDescs;
	public string WeaponDetailDesc;
	public Texture2D[] attachImages;	
	public GameObject model;
	public Texture2D outlineImage;
	public Texture2D previewImage;    
	public bool useAlterFont;
	public bool smallDescFnt;
	public bool smallAttachFnt; 
	public bool isBought; 
	public bool isComplete; 
	public int SortIdx; 
	public bool[] AvailableInPackages; 
	public packages pack; 
	public string familyName;
	public bool isFamilyToggler;
	public bool containsWeapToBuy;
	public int familyMembers;
	public bool isFamilyHidden;
	public int visListNum;
	public weaponTypes weaponType;
	
	public float weaponPreviewYOffset;
	public string togglerOpenText;
	public string togglerClosedText;
	public string allAttachmentsNamesText;
	public string NameAndAttachmentsText;
	public bool weaponListTextureLoaded;
	public string weaponListTextureName;
	public Texture2D weaponListRenderTexture;
	public int attachCount;
	
	/// <summary>
	/// Index from AssetLoading for non-toggler entries, -1 for togglers.
	/// </summary>
	public int containedInDataStorageIdx;
	
	public bool FamilyHasBoughtItemFlag;
}
