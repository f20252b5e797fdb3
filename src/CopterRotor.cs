/*
 * Spins its object about the local Z axis at a frame-rate-independent 350 degrees per second.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class CopterRotor : MonoBehaviour
{
    public CopterRotor() {}
    public virtual void Update()
    {
        this.transform.Rotate(0, 0, (Time.deltaTime * 350));
    }

    public virtual void Main() {}
}
