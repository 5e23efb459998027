/*
 * A pickup that starts shooting for duration seconds and announces it. Clearing speedModifier
 * makes later overlaps return at the guard.
 */
using UnityEngine;

public class ShootPickup : Obstacle {
	public int duration = 5;

	public override void OnPlayerCollission (GameObject playerObject) {
		if (speedModifier == null)
			return;

		AudioManager.instance.Points3.Play();
		ScoreIndicator.instance.FlashText(duration.ToString() + " sec - shooting", 1.0f);
		playerObject.GetComponent<PlayerShootEffect>().StartShooting(duration);
		speedModifier = null;
		GetComponent<PickupAnimation>().DoPickup();
	}
}
