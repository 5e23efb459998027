using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A very basic script to fade in a raw image. Used to fade in menu toons near academy games menu
/// </summary>
public class FadeInRawImage : MonoBehaviour
{
    public RawImage rawImageToFadeIn;

    private Color workingColor;
    private float startTime;
    private bool fadedIn;

    public float fadeInDuration = 2f;

    // Start is called before the first frame update
    void Start()
    {
        startTime = Time.time;

        workingColor = rawImageToFadeIn.color;
    }

    // Update is called once per frame
    void Update()
    {
        if(!fadedIn)
        {
            // Fraction of fadeInDuration elapsed, capped at 1. For example, 1s into a 2s fade
            // gives 0.5.
            float alpha = Mathf.Min((Time.time - startTime) / fadeInDuration, 1);

            workingColor.a = alpha;
            // RGB follow alpha, so the image also brightens from black to white. The original tint
            // is not kept.
            workingColor.r = alpha;
            workingColor.g = alpha;
            workingColor.b = alpha;

            rawImageToFadeIn.color = workingColor;

            // Once fully shown, the colour is no longer written each frame.
            if(alpha >= 1)
            {
                fadedIn = true;
            }
        }
    }
}
