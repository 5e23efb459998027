/*
 * A pickup worth points: adds them to the score, flashes "+points", plays a sound, then stops
 * scrolling and animates away.
 */
using UnityEngine;

public class PointPickup : Obstacle {
	public float points;

	public override void OnPlayerCollission (GameObject playerObject) {
		if (speedModifier == null)
			return;

		ScoreCounter.instance.ManuallyAdd(points);
		ScoreIndicator.instance.FlashText("+" + points, 2f);
		AudioManager.instance.Points1.Play();
		speedModifier = null;

		GetComponent<PickupAnimation>().DoPickup();
	}
}
