/*
 * Behaviour whose Start and Main methods are empty, so it does nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ShaderTest : MonoBehaviour
{
    public ShaderTest() {}
    
    public virtual void Start()
    {
    }
    
    public virtual void Main() {}
}
