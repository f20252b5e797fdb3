/*
 * An empty MonoBehaviour whose Update and Main hooks do nothing.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class DecalDefs : MonoBehaviour
{
    public DecalDefs() {}
    public virtual void Update() {}
    public virtual void Main() {}
}
