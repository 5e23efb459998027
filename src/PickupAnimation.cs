using UnityEngine;

public class PickupAnimation : MonoBehaviour {

	[HideInInspector]
	public bool pickedUp;
	public float pickupSpeed = 1.0f;
	private float pickupTime;

	public void DoPickup () {
		pickedUp = true;
		pickupTime = Time.time;

		GetComponent<TextureFlipper>().fadeSpeed *= 2;
	}

	private void Update () {
		if (pickedUp == true) {
			// The per-frame rise grows with the time since the pickup, scaled by pickupSpeed.
			transform.position = new Vector2(transform.position.x, transform.position.y + (pickupSpeed * (Time.time - pickupTime)));
		}

		// Destroys the object once it leaves the band from -14 to 14.
		if (transform.position.y > 14.0f || transform.position.y < -14.0f) {
			Destroy(gameObject);
		}
	}
}
