/*
 * Spins this object around its local z axis at 25 degrees per second, scaled by frame time.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Rotate : MonoBehaviour
{
    public Rotate() {}
    
    public virtual void Update()
    {
        transform.Rotate(0, 0, Time.deltaTime * 25);
    }
    
    public virtual void Main() {}
}
