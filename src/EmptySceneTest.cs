/*
 * Each frame, writes a fresh random number from 0 to 1 into this object's GUIText, turned into
 * text by the Boo runtime's addition helper.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class EmptySceneTest : MonoBehaviour
{
    public EmptySceneTest() {}
    
    public virtual void Update()
    {
        gameObject.guiText.text = RuntimeServices.op_Addition(string.Empty, UnityEngine.Random.value);
    }
    
    public virtual void Main(){}
}
