/*
 * Moves the object in a straight line to a target at a constant speed, scaled by a shared speed
 * modifier, and tilts its first two children toward the direction of travel. MovementTo ignores
 * new targets while a move runs. Update sets progress to distance covered over total distance.
 * Once idle, it eases the first child's tilt back toward zero.
 */
using UnityEngine;

public class PlayerLerpMovement : MonoBehaviour {

	public float speed;
	[HideInInspector]
	public bool isMoving;
	Vector2 startMarker;
	Vector2 endMarker;
	float startTime;
	float journeyLength;
	public GameObject speedModifierObject;
	SpeedModifier speedModifier;
	GameObject sprite;
	GameObject clone;
	public float maxAngle = 50;

	void Start () {
		speedModifier = speedModifierObject.GetComponent<SpeedModifier>();
		sprite = transform.gameObject.transform.GetChild(0).gameObject;
		clone = transform.gameObject.transform.GetChild(1).gameObject;
	}

	/// <summary>
	/// A newSpeed of 0 keeps the current speed. Progress is recomputed from the start time every
	/// frame, so a change in the modifier's speed shifts the position at once.
	/// </summary>
	public void MovementTo(Vector3 targetMarker, float newSpeed = 0) {
		if(!isMoving) {
			isMoving = true;
			if(newSpeed != 0) {
				speed = newSpeed;
			}
			startTime = Time.time;
			endMarker = targetMarker;
			startMarker = gameObject.transform.position;
			journeyLength = Vector2.Distance(startMarker, endMarker);
		}
	}

	void Update () {
		if(isMoving) {
			float distCovered = (Time.time - startTime) * speed * speedModifier.speed;
			float fracJourney = distCovered / journeyLength;

			// Vector3.Lerp clamps the fraction, so the last frame lands exactly on the target.
			if (fracJourney > 1) {
				isMoving = false;
			}
			if(fracJourney > 0) {
				gameObject.transform.position = Vector3.Lerp(startMarker, endMarker, fracJourney);
				if(startMarker.x > endMarker.x) {
					sprite.transform.localEulerAngles = new Vector3(0, maxAngle, maxAngle * .33f);
					clone.transform.localEulerAngles = new Vector3(0, maxAngle, maxAngle * .33f);
				} else if(startMarker.x < endMarker.x) {
					// With maxAngle 50, y is 310 and z is 360 - 16.5 = 343.5, since only maxAngle
					// is multiplied by 0.33.
					sprite.transform.localEulerAngles = new Vector3(0, 360-maxAngle, 360-maxAngle * .33f);
					clone.transform.localEulerAngles = new Vector3(0, 360-maxAngle, 360-maxAngle * .33f);
				}
			}
		} else {
			if(sprite.transform.localEulerAngles.y == 0) {
				return;
			}
			// Angles above 180 grow by 1% per frame toward 360, and angles below 180 shrink by 1%
			// toward 0. Within 0.1 degree of either end, both children snap to zero.
			if(sprite.transform.localEulerAngles.y > 180) {
				sprite.transform.localEulerAngles = new Vector3(0, sprite.transform.localEulerAngles.y * 1.01f, sprite.transform.localEulerAngles.z * 1.01f);
			} else if (sprite.transform.localEulerAngles.y < 180) {
				sprite.transform.localEulerAngles = new Vector3(0, sprite.transform.localEulerAngles.y * 0.99f, sprite.transform.localEulerAngles.z * 0.99f);
			}
			if(sprite.transform.localEulerAngles.y < .1f || sprite.transform.localEulerAngles.y > 359.9f) {
				sprite.transform.localEulerAngles = clone.transform.localEulerAngles = Vector3.zero;
			}
		}
	}
}
