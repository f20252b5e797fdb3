/*
 * Holds the two texture sets that TerroristPlane draws from for terrorist and civilian targets.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class TerrorPlanesTxtrDefs : MonoBehaviour
{
	public Texture2D[] terroristTextures = new Texture2D[5];
	public Texture2D[] civilianTextures = new Texture2D[5];
	public virtual void Main()
	{
	}
}
