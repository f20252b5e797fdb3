/*
 * On start, finds the persistent data holder object and caches its PersDataHolder component. It
 * then destroys any existing game controls object and, after a short wait, additively loads scene
 * 0 on top of the current scene. If the holder is missing, it logs an error and stops without
 * loading anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FreeLeveLoader2 : MonoBehaviour
{
    public GUITexture LoadImg;
    
    public PersDataHolder persDataHolderScript;
    
    public FreeLeveLoader2() {}
    
    public virtual void Update()
    {
    }
    
    public virtual IEnumerator Start()
    {
        GameObject persDataHolder = GameObject.Find("Pers Data Holder");
        
        if (persDataHolder != null)
        {
            persDataHolderScript = persDataHolder.GetComponent(typeof(PersDataHolder)) as PersDataHolder;
        }
        else
        {
            Debug.LogError("No PersDataHolder in free scene");
            // Stops the coroutine here, so the controls stay in place and no scene is loaded.
            yield break;
        }
        
        GameObject gameControls = GameObject.Find("Game Controls");
        
        if (gameControls != null)
        {
            UnityEngine.Object.Destroy(gameControls);
        }
        
        // Object.Destroy only takes effect at the end of the frame, so waiting here means the old
        // controls are gone before scene 0 is added alongside the current scene.
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevelAdditive(0);
    }
    
    public virtual void Main() {}
}
