/*
 * A pickup that shields the player for duration seconds and announces it. Clearing speedModifier
 * makes later overlaps return at the guard.
 */
using UnityEngine;

public class ShieldPickup : Obstacle {
	public float duration;

	public override void OnPlayerCollission (GameObject playerObject) {
		if (speedModifier == null)
			return;

		playerObject.GetComponent<PlayerShieldEffect>().StartShield(duration);
		AudioManager.instance.AssetShield.Play();
		ScoreIndicator.instance.FlashText(duration.ToString() + " sec - shield", 1.0f);
		speedModifier = null;
		GetComponent<PickupAnimation>().DoPickup();
	}
}
