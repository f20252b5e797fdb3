/*
 * Stores per-material arrays of decal textures, impact sounds and particle emitters, all set in
 * the inspector, and hands out one asset for a given hit preset. Each getter maps the preset to
 * its array and keeps that array in a public field. It then returns one element, or null when the
 * array is empty.
 */
using UnityEngine;

[System.Serializable]
public class HitPresetDefs : MonoBehaviour
{
    /// <summary>
    /// There is one array per material for each asset kind. The getters choose among these seven
    /// sets, and NoPreset has none.
    /// </summary>
    public Texture2D[] HitDecalsConcrete;
    public Texture2D[] HitDecalsWood;
    public Texture2D[] HitDecalsDirt;
    public Texture2D[] HitDecalsMetal;
    public Texture2D[] HitDecalsIron;
    public Texture2D[] HitDecalsGlassBasic;
    public Texture2D[] HitDecalsGlassEnforced;

    public AudioClip[] HitSoundConcrete;
    public AudioClip[] HitSoundWood;
    public AudioClip[] HitSoundDirt;
    public AudioClip[] HitSoundMetal;
    public AudioClip[] HitSoundIron;
    public AudioClip[] HitSoundGlassBasic;
    public AudioClip[] HitSoundGlassEnforced;

    public ParticleEmitter[] HitEmitterConcrete;
    public ParticleEmitter[] HitEmitterWood;
    public ParticleEmitter[] HitEmitterDirt;
    public ParticleEmitter[] HitEmitterMetal;
    public ParticleEmitter[] HitEmitterIron;
    public ParticleEmitter[] HitEmitterGlassBasic;
    public ParticleEmitter[] HitEmitterGlassEnforced;

    /// <summary>
    /// These three arrays are not read by any getter in this class.
    /// </summary>
    public Texture2D[] HitDecals;
    public AudioClip[] HitSounds;
    public ParticleEmitter[] Particles;
    
    /// <summary>
    /// Each field holds the array chosen by the latest call of its getter and stays set between
    /// calls.
    /// </summary>
    public ParticleEmitter[] emittArray;
    public AudioClip[] soundArray;
    public Texture2D[] textureArray;



    
    public ParticleEmitter GetHitEmitter(eHitPreset preset)
    {
        // NoPreset matches no branch, so the selection below reuses whatever array the previous
        // call left in emittArray.
        if(preset == eHitPreset.Concrete)
            emittArray = HitEmitterConcrete;
        else if(preset == eHitPreset.Wood)
            emittArray = HitEmitterWood;
        else if(preset == eHitPreset.Dirt)
            emittArray = HitEmitterDirt;
        else if(preset == eHitPreset.Metal)
            emittArray = HitEmitterMetal;
        else if(preset == eHitPreset.Iron)
            emittArray = HitEmitterIron;
        else if(preset == eHitPreset.GlassBasic)
            emittArray = HitEmitterGlassBasic;
        else if(preset == eHitPreset.GlassEnforced)
            emittArray = HitEmitterGlassEnforced;
            
    	// A single entry is returned without a random draw. With more entries, Random.Range on
    	// ints excludes the upper bound, so for three emitters the index is 0, 1 or 2. With none,
    	// the result is null.
    	if(emittArray.Length == 1)
            return emittArray[0];
        else if(emittArray.Length > 0)
            return emittArray[Random.Range(0, emittArray.Length)];
        else
            return null;
    }
    
    
    public AudioClip GetHitSound(eHitPreset preset)
    {
        // This uses the same mapping and selection as GetHitEmitter, applied to the sound arrays
        // and soundArray.
        if(preset == eHitPreset.Concrete)
            soundArray = HitSoundConcrete;
        else if(preset == eHitPreset.Wood)
            soundArray = HitSoundWood;
        else if(preset == eHitPreset.Dirt)
            soundArray = HitSoundDirt;
        else if(preset == eHitPreset.Metal)
            soundArray = HitSoundMetal;
        else if(preset == eHitPreset.Iron)
            soundArray = HitSoundIron;
        else if(preset == eHitPreset.GlassBasic)
            soundArray = HitSoundGlassBasic;
        else if(preset == eHitPreset.GlassEnforced)
            soundArray = HitSoundGlassEnforced;
            
    	if(soundArray.Length == 1)
            return soundArray[0];
        else if(soundArray.Length > 0)
            return soundArray[Random.Range(0, soundArray.Length)];
        else
            return null;
    }
    
    
    public Texture2D GetHitTexture(eHitPreset preset)
    {
        // This repeats the same mapping and selection over the decal arrays and textureArray.
        if(preset == eHitPreset.Concrete)
            textureArray = HitDecalsConcrete;
        else if(preset == eHitPreset.Wood)
            textureArray = HitDecalsWood;
        else if(preset == eHitPreset.Dirt)
            textureArray = HitDecalsDirt;
        else if(preset == eHitPreset.Metal)
            textureArray = HitDecalsMetal;
        else if(preset == eHitPreset.Iron)
            textureArray = HitDecalsIron;
        else if(preset == eHitPreset.GlassBasic)
            textureArray = HitDecalsGlassBasic;
        else if(preset == eHitPreset.GlassEnforced)
            textureArray = HitDecalsGlassEnforced;
            
    	if(textureArray.Length == 1)
            return textureArray[0];
        else if(textureArray.Length > 0)
            return textureArray[Random.Range(0, textureArray.Length)];
        else
            return null;
    }
}
