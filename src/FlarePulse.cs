/*
 * Pulses the LensFlare on the same object through a four-state loop: state 0 raises brightness by
 * deltaTime/timeFade until it reaches 1, state 1 holds for timeOn, state 2 lowers it at the same
 * rate until 0, and state 3 waits timeOff before starting again. With the defaults a cycle takes
 * about 0.15 + 1 + 0.15 + 1 = 2.3 seconds.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class FlarePulse : MonoBehaviour
{
    private LensFlare myFlare;
    private float timeOn = 1;
    private float timeOff = 1;
    private float timeFade = 0.15f;
    private int state = 0;
    private float timer = 0;
    public FlarePulse() {}
    public virtual void Start()
    {
        myFlare = this.GetComponent(typeof(LensFlare)) as LensFlare;
        // Starts dark to match state 0, which fades in from here.
        myFlare.brightness = 0;
    }

    public virtual void Update()
    {
        if (state == 0)
        {
            // At 60 fps each step is about 0.0167 / 0.15 ≈ 0.11, so brightness can pass 1 by up to
            // one step before the state changes.
            myFlare.brightness = (myFlare.brightness + (Time.deltaTime / timeFade));
            if (myFlare.brightness >= 1)
            {
                state = 1;
                timer = timeOn;
            }

        }
        else
        {
            if (state == 1)
            {
                timer -= Time.deltaTime;
                if (timer <= 0)
                {
                    state = 2;
                }

            }
            else
            {
                if (state == 2)
                {
                    myFlare.brightness = (myFlare.brightness - (Time.deltaTime / timeFade));
                    if (myFlare.brightness <= 0)
                    {
                        state = 3;
                        timer = timeOff;
                    }

                }
                else
                {
                    if (state == 3)
                    {
                        timer -= Time.deltaTime;
                        if (timer <= 0)
                        {
                            state = 0;
                        }

                    }

                }

            }

        }
    }

    public virtual void Main() {}
}
