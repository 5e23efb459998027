/*
 * Fades a renderer's material alpha in and out. DoFadeInAndOut sets a fade-in start and a fade-out
 * start. Update turns the current time into an opacity, and SetOpacity applies it.
 */
using UnityEngine;

public class TextureFadeInFadeOut : MonoBehaviour {

	private Renderer cloudRenderer;
	private float opacity;
	private float fadeInTime;
	private float fadeOutTime;
	
	private float tweenTime = 1;

	// Use this for initialization
	void Start () 
	{
		cloudRenderer = gameObject.GetComponent<Renderer>();
		SetOpacity(opacity);
	}
	
	private void SetOpacity(float value)
	{
		opacity = value;
		
		// At zero opacity the renderer is disabled instead of drawn transparent.
		if (opacity == 0)
		{
			cloudRenderer.enabled = false;
		}
		else
		{
			cloudRenderer.enabled = true;
			cloudRenderer.material.color = new Color(cloudRenderer.material.color.r, cloudRenderer.material.color.g, cloudRenderer.material.color.b, value);
		}
	}

	public void DoFadeInAndOut(float duration)
	{
		fadeInTime = Time.time;
		// The fade-out ends exactly at duration. For example, duration 5 at time 10 fades in over
		// 10–11, then fades out over 14–15.
		fadeOutTime = Time.time + duration - tweenTime;
	}

	// Update is called once per frame
	void Update () 
	{
		if (Time.time > fadeOutTime)
		{
			opacity = Mathf.Max(0, (fadeOutTime + tweenTime - Time.time) / tweenTime);
		}
		else if (Time.time > fadeInTime)
		{
			// From fadeInTime, opacity rises 0→1 over tweenTime, then stays capped at 1 until
			// fadeOutTime.
			opacity = Mathf.Min(1, 1 - (fadeInTime + tweenTime - Time.time) / tweenTime);
		}
		else if (Time.time > fadeInTime + tweenTime && Time.time < fadeOutTime)
		{
			opacity = 1;
		}
		
		SetOpacity(opacity);
	}
}
