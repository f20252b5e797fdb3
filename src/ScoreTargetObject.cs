using UnityEngine;
using System;

[Serializable]
public class ScoreTargetObject : MonoBehaviour
{
	public scoreTargetTypes targetType = scoreTargetTypes.NONE;
	
	// Update is called once per frame
	public void Update ()
	{
	
	}
	
	//attach this to the parent target script
	public void Start ()
	{
		// Links this part to the TargetScript on the object returned here. Nothing is linked when
		// no object or script is found.
		GameObject scoringTargetParent = ControlScript.GetParentWTargetScript(this.gameObject);
		
		if(scoringTargetParent != null)
		{
			TargetScript targetScript = scoringTargetParent.GetComponent(typeof(TargetScript)) as TargetScript;

			if(targetScript != null)
			{
				targetScript.hasScoredTarget = true;
				// Only one reference is kept, so the last part to start overwrites earlier ones.
				targetScript.scoredTargetScript = this;
			}
		}
	}
}
