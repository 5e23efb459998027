/*
 * A pickup that puts the shared speed modifier into slow motion for duration seconds. Clearing its
 * own reference stops further triggers.
 */
using UnityEngine;

public class SlowMotionPickup : Obstacle {
	public float duration;

	public override void OnPlayerCollission (GameObject playerObject) {
		if (speedModifier == null)
			return;

		speedModifier.DoSlowMotion(duration);
		AudioManager.instance.assetSlow.Play();
		ScoreIndicator.instance.FlashText(duration.ToString() + " sec - slowmotion", 1.0f);
		speedModifier = null;
		GetComponent<PickupAnimation>().DoPickup();
	}
}
