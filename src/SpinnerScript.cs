using UnityEngine;
using UnityEngine.UI;

/* This script will fade the bg sun in and out, and
 * rotate the attached game object in time with the
 * internal clock. This is most useful for loading
 * indicators.
 */

public class SpinnerScript : MonoBehaviour {

	public float fadeInTime;
	public float spinSpeed;
	
	private Image myRenderer;
	private Color startColor;
	private float startOpacity;
	
	private bool isSpinning;
	private float spinStartTime;
	private float spinStopTime;

	// Use this for initialization
	void Start () {
		myRenderer = GetComponent<Image>();
		// The starting alpha is kept as the full opacity that both fades reach.
		startColor = myRenderer.color;
		startOpacity = startColor.a;
	}

	public void StartSpin()
	{
		isSpinning = true;
		spinStartTime = Time.time;
	}
	
	public void StopSpin()
	{
		isSpinning = false;
		spinStopTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (isSpinning)
		{
			// Spin
			transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + Time.deltaTime * spinSpeed);
		
			// Fade in
			myRenderer.enabled = true;

			// Ramps from 0 to startOpacity over fadeInTime. For example, 0.5 seconds and opacity
			// 0.8 give 0.4 after 0.25 seconds.
			if ((spinStartTime + fadeInTime) > Time.time)
			{
				float alpha = ((Time.time - spinStartTime)/fadeInTime) * startOpacity;
				Color tempColor = startColor;
				tempColor.a = alpha;
				myRenderer.color = tempColor;
			}
			else if (myRenderer.color.a != startOpacity)
			{
				myRenderer.color = startColor;
			}
		}
		else if ((spinStopTime + fadeInTime) > Time.time)
		{
			// Fade out
			float alpha = (1-(Time.time - spinStopTime)/fadeInTime) * startOpacity;
			Color tempColor = startColor;
			tempColor.a = alpha;
			myRenderer.color = tempColor;			
		}
		else if (myRenderer.enabled == true)
		{
			// Disabled only after the fade-out ends.
			myRenderer.enabled = false;
		}
	}
}
