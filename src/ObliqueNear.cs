using UnityEngine;
using System;

[Serializable]
public class ObliqueNear : MonoBehaviour {
	public Transform plane;
	
	/// <summary>
	/// clipPlane is in camera space as (normal, w). The returned matrix puts the near plane on it
	/// while keeping the far clip-space corner opposite the plane.
	/// </summary>
	public virtual Matrix4x4 CalculateObliqueMatrix (Matrix4x4 projection, Vector4 clipPlane) {

		// Calculate the clip-space corner point opposite the clipping plane
		// as (sgn(clipPlane.x), sgn(clipPlane.y), 1, 1) and
		// transform it into camera space by multiplying it
		// by the inverse of the projection matrix
		Vector4 q = projection.inverse *
			new Vector4(Mathf.Sign(clipPlane.x), Mathf.Sign(clipPlane.y), 1.0f, 1.0f);

		// Calculate the scaled plane vector
		Vector4 c = clipPlane * (2.0f / Vector4.Dot(clipPlane, q));

		// Replace the third row of the projection matrix
		projection[2] = c.x - projection[3];
		// Unity matrices index column-major, so indices 2, 6, 10 and 14 form the third row and 3,
		// 7, 11 and 15 the fourth.
		projection[6] = c.y - projection[7];
		projection[10] = c.z - projection[11];
		projection[14] = c.w - projection[15];

		// Now the matrix is oblique.
		return projection;
	}

	// Called when camera is about to render scene
	public virtual void OnPreCull() {
	
		// In the camera's object space, calculate the clip plane for this object
		// Specifically it is a plane that is perpendicular to the objects local
		// up vector (relative to the camera), facing up on the Y-axis of the camera (relative to itself)
		// negated to flip it in the render direction, and offset to the position of the clipping object
		// The negations here are just how the paper calculates 4D dot product
		// One trick I learned about this paper is that it treats the clip plane as a 4D vector,
		// only treating the position as a point in the dot product. I have seen other scholarly
		// work on the same problem use a traditional plane that is checked with IntersectPlane()

		// The paper covers 3 more concerns I do not handle in this code
		// -If the calculation here goes bad and the oblique matrix blows into irrational numbers
		// make sure to revert back to regular projection when that happens
		// -Returning the revert value is recommended anyway because it helps in cases when the
		// the render camera is *very* close to the clip plane
		// -If the materials without the clip behavior are able to render shadows mapping to a specific
		// light, it is recommended to keep that. This shader messes with the projection matrix
		// so basically if you have specific shadows, they will look incorrect on shaders with clip shifting
		// Unity drops them for everything (like my skybox back in the day)
			
		// Back to the camera's own projection first, so each frame starts from its current fov and
		// clip planes, not from last frame's oblique matrix.
		camera.ResetProjectionMatrix();
		Matrix4x4 defaultMatrix = camera.projectionMatrix;
		Matrix4x4 worldToCamera = camera.worldToCameraMatrix;
		
		Vector3 viewPosition = worldToCamera.MultiplyPoint(plane.position);
		// The normal is world down expressed in camera space, so the clip plane stays horizontal
		// in the world whatever the camera's orientation.
		Vector3 calcUp = worldToCamera.MultiplyVector(-Vector3.up);
		
		calcUp.Normalize();
		Vector4 viewPlaneNormal = calcUp;
		// For any camera-space point x on the plane, dot(calcUp, x) + w is 0, which places the
		// plane through plane.position.
		viewPlaneNormal.w = -Vector3.Dot(calcUp, viewPosition);
		

		camera.projectionMatrix = CalculateObliqueMatrix (defaultMatrix, viewPlaneNormal);
	}
}
