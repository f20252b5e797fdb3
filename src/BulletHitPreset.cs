/*
 * Spawns the visible and audible effects of a bullet hit on a surface. Awake finds the
 * ControlScript and HitPresetDefs on the object named "Game Controls". InitHit uses them for an
 * optional light streak and for preset fallbacks, then picks and instantiates a decal, a particle
 * emitter and a sound at the hit point. PlayHitSound plays the clip on a short-lived object.
 */
using UnityEngine;

public enum eHitPreset {NoPreset, Concrete, Metal, Wood, Dirt, Iron, GlassBasic, GlassEnforced };

public enum eAction {NoAction, CreateLightStreak };

[System.Serializable]
public class HitMaterial : MonoBehaviour
{
	private ControlScript scriptGameControls;
	private HitPresetDefs scriptHitPresetDefs;

	public eHitPreset HitPreset = eHitPreset.NoPreset;

	public Texture2D[] HitDecals;
	public AudioClip[] HitSounds;
	public Material forcedDecalMaterial;
	public ParticleEmitter[] Particles;
	public float DecalScale = 1.0f;
	public float DecalAlpha = 1.0f;

	public eAction actionOnInit = eAction.NoAction;
	
	public GameObject decalPrefab;
	
	public void Update(){}
	
	public void Awake()
	{
		// Both lookups must succeed before InitHit runs, since every preset fallback and the light
		// streak go through these fields.
		scriptGameControls = GameObject.Find("Game Controls").GetComponent(typeof(ControlScript)) as ControlScript;
		scriptHitPresetDefs = GameObject.Find("Game Controls").GetComponent(typeof(HitPresetDefs)) as HitPresetDefs;
	}
	
	public void InitHit(GameObject go, RaycastHit hit, Vector3 dirToHit)
	{ 
		if(actionOnInit == eAction.CreateLightStreak)
			scriptGameControls.CreateRoofLigthStreak(hit.point);
	
  		// All three effects are chosen the same way. The preset asset is used only when a preset
  		// is set and the own array is empty or its first slot is null. Otherwise a single entry is
  		// used directly, or Random.Range picks an index from 0 to Length-1.
  		Texture2D tmpTexture;

		//1. Bullet decal
		if(HitPreset != eHitPreset.NoPreset && (HitDecals.Length == 0 || HitDecals[0] == null))
			tmpTexture = scriptHitPresetDefs.GetHitTexture(HitPreset);    
		else
		{
			if(HitDecals.Length == 1)
				tmpTexture = HitDecals[0];
			else
				tmpTexture = HitDecals[Random.Range(0, HitDecals.Length)];
		}
		
		if(go != null && tmpTexture != null)
 		{
			// A prefab found by path is kept in the field, so later hits skip the search.
			if(decalPrefab == null)
				decalPrefab = GameObject.Find("INSTANTIATED/BulletDecal1");
			
			if(decalPrefab == null)
			{
				print("decal prefab not found");
				return;
			}
			
			GameObject clone =  Instantiate(decalPrefab, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal)) as GameObject; 

			dirToHit = UnityEngine.Vector3.Normalize(dirToHit);
			clone.layer = decalPrefab.layer;
			// Before parenting, localPosition is the world position. Normalizing first makes the
			// pull-back exactly 0.05 units against the shot direction, lifting the decal off the
			// surface.
			clone.transform.localPosition -= 0.05f*dirToHit;
			clone.transform.parent = hit.transform;
			
			clone.renderer.material.mainTexture = tmpTexture;			

			// Assigning the forced material replaces the one just textured, so the decal shows
			// that material's own texture with the alpha below.
			if(forcedDecalMaterial != null)
				clone.renderer.material = forcedDecalMaterial;
			
			Color tmpCol = clone.renderer.material.color;
			tmpCol.a = DecalAlpha;
			clone.renderer.material.color = tmpCol; 
			clone.transform.localScale = clone.transform.localScale*DecalScale;
		}
	
		//2. Impact - Shower
 		ParticleEmitter tmpEmitter = null;
		if(HitPreset != eHitPreset.NoPreset && (Particles.Length == 0 || Particles[0] == null))
			tmpEmitter = scriptHitPresetDefs.GetHitEmitter(HitPreset);
		else
		{
			if(Particles.Length == 1)
				tmpEmitter = Particles[0];
			else
				tmpEmitter = Particles[Random.Range(0, Particles.Length)];
		}
			
		if(tmpEmitter != null)
		{
			Quaternion rot =  Quaternion.FromToRotation(Vector3.right, hit.normal);
			ParticleEmitter emitter = Instantiate(tmpEmitter, hit.point, rot) as ParticleEmitter;
			
			emitter.particleEmitter.emit = true;
			emitter.gameObject.layer = tmpEmitter.gameObject.layer;
		}

		//3. Audio
		AudioClip tmpAudioClip = null;	
		if(HitPreset != eHitPreset.NoPreset && (HitSounds.Length == 0 || HitSounds[0] == null))
			tmpAudioClip = scriptHitPresetDefs.GetHitSound(HitPreset);
		else
		{
			if(HitSounds.Length == 1)
				tmpAudioClip = HitSounds[0];
			else
				tmpAudioClip = HitSounds[Random.Range(0, HitSounds.Length)];
		}
		
		if(tmpAudioClip != null)
		{
			if(go.GetComponent(typeof(AudioSource)) as AudioSource == null)
				go.AddComponent(typeof(AudioSource));
			
			PlayHitSound(tmpAudioClip, hit.point);
		}
	}
	
	//http://answers.unity3d.com/questions/571/can-you-play-a-sound-at-a-position
	public void PlayHitSound(AudioClip clip, Vector3 pos)
	{
		float radi = 30;
		
		float dist = pos.magnitude;
		
		GameObject go = new GameObject("One shot audio");
		go.transform.position = new Vector3(0,0,0);
		AudioSource source = (AudioSource) go.AddComponent(typeof(AudioSource));
		source.clip = clip;
		// Volume falls linearly with the point's distance from the world origin over radi. A hit
		// 15 units away gives 1 - 15/30 = 0.5, and 30 or more gives zero or less.
		source.volume = 1 - (dist/radi); 
		source.Play();

		// The temporary object is removed once the clip's length has elapsed.
		Destroy(go, clip.length);        
	}
}
