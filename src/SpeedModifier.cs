/*
 * Holds the game's speed, difficulty and slow-motion factor, which other scripts read. Each
 * unpaused frame it advances a step index by play time minus paused time, eases speed toward that
 * step's target and runs any slow-motion curve with a light fade. Pauses swap the speed out and
 * back in and add their length to the paused time. A tutorial pause ends on a left-arrow press, a
 * right-arrow release or a left click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SpeedModifier : MonoBehaviour
{
    public float startSpeed;

    [HideInInspector]
    public float speed;
    [HideInInspector]
    public int speedUpdateIndex = 0;
    
    public float pausedSpeed = .3f;
    public bool paused = false;
    public bool isTutorialPause = false;
    public UnityEvent onTutorialResume;
    
    public float timeToPause = .2f;
    private float pauseStartTime;
    private float pausedTime;
    private float prepausedSpeed;

    public float slowMotionPercentage = 0.5f;
    public float slowMotionEasingDuration = 0.5f;
    [HideInInspector]
    public float slowMotionFactor = 1f;
    public float slowMotionMaxTime = 12;
    private float slowMotionStartTime = 0f;
    private float slowMotionEndTime = 0f;
    private bool disableSlowMotion = true;

    public GameObject lightFadeInObject;
    private LightFadeIn lightFadeInScript;
    private float preSlowMotionLightStrength = 0f;
    private bool isTweeningLight = false;

    [HideInInspector]
    public float difficulty;
    /// <summary>
    /// These are parallel step tables, indexed by the number of intervals passed; difficulties has
    /// one extra entry so that the final index of 14 stays in range.
    /// </summary>
    private List<float> speedUpdateIntervals = new List<float>(){2f, 2f, 15f, 17f, 25f, 40f, 42f, 50f, 60f, 62f, 75f, 120f, 150f, 180f};    
    private List<float> targetSpeeds = new List<float>(){0f, 3f, 3f, 5f, 5f, 5f, 7f, 7f, 7f, 8f, 8f, 9f, 11f, 13f};
    private List<float> difficulties = new List<float>(){0f, 0f, 0.1f, 0f, 0.1f, 0.3f, 0.1f, 0.1f, 0.3f, 0.1f, 0.3f, 0.5f, 0.3f, 0.5f, 0.5f};

    private void Awake()
    {
        speed = startSpeed;
        difficulty = difficulties[0];

        lightFadeInScript = lightFadeInObject.GetComponent<LightFadeIn>();
        preSlowMotionLightStrength = lightFadeInScript.targetIntensity;
        
    }

    public void TutorialPause()
    {
        isTutorialPause = true;
        pauseStartTime = Time.time;
        prepausedSpeed = speed;
        speed = 0;
    }

    public void TutorialResume()
    {
        onTutorialResume.Invoke();
        isTutorialPause = false;
        speed = prepausedSpeed;
        pausedTime += Time.time - pauseStartTime;
    }

    public void Pause()
    {
        prepausedSpeed = speed;
        pauseStartTime = Time.time;
        // Unlike a tutorial pause, a normal pause keeps a slow pausedSpeed instead of zero.
        speed = pausedSpeed;
        paused = true;
    }
    
    public void Resume()
    {
        speed = prepausedSpeed;
        pausedTime += Time.time - pauseStartTime;
        paused = false;
    }

    public void DoSlowMotion(float duration)
    {
        slowMotionEndTime = Time.time + duration;

        // The end time is capped at slowMotionMaxTime from now; a call during a running slow
        // motion only moves the end, keeping the start and the light fade.
        if (slowMotionEndTime > (Time.time + slowMotionMaxTime))
        {
            slowMotionEndTime = Time.time + slowMotionMaxTime;
        } 
        

        if (!disableSlowMotion) {
            return;
        }

        slowMotionStartTime = Time.time;
        lightFadeInScript.SetIntensity(preSlowMotionLightStrength * 0.8f, slowMotionEasingDuration);
        disableSlowMotion = false;
    }

    private void DoPotentialSlowMotionUpdate() {
        if (disableSlowMotion) {
            return;
        }

        if (slowMotionEndTime < Time.time) {
            slowMotionFactor = 1f;
            disableSlowMotion = true;
            isTweeningLight = false;
            lightFadeInScript.SetIntensity(preSlowMotionLightStrength, slowMotionEasingDuration);
            return;
        }

        // In the last easing span before the end, the light fades back once, and that frame leaves
        // the factor unchanged.
        if (!isTweeningLight && slowMotionEndTime - slowMotionEasingDuration < Time.time) {
            isTweeningLight = true;
            lightFadeInScript.SetIntensity(preSlowMotionLightStrength, slowMotionEasingDuration);
            return;
        } 

        // The factor follows a sine arch sharpened by an eighth root: at 10% of the span, sin is
        // about 0.31 and its root about 0.86, giving 1 - 0.74 * 0.5, or about 0.63; at the
        // midpoint it reaches 0.5.
        float anim = Mathf.Sin((Time.time - slowMotionStartTime) / (slowMotionEndTime - slowMotionStartTime) * Mathf.PI);
        anim = Mathf.Sqrt(Mathf.Sqrt(Mathf.Sqrt(anim)));
        slowMotionFactor = 1f - anim * anim * slowMotionPercentage;
    }

    private void DoPotentialSpeedUpdate()
    {
        if (speedUpdateIndex >= targetSpeeds.Count)
        {
            return;
        }

        if (speedUpdateIndex > 0 && speed < targetSpeeds[speedUpdateIndex])
        {            
            // Each frame closes 1% of the gap to the target, then snaps to it within 0.1%: easing
            // from 3 toward 5, one frame gives 3.02. Speed never drops here, and step 0 keeps
            // startSpeed.
            speed = targetSpeeds[speedUpdateIndex] * 0.01f + speed * 0.99f;
            if (speed > targetSpeeds[speedUpdateIndex] * .999f)
            {
                speed = targetSpeeds[speedUpdateIndex];
            }
        }
    }

    private void DoPotentialDifficultyUpdate()
    {
        if (speedUpdateIndex >= speedUpdateIntervals.Count)
        {
            return;
        }

        // Several steps can pass in one frame: after 16 seconds of play the index passes 2, 2 and
        // 15 and stops at 3, giving a target speed of 5 and a difficulty of 0.
        while (speedUpdateIndex < speedUpdateIntervals.Count &&
        Time.timeSinceLevelLoad - pausedTime > speedUpdateIntervals[speedUpdateIndex])
        {
            speedUpdateIndex++;
        }
        difficulty = difficulties[speedUpdateIndex];
    }

    private void Update()
    {
        if (isTutorialPause)
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.Mouse0))
            {
                TutorialResume();
            }
        }
        else if (!paused)
        {
            DoPotentialDifficultyUpdate();
            DoPotentialSpeedUpdate();
            DoPotentialSlowMotionUpdate();
        }

    }
}
