/*
 * Keeps a shared table of asset file names, mostly prefabs with four materials at the end, and
 * turns a bare asset name into its slot number in that table. Start fills the static array through
 * InitAssetList, and GetAssetIdxForName then scans it. A lookup made before any instance has
 * started finds only nulls and returns -1.
 */
using Boo.Lang;
using System;
using UnityEngine;

[Serializable]
public class AssetLoading : MonoBehaviour
{
	[NonSerialized]
	public static string[] AssetList = new string[150];

	public virtual void Start()
	{
		// Running this on more than one instance rewrites the same slots with the same names, so
		// the table ends up unchanged.
		InitAssetList();
	}

	public virtual void InitAssetList()
	{
		// Slot numbers are the values GetAssetIdxForName returns, so inserting or reordering an
		// entry shifts the index that every later name maps to. Filling starts at 1, which leaves
		// slot 0 unused.
		AssetList[1] = "AK107 Cobra.prefab";
		AssetList[2] = "AK107 GL Cobra.prefab";
		AssetList[3] = "AK107 PSO.prefab";
		AssetList[4] = "AK47S Gold.prefab";
		AssetList[5] = "AK47S.prefab";
		AssetList[6] = "AK74 Cobra.prefab";
		AssetList[7] = "AK74 GL Cobra.prefab";
		AssetList[8] = "AK74 GL.prefab";
		AssetList[9] = "AK74.prefab";
		AssetList[10] = "AKM.prefab";
		AssetList[11] = "AKS74 Cobra.prefab";
		AssetList[12] = "AKS74 Goshawk.prefab";
		AssetList[13] = "AKS74 NSPU.prefab";
		AssetList[14] = "AKS74 PSO.prefab";
		AssetList[15] = "AKS74.prefab";
		AssetList[16] = "AKS74U.prefab";
		AssetList[17] = "AKS74UN Cobra.prefab";
		AssetList[18] = "AKS74UN.prefab";
		AssetList[19] = "Colt1911.prefab";
		AssetList[20] = "FNFAL ANPVS4.prefab";
		AssetList[21] = "FNFAL.prefab";
		AssetList[22] = "G36 Camo.prefab";
		AssetList[23] = "G36.prefab";
		AssetList[24] = "G36C SD Camo.prefab";
		AssetList[25] = "G36C SD Eotech.prefab";
		AssetList[26] = "G36K Camo.prefab";
		AssetList[27] = "G36K.prefab";
		AssetList[28] = "Glock 17.prefab";
		AssetList[29] = "Hunting Rifle CZ 550.prefab";
		AssetList[30] = "KSVK.prefab";
		AssetList[31] = "Lee-Enfield NO4MK1.prefab";
		AssetList[32] = "M1014.prefab";
		AssetList[33] = "M107 TWS.prefab";
		AssetList[34] = "M107.prefab";
		AssetList[35] = "M110 NV.prefab";
		AssetList[36] = "M110 TWS.prefab";
		AssetList[37] = "M14 CCO.prefab";
		AssetList[38] = "M16A2 GL.prefab";
		AssetList[39] = "M16A2.prefab";
		AssetList[40] = "M16A4 ACG GL.prefab";
		AssetList[41] = "M16A4 ACG.prefab";
		AssetList[42] = "M16A4 GL.prefab";
		AssetList[43] = "M16A4.prefab";
		AssetList[44] = "M24 DES.prefab";
		AssetList[45] = "M240 M145.prefab";
		AssetList[46] = "M249 Iron.prefab";
		AssetList[47] = "M249 M145.prefab";
		AssetList[48] = "M249 TWS.prefab";
		AssetList[49] = "M32.prefab";
		AssetList[50] = "M4A1 AIM Camo.prefab";
		AssetList[51] = "M4A1 AIM SD Camo.prefab";
		AssetList[52] = "M4A1 M203 Holo Camo.prefab";
		AssetList[53] = "M4A1 M203 Holo SD Camo.prefab";
		AssetList[54] = "M4A1 M203 Holo.prefab";
		AssetList[55] = "M4A1 M203 RCO.prefab";
		AssetList[56] = "M4A1.prefab";
		AssetList[57] = "M4A3 ACOG.prefab";
		AssetList[58] = "M4A3 CCO.prefab";
		AssetList[59] = "M4A3 RCO GL.prefab";
		AssetList[60] = "M4A3 REF.prefab";
		AssetList[61] = "M4A3.prefab";
		AssetList[62] = "M4A4.prefab";
		AssetList[63] = "M60E4.prefab";
		AssetList[64] = "M79.prefab";
		AssetList[65] = "M9 Berreta SD.prefab";
		AssetList[66] = "M9 Berreta.prefab";
		AssetList[67] = "Makarov Silenced.prefab";
		AssetList[68] = "Makarov.prefab";
		AssetList[69] = "MG36 Camo.prefab";
		AssetList[70] = "MG36.prefab";
		AssetList[71] = "MK13.prefab";
		AssetList[72] = "MK16 Short Aimlaser Supgrip.prefab";
		AssetList[73] = "MK16 Short Holo EGLM Laser MFSUP.prefab";
		AssetList[74] = "MK16 Short Holo Lamp.prefab";
		AssetList[75] = "MK16 Short Ironsight.prefab";
		AssetList[76] = "MK16 Std ACOG EGLM Laser.prefab";
		AssetList[77] = "MK16 Std Holo Laser Grip.prefab";
		AssetList[78] = "MK16 Std MK4CQT Laser Grip.prefab";
		AssetList[79] = "MK16 Std TWS EGLM MFSUP.prefab";
		AssetList[80] = "MK17 Long Leupold Bipod.prefab";
		AssetList[81] = "MK17 Long Zeiss Sup Bipod.prefab";
		AssetList[82] = "MK17 Short Aim Lamp.prefab";
		AssetList[83] = "MK17 Short Spectre EGLM.prefab";
		AssetList[84] = "MK17 Std Aimlaser Supgrip.prefab";
		AssetList[85] = "MK17 Std TWS Supgrip.prefab";
		AssetList[86] = "MK48 Desert.prefab";
		AssetList[87] = "PK MG.prefab";
		AssetList[88] = "PP19 Bizon.prefab";
		AssetList[89] = "Revolver Gold.prefab";
		AssetList[90] = "Revolver.prefab";
		AssetList[91] = "RPK74.prefab";
		AssetList[92] = "SA58 REF.prefab";
		AssetList[93] = "SA58A COG.prefab";
		AssetList[94] = "SA58P.prefab";
		AssetList[95] = "SA58V.prefab";
		AssetList[96] = "SA61.prefab";
		AssetList[97] = "Saiga 12K.prefab";
		AssetList[98] = "SVD Desert.prefab";
		AssetList[99] = "SVD NSPU.prefab";
		AssetList[100] = "SVD PSO.prefab";
		AssetList[101] = "US DMR.prefab";
		AssetList[102] = "UZI Micro SD.prefab";
		AssetList[103] = "UZI Micro.prefab";
		AssetList[104] = "VSS Vintorez PSO.prefab";
		AssetList[105] = "weaponlist.prefab";
		AssetList[106] = "XM8 Carabine GL.prefab";
		AssetList[107] = "XM8 Carabine.prefab";
		AssetList[108] = "XM8 Compact.prefab";
		AssetList[109] = "XM8 Sharpshooter.prefab";
		// These four entries end in ".mat" rather than ".prefab". The lookup accepts either
		// extension, so the same bare-name call finds them.
		AssetList[110] = "Desert95.mat";
		AssetList[111] = "Hangar95.mat";
		AssetList[112] = "Tajikistan95.mat";
		AssetList[113] = "Ruins95.mat";
	}

	/// <summary>
	/// Returns the first slot whose entry equals the given name plus ".prefab" or ".mat", ignoring
	/// case, or -1 when none matches. The name must come without its extension. For example, "akm"
	/// becomes "AKM", and slot 10 holds "AKM.prefab", which uppercases to "AKM.PREFAB", so 10 is
	/// returned. By contrast, "akm.prefab" is compared against "AKM.PREFAB.PREFAB" and gives -1.
	/// </summary>
	public static int GetAssetIdxForName(string assetName)
	{
		// Uppercasing both sides makes the comparison case-insensitive. A null name throws here,
		// before the scan starts.
		assetName = assetName.ToUpper();
		// Starts at 1 to match the filling, which leaves slot 0 empty.
		for (int i = 1; i < AssetList.Length; i++)
		{
			// The null check skips unfilled slots, which is every slot until InitAssetList has
			// run.
			if (AssetList[i] != null && (AssetList[i].ToUpper() == assetName + ".PREFAB" || AssetList[i].ToUpper() == assetName + ".MAT"))
			{
				return i;
			}
		}
		return -1;
	}

	public virtual void Main()
	{
	}
}
