using UnityEngine;
using System;

[Serializable]
public class SmoothFollow2D : MonoBehaviour {
	public Transform target;					// The target object we are following
	public float smoothTime;			// The time we want it to take for us to reach the target

	private Transform thisTransform;		// The transform attached to this game object
	/// <summary>
	/// SmoothDamp updates velocity by reference, so it must persist between frames. Each axis has
	/// its own component.
	/// </summary>
	private Vector2 velocity;				// The current velocity, this value is modified by the function every time we call it


	public SmoothFollow2D() {
		smoothTime = 0.3f;
	}

	public virtual void Start () {
		thisTransform = transform;
	}

	// Since we're following a moving target we smooth the movement every frame
	public virtual void Update () {
		// Calculates a new position between the camera's and target's
		// positions then applies it to the camera's x position
		float newXPos = Mathf.SmoothDamp(thisTransform.position.x, target.position.x, ref velocity.x, smoothTime);
		// Only x is written here. Z is never touched, so the camera keeps its depth, and target
		// must be assigned.
		Vector3 camPos = thisTransform.position;
		camPos.x = newXPos;
		thisTransform.position = camPos;
		// same as above only for the y position
		float newYPos = Mathf.SmoothDamp(thisTransform.position.y, target.position.y, ref velocity.y, smoothTime);
		camPos = thisTransform.position;
		camPos.y = newYPos;
		thisTransform.position = camPos;
	}

	public virtual void Main () {
	}
}
