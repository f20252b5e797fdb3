/*
 * Empty behaviour whose constructor and Main method do nothing.
 */
using UnityEngine;

[System.Serializable]
public class CullTest : MonoBehaviour
{
    public CullTest() {}
    public virtual void Main(){}
}
