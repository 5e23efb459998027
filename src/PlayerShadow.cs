/*
 * Copies the player's local position onto this object every frame, when a player is assigned.
 */
using UnityEngine;

public class PlayerShadow : MonoBehaviour {

	public GameObject playerObject;

	void Update () {
		if(playerObject != null) {
			transform.localPosition = playerObject.transform.localPosition;
		}
	}
}
