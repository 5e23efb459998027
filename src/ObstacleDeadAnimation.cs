/*
 * Removes an obstacle in one of two ways. DoBouncedAnimation sends it flying from the hit point
 * along a direction while it fades. DoBulletHitAnimation swaps it at once for a spawned effect.
 */
using UnityEngine;

public class ObstacleDeadAnimation : MonoBehaviour {

	[HideInInspector]
	public bool isDying;
	public float deadSpeed = 1.0f;
	public float fadeOutDistance = 4.0f;

	[SerializeField]
	private GameObject deadAnimation;

	private float timeOfDead;
	private Vector2 placeOfDead;
	private Vector2 deadDirection;
	private Material obstacleMaterial;

	public void DoBouncedAnimation (Vector2 inputDeadDirection) {
		isDying = true;
		timeOfDead = Time.time;
		placeOfDead = transform.position;
		deadDirection = inputDeadDirection;
		// Reading .material gives this renderer its own material instance, so the fade doesn't
		// touch other obstacles.
		obstacleMaterial = GetComponent<Renderer>().material;
	}

	public void DoBulletHitAnimation () {
		// The effect takes the obstacle's position, rotation and parent.
		Instantiate(deadAnimation, transform.position, transform.rotation, transform.parent);
		Destroy(gameObject);
	}

	private void Update () {

		if(isDying == true)
		{
			// tweenValue is the distance travelled. With deadSpeed 1 and fadeOutDistance 4, the
			// object moves 4 units in 4 seconds while alpha falls from 1 to 0, and is then
			// destroyed.
			float tweenValue = deadSpeed * (Time.time - timeOfDead);
			float colorAnimationValue = (tweenValue / fadeOutDistance);
			
			if(tweenValue > fadeOutDistance)
			{
				Destroy(gameObject);
			}
			else
			{
				obstacleMaterial.color = new Color(obstacleMaterial.color.r, obstacleMaterial.color.g, obstacleMaterial.color.b, 1 - colorAnimationValue);
				transform.position = new Vector2(placeOfDead.x + deadDirection.x * tweenValue, placeOfDead.y + deadDirection.y * tweenValue);
			}
		}
	}
}
