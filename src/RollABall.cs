using UnityEngine;
using System;

[Serializable]
[RequireComponent(typeof(Rigidbody))]
public class RollABall : MonoBehaviour {
	// Ball control via the Accelerometer
	// As a rigidbody shouldn't be scaled, the size of the ball is modified
	// via its collider, which is also used to compute the circumference of
	// the ball.
	// The tilt vector from the accelerometer is used directly as a force which
	// simplify the simulation.
	// Each LateUpdate, the ball is rotated along its axis to correctly represent
	// the movement induced by its displacement.
	public Vector3 tilt = Vector3.zero;	// Tilt vector from the accelerometer, which is also the force applied to the ball
	public float speed;				// Ball speed contribution on screen
	
	private float circ;					// Ball circumference, used to determine the rotation of the ball
	private Vector3 previousPosition;	// Ball position, from the last update

	public virtual void Start () {
		// Compute the circumference of the ball from its collider
		circ = 2 * Mathf.PI * gameObject.GetComponent<Collider>().bounds.extents.x;
		previousPosition = transform.position;
	}

	public virtual void Update () {
		// Get the tilt vector from the accelerometer
		// Unity's accelerometer values are reversed around the y-axis which is why
		// we set tilt.x with the negative y value of the accelerometer input
		// We can't just swap the actual axes as we just want to reverse the y axis'
		// input and not the movement of the ball along the actual y-axis.
		tilt.x = -Input.acceleration.y;
		tilt.z = Input.acceleration.x;
		
		// Use the tilt vector directly as a force on the rigidbody.
		// speed determines how much of an effect this will have on the
		// players overall speed.
		gameObject.GetComponent<Rigidbody>().AddForce(tilt * speed * Time.deltaTime);
	}

	public virtual void LateUpdate () {
		// Determine the ball's displacement and direction
		// This is used to rotate the ball around its x and z axes
		Vector3 offset = transform.position - previousPosition;
		// Ground displacement (dx, dz) becomes (dz, 0, -dx), an axis perpendicular to the motion.
		// Vertical movement is dropped and adds no spin.
		offset = new Vector3(offset.z, 0.0f, -offset.x);
		
		// Rotate 'the object that this script is attached to' about the movement vector.
		// The movement vector is offset passed an argument to Rotate() along with
		// how far the ball has moved, which is the number of unity units that it has
		// moved divided by the circumference of the ball. This is then multiplied by
		// 360 to convert it to degrees. Finally, the second argument, the 'relativeTo' value,
		// passed to Transform.Rotate() specifies whether the rotation is
		// relative to the world or the object. It is set to Space.World here as we are
		// calculating the world rotation that the ball rotates about.
		transform.Rotate(offset / circ * 360, Space.World);
		
		// Update the previous position value to the new value
		previousPosition = transform.position;
		
		// By doing this in LateUpdate() rather than in
		// Update() or FixedUpdate() as one might expect, we prevent
		// a lot of jerkiness in the rotation of the ball. Check the
		// documentation for LateUpdate() for more information.
	}
}
