/*
 * On Start, this plane registers itself with the object found by
 * ControlScript.GetParentWTargetScript, picks a terrorist or civilian look, and hides itself.
 * Textures come from the TerrorPlanesTxtrDefs on the object named Starter.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class TerroristPlane : MonoBehaviour
{
	public TerrorPlanesTxtrDefs targDefScript;
	
	public humanTargetTypes myType;
	

	public virtual void Start()
	{
		GameObject parentObj;
		TargetScript targScript;
		parentObj = ControlScript.GetParentWTargetScript(gameObject);
		if (parentObj != null)
		{
			targScript = parentObj.GetComponent(typeof(TargetScript)) as TargetScript;
			if (targScript != null)
			{
				targScript.myTerroristPlaneScript = this;
			}
		}
		GameObject starter;
		starter = GameObject.Find("Starter");
		// SetMyType reads these texture arrays, so this lookup has to happen before that call.
		targDefScript = starter.GetComponent(typeof(TerrorPlanesTxtrDefs)) as TerrorPlanesTxtrDefs;
		SetMyType();
		ToggleObjVisible(false);
	}
	
	public virtual void ToggleObjVisible(bool state)
	{
		if (state)
		{
			gameObject.renderer.enabled = true;
		}
		else
		{
			gameObject.renderer.enabled = false;
		}
	}
	
	public virtual void SetMyType()
	{
		Texture2D newTxtr = null;
		// A static counter shared by all planes caps civilians at two in a row. For example, with
		// a count of 2 the plane is a terrorist whatever the roll, and the count resets to 0.
		if (UnityEngine.Random.value >= 0.5f || ControlScript.civTargsInRow >= 2)
		{
			ControlScript.civTargsInRow = 0;
			myType = humanTargetTypes.TYPE_TERRORIST;
			newTxtr = targDefScript.terroristTextures[UnityEngine.Random.Range(0, targDefScript.terroristTextures.Length)];
		}
		else
		{
			ControlScript.civTargsInRow++;
			myType = humanTargetTypes.TYPE_CIVILIAN;
			newTxtr = targDefScript.civilianTextures[UnityEngine.Random.Range(0, targDefScript.civilianTextures.Length)];
		}
		
		gameObject.renderer.material.mainTexture = newTxtr;
	}
	public virtual void Main()
	{
	}
}
