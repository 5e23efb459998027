/*
 * Makes the player look as if floating by shrinking the ground layer, and gives the player sprite
 * and its clone a steady pulse. A float ramps the ground's scale divisor from 1 up to floatHeight
 * over floatTweenLength seconds. It holds there until floatDuration has passed since the last
 * StartFloat, then ramps back down over the same time. Clouds cycle while rising and holding.
 * BadObstacle reads isFloating to let the player pass through.
 */
using UnityEngine;

public class PlayerFloatEffect : MonoBehaviour {
	public GameObject speedModifierObject;
	public GameObject cloudsObject;
	public GameObject groundLayer;

	private SpeedModifier speedModifier;
	private GameObjectCycler cloudsCycler;
	private GameObject sprite;
	private GameObject clone;

	private Vector3 baseScale;
	private Vector3 playerBaseScale;

	[HideInInspector]
	public bool isFloating;
	private bool isDescending = false;
	private bool isAtFloatHeight = false;
	private float floatStartTime = 0.0f;
	private float floatEndTime = 0.0f;
	public float floatDuration = 5.0f;
	public float floatHeight = 2.0f;
	public float floatSpeedModifier = 0.5f;
	public float floatAmplitude = 0.04f;

	private float floatTweenLength = 0.5f;

	private void Start () {
		speedModifier = speedModifierObject.GetComponent<SpeedModifier>();
		cloudsCycler = cloudsObject.GetComponent<GameObjectCycler>();
		// Child 0 is treated as the sprite and child 1 as its clone.
		sprite = gameObject.transform.GetChild(0).gameObject;
		clone = gameObject.transform.GetChild(1).gameObject;

		playerBaseScale = sprite.transform.localScale;
		baseScale = groundLayer.transform.localScale;
	}

	public void StartFloat () {
		floatStartTime = Time.time;
		if (isFloating) {
			// If we already are floating, the new start time extends the float
			return;
		}

		isFloating = true;
		isAtFloatHeight = false;
		cloudsCycler.cyclingEnabled = true;
	}

	private void Update () {
		float floatModifier = 1.0f;
		// Once the hold ends, floatEndTime lies in the future and isDescending keeps this branch
		// running until the ramp reaches 1.
		if (floatEndTime > Time.time || isDescending) {
			cloudsCycler.cyclingEnabled = false;
			isDescending = true;
			// With floatHeight 2, the modifier is 2 when 0.5 s remain, 1.5 at 0.25 s and 1 at the
			// end, which closes the float.
			floatModifier = 1.0f + (Mathf.Max(0.0f, (floatEndTime - Time.time) / floatTweenLength) * (floatHeight - 1.0f));
			if (floatModifier <= 1.0f) {
				floatModifier = 1.0f;
				isFloating = false;
				isAtFloatHeight = false;
				isDescending = false;
			}

		} else if (isFloating && !isAtFloatHeight) {
			// With floatHeight 2, the modifier is 1.5 at 0.25 s after the start and reaches 2 at
			// 0.5 s.
			floatModifier = 1.0f + (Mathf.Min(1.0f, (Time.time - floatStartTime) / floatTweenLength) * (floatHeight - 1.0f));
			if (floatModifier >= floatHeight) {
				floatModifier = floatHeight;
				isAtFloatHeight = true;
			}
		} else if (isFloating && isAtFloatHeight) {
			floatModifier = floatHeight;
			// Each StartFloat resets floatStartTime, so a new jump pickup during the hold restarts
			// the floatDuration count.
			if (Time.time > floatStartTime + floatDuration) {
				floatEndTime = Time.time + floatTweenLength;
			}
		}

		// Dividing by the modifier shrinks the ground; at floatHeight 2 it is half size.
		groundLayer.transform.localScale = new Vector3(baseScale.x / floatModifier, baseScale.y / floatModifier, baseScale.z / floatModifier);
		// The sine plus pi/2 stays positive, so the pulse only ever enlarges the sprite, by
		// roughly 0.02 to 0.10 at amplitude 0.04.
		float scaleModifier = 1.0f + (Mathf.Sin(Time.timeSinceLevelLoad * speedModifier.speed * floatSpeedModifier) + Mathf.PI * 0.5f) * floatAmplitude;

		// Both sprite and clone get the same pulsed scale; its rate is speedModifier.speed times
		// floatSpeedModifier, so it speeds up with the game.
		Vector3 scaleModified = new Vector3(playerBaseScale.x * scaleModifier, playerBaseScale.y * scaleModifier, playerBaseScale.z * scaleModifier);

		sprite.transform.localScale = scaleModified;
		clone.transform.localScale = scaleModified;
	}
}
