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
        GameObject go = GameObject.Find("Pers Data Holder");
        
        if (go != null)
        {
            persDataHolderScript = go.GetComponent(typeof(PersDataHolder)) as PersDataHolder;
        }
        else
        {
            Debug.LogError("No PersDataHolder in free scene");
            yield break;
        }
        
        GameObject go1 = GameObject.Find("Game Controls");
        
        if (go1 != null)
        {
            UnityEngine.Object.Destroy(go1);
        }
        
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevelAdditive(0);
    }
    
    public virtual void Main() {}
}
