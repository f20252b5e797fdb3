/*
 * Sets up a level's skybox material and publishes the bullet-simulation range. Awake stores the
 * range in a static field and, outside the Windows editor, assigns the material early. Start
 * registers with the ControlScript on "Game Controls" and fills the material's five faces from an
 * asset bundle (web-bundle mode on any level but the desert) or else from Resources. Both paths
 * end by cropping the faces, assigning the material after short waits, setting
 * controlScript.skyboxesLoaded and hiding LoadingImage. UnloadSkyboxAsset frees the bundle later,
 * if one was kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class FRLevel : MonoBehaviour
{
	public Material skyboxMaterial;
	public float maxDistToSimulateBullets = 200f;
	
	[System.NonSerialized]
	public static object sMaxDistToSimulateBullets;
	
	public string realSkyboxObjectName;
	
	public string skyboxFrontImgName;
	public string skyboxTopImgName;
	public string skyboxLeftImgName;
	public string skyboxRightImgName;
	public string skyboxBottomImgName;
	public ControlScript controlScript;
	public ResourceManager resourcesScript;
	public Texture2D texSBTop;
	public Texture2D texSBLeft;
	public Texture2D texSBRight;
	public Texture2D texSBBottom;
	public Texture2D texSBFront;
	private object bundleInstance;
	private Material bundleInstanceMat;
	/// <summary>
	/// Kept after a successful download so UnloadSkyboxAsset can unload it; it stays null on the
	/// Resources path or when the bundle failed to load.
	/// </summary>
	private AssetBundle assetBundle;
	
	public virtual void Update() {}
	
	public virtual void Awake()
	{
		FRLevel.sMaxDistToSimulateBullets = maxDistToSimulateBullets;
		if (Application.platform != RuntimePlatform.WindowsEditor)
		{
			RenderSettings.skybox = skyboxMaterial;
		}
	}
	
	public virtual IEnumerator Start()
	{
		// Start needs a "Game Controls" object that carries both components; without it these
		// lookups throw before any skybox is loaded.
		GameObject gameControls = GameObject.Find("Game Controls");
		controlScript = gameControls.GetComponent(typeof(ControlScript)) as ControlScript;
		resourcesScript = gameControls.GetComponent(typeof(ResourceManager)) as ResourceManager;
		controlScript.FRLevelScript = this;
		if (ResourceManager.resourceGetMode == resourceLoadingMode.RESMODE_GET_FROM_WEB_BUNDLES && controlScript.curLevel != gameLevels.levelDesert)
		{
			// Waits for the bundle, so the skybox plane below gets the bundle's front texture and
			// the loading image stays until the faces are set (or the load has failed).
			yield return StartCoroutine(LoadSkyboxBundle());
		}
		else
		{
			LoadSkyboxResource();
		}
		// Runs after either loader, also when the bundle coroutine stopped early on an error, so
		// the flag is set and the loading image hidden whichever way the faces were filled.
		SetSkyboxMatOffsets();
		yield return new WaitForSeconds(0.1f);
		RenderSettings.skybox = skyboxMaterial;
		yield return new WaitForSeconds(0.1f);
		// The skybox plane gets whatever _FrontTex holds at this point, so it matches the face
		// that the chosen loader set.
		controlScript.SkyboxPlaneMat.SetTexture("_MainTex", RenderSettings.skybox.GetTexture("_FrontTex"));
		controlScript.skyboxesLoaded = true;
		GameObject loadingImage = GameObject.Find("LoadingImage");
		if (loadingImage != null)
		{
			loadingImage.active = false;
		}
	}
	
	public virtual void UnloadSkyboxAsset()
	{
		ReleaseSkyboxTextures();
		if (assetBundle != null)
		{
			// Unload(true) also destroys the textures taken from the bundle, which the skybox
			// material still references; on the Resources path assetBundle is null and only the
			// release call runs.
			assetBundle.Unload(true);
		}
	}
	
	public virtual void LoadSkyboxResource()
	{
		string path = null;
		// Any level other than desert, Tajikistan or hangar falls back to Ruins95; for example
		// levelDesert loads each face from Skyboxes/Desert95/ followed by that face's name.
		if (controlScript.curLevel == gameLevels.levelDesert)
		{
			path = "Desert95";
		}
		else if (controlScript.curLevel == gameLevels.levelTajikistan)
		{
			path = "Tajikistan95";
		}
		else if (controlScript.curLevel == gameLevels.levelHangar)
		{
			path = "Hangar95";
		}
		else
		{
			path = "Ruins95";
		}
		texSBTop = new Texture2D(1024, 1024, TextureFormat.PVRTC_RGB4, false);
		texSBLeft = new Texture2D(1024, 1024, TextureFormat.PVRTC_RGB4, false);
		texSBRight = new Texture2D(1024, 1024, TextureFormat.PVRTC_RGB4, false);
		texSBBottom = new Texture2D(1024, 1024, TextureFormat.PVRTC_RGB4, false);
		texSBFront = new Texture2D(1024, 1024, TextureFormat.PVRTC_RGB4, false);
		print(" SKYBOX " + "Skyboxes/" + path + "/" + skyboxFrontImgName);
		// The fields hold crossed faces: texSBTop keeps the front image and texSBFront the top
		// one. A name missing from Resources loads as null, leaving that face unset.
		texSBTop = Resources.Load(("Skyboxes/" + path + "/") + skyboxFrontImgName, typeof(Texture2D)) as Texture2D;
		skyboxMaterial.SetTexture("_FrontTex", texSBTop);
		print(" SKYBOX texSBTop" + texSBTop);
		texSBFront = Resources.Load(("Skyboxes/" + path + "/") + skyboxTopImgName, typeof(Texture2D)) as Texture2D;
		skyboxMaterial.SetTexture("_UpTex", texSBFront);
		// The right image goes to _LeftTex and the left image to _RightTex; LoadSkyboxBundle binds
		// them the same way.
		texSBLeft = Resources.Load(("Skyboxes/" + path + "/") + skyboxRightImgName, typeof(Texture2D)) as Texture2D;
		skyboxMaterial.SetTexture("_LeftTex", texSBLeft);
		texSBRight = Resources.Load(("Skyboxes/" + path + "/") + skyboxLeftImgName, typeof(Texture2D)) as Texture2D;
		skyboxMaterial.SetTexture("_RightTex", texSBRight);
		texSBBottom = Resources.Load(("Skyboxes/" + path + "/") + skyboxBottomImgName, typeof(Texture2D)) as Texture2D;
		skyboxMaterial.SetTexture("_DownTex", texSBBottom);
	}
	
	public virtual void ReleaseSkyboxTextures() {}
	
	public virtual IEnumerator LoadSkyboxBundle()
	{
		string localPath = null;
		float startTime = 0;
		float downloadTime = 0;
		int tryingLocalCount = 0;
		print("[RESOURCE MANAGER] Getting skybox from bundle");
		if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			// -1 means no storage has been chosen yet; waiting on the ResourceManager coroutine
			// fills bestDataStorageIdx before it is used as an index below.
			if (ResourceManager.bestDataStorageIdx == -1)
			{
				yield return resourcesScript.StartCoroutine(resourcesScript.ResManagerGetBestStorageIdx());
			}
			localPath = resourcesScript.dataStorages[ResourceManager.bestDataStorageIdx] + "/bundles/ver" + ResourceManager.currentResourceVer + "/A2FR_Resource_" + AssetLoading.GetAssetIdxForName(realSkyboxObjectName) + ".unity3d";
		}
		else
		{
			localPath = "file:///" + Application.persistentDataPath + "/A2FR_Resource_" + AssetLoading.GetAssetIdxForName(realSkyboxObjectName) + ".unity3d";
			tryingLocalCount = 1;
		}
		print("[RESOURCE MANAGER] .. path 1 : " + localPath);
		WWW www = new WWW(localPath);
		// realtimeSinceStartup is unaffected by Time.timeScale, so the logged download time is
		// real seconds.
		startTime = Time.realtimeSinceStartup;
		yield return www;
		downloadTime = Time.realtimeSinceStartup - startTime;
		if (www.error != null && tryingLocalCount == 1)
		{
			print("[RESOURCE MANAGER] .. path 1 error : " + www.error);
			localPath = "file://" + Application.persistentDataPath + "/A2FR_Resource_" + AssetLoading.GetAssetIdxForName(realSkyboxObjectName) + ".unity3d";
			print("[RESOURCE MANAGER] .. path 2 : " + localPath);
			// The failed request is disposed before a new one is made for the second path.
			www.Dispose();
			www = new WWW(localPath);
			startTime = Time.realtimeSinceStartup;
			yield return www;
			downloadTime = Time.realtimeSinceStartup - startTime;
		}
		if (www.error == null)
		{
			bundleInstanceMat = UnityEngine.Object.Instantiate(www.assetBundle.mainAsset, new Vector3(0, 0, 1.5f), Quaternion.identity) as Material;
			// www is disposed only after every face has been loaded from this bundle; the field
			// keeps the bundle for a later unload.
			assetBundle = www.assetBundle;
			print("[RESOURCE MANAGER] .. done in " + downloadTime + "s" + ": " + assetBundle.mainAsset);
		}
		else
		{
			print("[RESOURCE MANAGER] .. ERROR : " + www.error);
			Debug.LogError("ERROR when loading skybox :" + www.error);
			www.Dispose();
			// Ends only this coroutine; Start then resumes and still crops and assigns the
			// material with whatever textures it already held.
			yield break;
		}
		Texture2D texF = assetBundle.Load(skyboxFrontImgName) as Texture2D;
		skyboxMaterial.SetTexture("_FrontTex", texF);
		print("texF " + texF + " " + skyboxFrontImgName);
		// These Contains checks only feed the log; a name the bundle lacks loads as null and that
		// face is set to null.
		print(skyboxTopImgName + " : " + assetBundle.Contains(skyboxTopImgName));
		print(skyboxRightImgName + " : " + assetBundle.Contains(skyboxRightImgName));
		print(skyboxLeftImgName + " : " + assetBundle.Contains(skyboxLeftImgName));
		Texture2D texT = assetBundle.Load(skyboxTopImgName) as Texture2D;
		skyboxMaterial.SetTexture("_UpTex", texT);
		Texture2D texB = assetBundle.Load(skyboxBottomImgName) as Texture2D;
		skyboxMaterial.SetTexture("_DownTex", texB);
		Texture2D texL = assetBundle.Load(skyboxRightImgName) as Texture2D;
		skyboxMaterial.SetTexture("_LeftTex", texL);
		Texture2D texR = assetBundle.Load(skyboxLeftImgName) as Texture2D;
		skyboxMaterial.SetTexture("_RightTex", texR);
		www.Dispose();
		// Same finishing steps as the end of Start, which runs them again once this coroutine
		// returns.
		SetSkyboxMatOffsets();
		yield return new WaitForSeconds(0.1f);
		RenderSettings.skybox = skyboxMaterial;
		yield return new WaitForSeconds(0.1f);
		controlScript.skyboxesLoaded = true;
		GameObject loadingImage = GameObject.Find("LoadingImage");
		if (loadingImage != null)
		{
			loadingImage.active = false;
		}
	}
	
	public virtual void SetSkyboxMatOffsets()
	{
		// Offset 0.025 with scale 0.95 samples each face from 0.025 to 0.975 of its UVs, cropping
		// about a 2.5% border; the front uses 0.026 + 0.948 = 0.974.
		skyboxMaterial.SetTextureOffset("_FrontTex", new Vector2(0.026f, 0.025f));
		skyboxMaterial.SetTextureScale("_FrontTex", new Vector2(0.948f, 0.948f));
		skyboxMaterial.SetTextureOffset("_LeftTex", new Vector2(0.0265f, 0.025f));
		skyboxMaterial.SetTextureScale("_LeftTex", new Vector2(0.95f, 0.948f));
		skyboxMaterial.SetTextureOffset("_RightTex", new Vector2(0.025f, 0.025f));
		skyboxMaterial.SetTextureScale("_RightTex", new Vector2(0.95f, 0.948f));
		skyboxMaterial.SetTextureOffset("_UpTex", new Vector2(0.025f, 0.025f));
		skyboxMaterial.SetTextureScale("_UpTex", new Vector2(0.95f, 0.95f));
		skyboxMaterial.SetTextureOffset("_DownTex", new Vector2(0.025f, 0.025f));
		skyboxMaterial.SetTextureScale("_DownTex", new Vector2(0.948f, 0.95f));
	}
	
	public virtual void Main() {}
}
