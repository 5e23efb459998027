using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A simple script to help make error highlights, where it currently have a simple tweening function where it fades in and off for the highlighted object.
/// </summary>
public class ErrorHighLight : MonoBehaviour
{
    /// <summary>
    /// The image used to highlight the error
    /// </summary>
    public Image errorImage;

    /// <summary>
    /// Starts at 0, so Start hides the image until DoFadeInAndOut is first called.
    /// </summary>
    private float opacity;
    private float fadeInTime;
    private float fadeOutTime;

    /// <summary>
    /// Determines how long the fade in and fade out will take
    /// </summary>
    public float tweenTime = 1f;

    // Start is called before the first frame update
    void Start()
    {
        SetOpacity(opacity);
    }

    /// <summary>
    /// Set the opacity/alpha value for the error image.
    /// </summary>
    /// <param name="value">Value between 0 and 1, where 0 is fully transparent and 1 is fully opaque.</param>
    private void SetOpacity(float value)
    {
        opacity = value;

        // Exact zero disables the image rather than drawing it fully transparent. The Max clamp in
        // Update produces that zero once the fade-out ends.
        if(opacity == 0)
        {
            errorImage.enabled = false;
        } else
        {
            errorImage.enabled = true;

            errorImage.color = new Color(errorImage.color.r, errorImage.color.g, errorImage.color.b, value);
        }
    }

    /// <summary>
    /// Call this function to start the fading in and out process for the error image
    /// </summary>
    /// <param name="duration">the duration of how long it will highlight for (will also take fade in and fade out into account here)</param>
    public void DoFadeInAndOut(float duration)
    {
        fadeInTime = Time.time;
        // The fade-out is placed so it ends exactly at duration. For example, duration 3 and
        // tweenTime 1 called at t=10 gives fade-in 10–11, full opacity until 12, and fade-out
        // 12–13.
        fadeOutTime = Time.time + duration - tweenTime;
    }

    /// <summary>
    /// Unity Update function that is called every frame.
    /// </summary>
    private void Update()
    {
        // Both times are 0 until the first call, which keeps the component idle.
        if(fadeInTime == fadeOutTime)
        {
            return;
        }

        if(Time.time > fadeOutTime)
        {
            // Falls linearly from 1 to 0 over tweenTime. For example, 0.25s past fadeOutTime with
            // tweenTime 1 gives 0.75. Max holds it at 0 afterwards.
            opacity = Mathf.Max(0, (fadeOutTime + tweenTime - Time.time) / tweenTime );
        } else if(Time.time > fadeInTime)
        {
            // Rises from 0 to 1 over tweenTime. Min caps it at 1 for the time between the fades.
            opacity = Mathf.Min(1, 1 - ((fadeInTime + tweenTime - Time.time) / tweenTime));
        } else if (Time.time > fadeInTime + tweenTime && Time.time < fadeOutTime)
        {
            opacity = 1;
        }

        SetOpacity(opacity);
    }
}
