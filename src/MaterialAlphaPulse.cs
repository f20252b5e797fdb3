using UnityEngine;
using System;

/// <summary>
/// Loops the material's alpha: fade in, hold for timeOn, fade out, hold for timeOff.
/// </summary>
[Serializable]
public class MaterialAlphaPulse : MonoBehaviour
{
	private float timeOn = 1.0f;
	private float timeOff = 1.0f;
	private float timeFade = 0.15f;
	public float maxAlpha = 0.75f;
	
	int state = 0;
	float timer = 0;

	// Use this for initialization
	public void Start ()
	{
		// Starts invisible, so the first fade in begins at zero alpha.
		Color col = this.gameObject.renderer.material.color;
		col.a = 0;
		this.gameObject.renderer.material.color = col;
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(state == 0) //fade IN
		{
			// A full 0-to-1 fade takes timeFade (0.15 s), so reaching 0.75 takes about 0.11 s. The
			// last frame stops at maxAlpha.
			float alpha = Mathf.Min(this.gameObject.renderer.material.color.a + Time.deltaTime/timeFade, maxAlpha);
			Color col = this.gameObject.renderer.material.color;
			col.a = alpha;
			this.gameObject.renderer.material.color = col;
			if(this.gameObject.renderer.material.color.a >= maxAlpha)
			{
				state = 1; //next state (wait)
				timer = timeOn;
			}
		}
		else if(state == 1) //wait ON
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
				state = 2; //next state (fade OUT)
		}
		else if(state == 2) //fadeOUT
		{
			float alpha = this.gameObject.renderer.material.color.a - Time.deltaTime/timeFade;
			Color col = this.gameObject.renderer.material.color;
			col.a = alpha;
			this.gameObject.renderer.material.color = col;
			if(this.gameObject.renderer.material.color.a <= 0)
			{
				state = 3; //next state (wait)
				timer = timeOff;
			}
		}
		else if(state == 3) //wait OFF
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
				state = 0; //next state (fade IN)
		}
	}
}
