/*
 * Each frame, this snaps the object's world position to the target's position and, if faceForward
 * is set, its facing too.
 */
using UnityEngine;
using System;

[Serializable]
public class FollowTransform : MonoBehaviour {
	// Follow the target transform exactly.
	public Transform targetTransform;
	public bool faceForward;
	
	private Transform thisTransform;

	public FollowTransform () {
	}

	public virtual void Start () {
		thisTransform = this.transform;
	}

	public virtual void Update () {
		thisTransform.position = targetTransform.position;
		
		// Only the forward direction is copied, not the target's full rotation.
		if(faceForward)
			thisTransform.forward = targetTransform.forward;
	}
}
