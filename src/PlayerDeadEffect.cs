/*
 * Runs the player's death. Flash brightens the light quickly; once LightFadeIn reports full,
 * Update dims it slowly, pauses the game through the speed modifier and raises onDead. After
 * BadObstacle sets speedModifier, the player also scrolls down with the world and is destroyed
 * below y = -7.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerDeadEffect : MonoBehaviour {
	[HideInInspector]
	public SpeedModifier speedModifier;
	public GameObject lightFadeInObject;
	private LightFadeIn lightFadeInScript;
	private bool isFlashing = false;

	public UnityEvent onDead;

	// Use this for initialization
	private void Start () {
		lightFadeInScript = lightFadeInObject.GetComponent<LightFadeIn>();
	}

	public void Flash () {
		// Ignores Flash calls while a flash is already running.
		if (isFlashing)
			return;

		isFlashing = true;
		lightFadeInScript.SetIntensity(3.0f, 0.05f);
	}

	private void Update () {
		if (isFlashing && lightFadeInScript.percentage == 1.0f) {
			lightFadeInScript.SetIntensity(0.01f, 3.0f);
			isFlashing = false;
			speedModifier.Pause();
			onDead.Invoke();
		}

		if (speedModifier == null) {
			return;
		}

		// Unlike Obstacle, this scroll leaves out the slow-motion factor.
		transform.position = new Vector2(transform.position.x, transform.position.y - speedModifier.speed * Time.smoothDeltaTime);
		if (transform.position.y <= -7) {
			Destroy(gameObject);
		}
	}
}
