/*
 * A pickup that starts or extends the player's float, announces "airtime" and then stops scrolling
 * to play its pickup animation.
 */
using UnityEngine;

public class JumpPickup : Obstacle {
	public override void OnPlayerCollission (GameObject playerObject) {
		playerObject.GetComponent<PlayerFloatEffect>().StartFloat();
		AudioManager.instance.AssetFly.Play();
		ScoreIndicator.instance.FlashText("airtime", 2f);
		speedModifier = null;
		GetComponent<PickupAnimation>().DoPickup();
	}
}
