/*
 * Slides a UI element from its starting position along popDirection and back. DoPopIn, DoPopOut
 * and Toggle set a target and a start time. Update eases percentage toward that target after delay
 * seconds, over popDuration.
 */
using UnityEngine;

public class PopinMovement : MonoBehaviour {

	public float delay = 1;
	
	public Vector2 popDirection;
	public float popMarginPercentage;
	public float popDuration;
	
	public bool startOpen;
	
	private Vector2 popDistance;
	private float percentage;
	[SerializeField]
	private float targetPercentage;

	private Vector2 startPosition;
	/// <summary>
	/// This far-past start makes the Update call in Start finish at once. The elapsed ratio clamps
	/// to 1, so a startOpen element appears already open.
	/// </summary>
	private float popTimeStart = -999;
	
	// Use this for initialization
	void Start () {
		Vector2 parentScale = gameObject.transform.parent.gameObject.GetComponent<RectTransform>().localScale;
		Vector2 rectSize = gameObject.GetComponent<RectTransform>().sizeDelta;
		// The distance is the rect size times the parent scale, plus a popMarginPercentage share
		// of it.
		popDistance = new Vector2(rectSize.y*parentScale.y* (popMarginPercentage+1), rectSize.x*parentScale.x* (popMarginPercentage+1));
		startPosition = gameObject.transform.position;

		if (startOpen)
		{
			targetPercentage=1;
			Update();
		}
	}
	
	public void DoPopIn()
	{
		// A pop only starts from fully closed (or, in DoPopOut, fully open), so calls made
		// mid-animation are ignored.
		if (percentage==0)
		{
			popTimeStart = Time.time;
			targetPercentage = 1;
		}
	}
	
	public void DoPopOut()
	{
		if (percentage==1)
		{
			popTimeStart = Time.time;
			targetPercentage = 0;
		}
	}

	public void Toggle()
	{
		if (percentage == 0)
		{
			DoPopIn();
		}
		else
		{
			DoPopOut();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (percentage != targetPercentage) 
		{
			if (percentage > targetPercentage) 
			{
				// While closing, the ratio runs from 0 to 1, so percentage falls from 1 to 0.
				// Before the delay passes, the ratio clamps to 0 and the element stays open.
				percentage = 1-Mathf.Clamp((Time.time - popTimeStart-delay) / popDuration, targetPercentage, 1);
			}
			else if (percentage < targetPercentage)
			{
				percentage = Mathf.Clamp((Time.time - popTimeStart-delay) / popDuration, 0, targetPercentage);
			}

			// Cubing first slows the start. For example, percentage 0.5 gives 0.125, sin(0.196) ≈
			// 0.195, so halfway through time it is about a fifth of the way.
			float easedPercentage = Mathf.Sin((percentage*percentage*percentage)*Mathf.PI*0.5f);
			gameObject.transform.position = new Vector2(startPosition.x + easedPercentage * (popDirection.x * popDistance.x),
																startPosition.y + easedPercentage * (popDirection.y * popDistance.y));
		}
	}
}
