/*
 * Moves a UI element sideways at speed units per second. When it passes the edge plus its own
 * width, it wraps to a fixed x on the far side.
 */
using UnityEngine;

public class CloudMovement : MonoBehaviour {

	public float speed;
	RectTransform rectTransform;
	Vector2 screenEdge;
	float margin;
	
	void Start () {
		RectTransform parentRect = transform.parent.gameObject.GetComponent<RectTransform>();
		RectTransform rect = GetComponent<RectTransform>();
		// Find In World Screen Size With Scale
		Vector2 absoluteSize = parentRect.sizeDelta;
		Vector2 worldScale = parentRect.localScale;
		Vector2 localScale = rect.localScale;
		margin = rect.sizeDelta.x;
		// The edge is the parent size times the parent's and this element's local scale. For
		// example, a width of 400 at scales 1 and 0.5 gives 200.
		screenEdge = new Vector2(absoluteSize.x * worldScale.x * localScale.x, absoluteSize.y * worldScale.y * localScale.y);
		rectTransform = GetComponent<RectTransform>();
	}
	
	void Update () {
		if(speed > 0) {
			if(rectTransform.position.x > screenEdge.x + margin) {
				rectTransform.position = new Vector2(-100, rectTransform.position.y);
				// Returning skips this frame's step, so a wrapped element starts moving again on
				// the next frame.
				return;
			}
		} else if (speed < 0) {	
			if(rectTransform.position.x < -margin) {
				rectTransform.position = new Vector2(550, rectTransform.position.y);
				return;
			}
		}
		rectTransform.position = new Vector2(rectTransform.position.x+(speed * Time.deltaTime), rectTransform.position.y);
	}
}
