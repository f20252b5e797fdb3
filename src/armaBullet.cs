/*
 * Holds one projectile's launch and current state along with its air friction and gravity
 * coefficients. The constructor starts the current position and speed at the launch values and
 * records startTime from Time.time.
 */
using UnityEngine;
using System;

[Serializable]
public class armaBullet
{
	public Vector3 startPos;
	public Vector3 startSpeed;
	public Vector3 curSpeed;
	public Vector3 curPos;
	public float updateTimeDelta = 0;
	public float timeSinceLastUpd = 0;
	
	public float airFriction;
    public float gravityCoef;
	public float startTime;

	public armaBullet (Vector3 stPos, Vector3 stSpeed, float updTime,float airFr,float gravCo) {
		startPos = stPos;
		curPos = stPos;
		startSpeed = stSpeed;
		curSpeed = stSpeed;
		updateTimeDelta = updTime;
		
		airFriction = airFr;
        gravityCoef = gravCo;
		startTime = Time.time;
	}
}
