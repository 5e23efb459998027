/*
 * Spawns a bullet at this position every shootDelay seconds while a timed shooting period runs. In
 * the last second the delay doubles once, and shooting stops at the end time.
 */
using UnityEngine;

public class PlayerShootEffect : MonoBehaviour {

	float baseShootDelay;
	public float shootTimeLimit = 10;
	public float shootDelay = .25f;
	public float timeSinceLastShot;
	[HideInInspector]
	public bool isShooting;
	float shootingEndTime;
	bool isEnding;

	[SerializeField]
	GameObject bulletPrefab;
	
	void Start () {
		baseShootDelay = shootDelay;
	}

	/// <summary>
	/// A restart sets the end time to now plus duration instead of extending it, and restores the
	/// base delay.
	/// </summary>
	public void StartShooting(int duration = 5) {
		isShooting = true;
		isEnding = false;
		shootingEndTime = Time.time + duration;
		shootDelay = baseShootDelay;
	}

	void Shoot() {
	  	GameObject bullet = Instantiate(bulletPrefab);
	  	bullet.transform.position = transform.position;
	}

	void Update () {
		if(!isShooting) {
			return;
		}

		timeSinceLastShot += Time.deltaTime;
		if(timeSinceLastShot > shootDelay) {
			timeSinceLastShot = 0;
			Shoot();
		}

		if(Time.time > shootingEndTime-1 && Time.time < shootingEndTime && !isEnding) {
			isEnding = true;
			shootDelay = baseShootDelay * 2;
		} else if (Time.time > shootingEndTime) {
			isShooting = false;
		}
	}
}
