/*
 * Fades a Light's intensity toward a target. The light starts at zero and rises to the Inspector
 * target. SetIntensity, Dim and Normalize retarget it, and Update moves the light toward the new
 * value over the given duration.
 */
using UnityEngine;

public class LightFadeIn: MonoBehaviour {
    public float targetIntensity = 0.75f;
    public float duration = 2;   

    [HideInInspector]
    public float percentage;    

    //The light this script acts upon
    private Light lt;
    private float startIntensity;
    private float startTime;

    float timeSinceSet;

    // Use this for initialization
    void Start()
    {
        // Stores the Inspector target, so Normalize can return to it after Dim.
        startIntensity = targetIntensity;
        lt = GetComponent<Light>();
        lt.intensity = 0;
        timeSinceSet = Time.time;
    }

    public void SetIntensity(float value, float inputDuration = 0)
    {
        targetIntensity = value;
        duration = inputDuration;

        timeSinceSet = Time.time;
    }

    public void Dim()
    {
        SetIntensity(0.5f, 0.25f);
    }

    public void Normalize()
    {
        SetIntensity(startIntensity, 0.25f);
    }

    void Update () {
       
        if (lt.intensity != targetIntensity)
        {
            if (duration > 0)
            {
                percentage = Mathf.Min(duration, Time.time - timeSinceSet) / duration;
                // This blends from the light's current intensity, not a fixed start. Each frame
                // moves it a growing share of the remaining gap.
                lt.intensity = lt.intensity * (1 - percentage) + targetIntensity * percentage; 
            }
            else
            {
                percentage = 1;
            }

            // With a duration of zero, percentage is set to 1 above, so this jumps straight to the
            // target.
            if (percentage > 0.99f)
            {
                percentage = 1;
                lt.intensity = targetIntensity;
            }
        }
    }
}
