/*
 * An obstacle that either ends the run or is knocked away when it touches the player. An
 * unprotected player (not shielded, not floating, not already dying) gets the death sequence. A
 * shielded player who is not floating bounces it upward for 25 points. A floating player passes
 * through it.
 */
using UnityEngine;

public class BadObstacle: Obstacle {
	public override void OnPlayerCollission (GameObject playerObject) {
		// Returns once speedModifier has been cleared, as the shield branch below does.
		if (speedModifier == null)
			return;

		var deadEffect = playerObject.GetComponent<PlayerDeadEffect>();

		// A null deadEffect.speedModifier means the player is not already dying, and setting it
		// below makes this branch run once.
		if (!playerObject.GetComponent<PlayerShieldEffect>().isShielded && !playerObject.GetComponent<PlayerFloatEffect>().isFloating && deadEffect.speedModifier == null) {
			AudioManager.instance.GameOver.Play();
			playerObject.GetComponent<PlayerLerpMovement>().isMoving = false;
			playerObject.GetComponent<PlayerMovement>().inputAllowed = false;
			deadEffect.speedModifier = speedModifier;
			deadEffect.Flash();
		} else if (playerObject.GetComponent<PlayerShieldEffect>().isShielded && !playerObject.GetComponent<PlayerFloatEffect>().isFloating) {
			// Clearing speedModifier stops Obstacle.Update from moving and hit-testing this
			// object, so ObstacleDeadAnimation moves it from here on.
			speedModifier = null;

			ScoreCounter.instance.ManuallyAdd(25f);
			ScoreIndicator.instance.FlashText("+25", 1f);

			GetComponent<ObstacleDeadAnimation>().DoBouncedAnimation(Vector2.up);

			AudioManager.instance.ButtonSound.Play();

		}
	}
}
