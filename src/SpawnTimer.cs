/*
 * Accumulates time scaled by game speed and slow motion, then calls the supplied callback and
 * resets once the total passes maximumTime. During a tutorial pause the total stays at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnTimer
{
    public delegate void OnTimerReadyCallback(SpawnTimer self);

    public GameObject speedModifierObject;
    public GameObject[] spawnableObjects;
    public float maximumTime = 1.0f;
    public float value { get; private set; }

    private SpeedModifier speedModifier;

    private float GetSpeed()
    {        
        // The SpeedModifier is fetched on first use, so speedModifierObject must be set before the
        // first update.
        if (speedModifier == null)
        {
            speedModifier = speedModifierObject.GetComponent<SpeedModifier>();
        }

        if (speedModifier.isTutorialPause)
        {
            Reset();
            return 0;
        }
        return speedModifier.speed * speedModifier.slowMotionFactor;
    }
    
    public void UpdateTimer(float timeframe, OnTimerReadyCallback onTimerReady)
    {
        // At speed 5, factor 1 and maximumTime 1, the timer fires after just over 0.2 seconds.
        value += timeframe * GetSpeed();
        if (isTriggered())
        {
            onTimerReady(this);
            Reset();
        }
    }

    public bool isTriggered()
    {
        return value > maximumTime;
    }

    public void Reset()
    {
        value = 0;
    }

    public void ManuallyMoveTimer(float newValue){
        value = newValue;
    }
}
