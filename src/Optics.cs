/*
 * Holds inspector-assigned scope overlay graphics: a background GUITexture plus crosshair, line
 * and number textures grouped by sight type.
 */
using UnityEngine;

[System.Serializable]
public class Optics : MonoBehaviour
{
    public GUITexture GUIEopticsBcg;
	
	//ACOG:
	public Texture2D acogPointer;
	
	//PSO
	public Texture2D PSOVLine;
	public Texture2D PSOHLine;
	public Texture2D PSOCross;
	public Texture2D PSONumbers;
	//G36 ACOG
	public Texture2D G36Line;
	public Texture2D G36Numbers;
	public Texture2D G36Cross;
	
	//Hole
	public Texture2D HoleOverlay;
	
	//X8
	public Texture2D X8Center;
}
