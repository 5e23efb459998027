/*
 * The base for everything that scrolls down the columns. While it holds a SpeedModifier, it moves
 * down each frame by speed times slow-motion factor, is destroyed below y = -7, and hit-tests its
 * box against the player's box. On overlap it calls the subclass's OnPlayerCollission. Spawners
 * call InitPlayerObject and set speedModifier; clearing speedModifier freezes the object and ends
 * hit-testing.
 */
using UnityEngine;

public abstract class Obstacle : MonoBehaviour {
	[HideInInspector]
	public SpeedModifier speedModifier;
	private BoxCollider2D playerHitbox;
	private BoxCollider2D obstacleHitBox;

	[HideInInspector]
	public GameObject playerObject;

	private void InitHitBox () {
		obstacleHitBox = GetComponent<BoxCollider2D>();
	}

	public void InitPlayerObject (GameObject gameObj) {
		if (gameObj == null)
			return;

		// The first BoxCollider2D found on the player or its children serves as the player's
		// hitbox.
		playerHitbox = gameObj.GetComponentInChildren<BoxCollider2D>();
		playerObject = gameObj;

		InitHitBox();
	}

	private void Update () {
		if (speedModifier == null) {
			return;
		}

		transform.position = new Vector2(transform.position.x, transform.position.y - speedModifier.speed * speedModifier.slowMotionFactor * Time.smoothDeltaTime);
		if (transform.position.y <= -7) {
			Destroy(gameObject);
		}

		if (playerHitbox == null)
			return;

		// Mod for if object is above the player, we don't need to do a Bounds intersection
		if (transform.position.y < playerHitbox.transform.position.y + 1.0f) {
			// This fires on every overlapping frame, so subclasses must ignore repeat calls, for
			// example by clearing speedModifier.
			if (obstacleHitBox.bounds.Intersects(playerHitbox.bounds)) {
				OnPlayerCollission(playerObject);
			}
		}
	}

	public abstract void OnPlayerCollission (GameObject playerObject);
}
