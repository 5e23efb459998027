/*
 * Runs a timed shield. StartShield enables a child cycler, sets full opacity and extends the end
 * time, capped at shieldTimeLimit from now. In the final second Update pulses the opacity with a
 * cosine. After the end it disables cycling and sets the opacity to zero.
 */
using UnityEngine;

public class PlayerShieldEffect : MonoBehaviour {

	public GameObject shieldCyclerObject;
	public float opacityDelta;
	public float fadeSpeed;

	[HideInInspector]
	public bool isShielded;
	float shieldEndTime;
	public float shieldTimeLimit = 10;
	GameObjectChildrenCycler shieldCycler;
	
	void Start () {
		shieldCycler = shieldCyclerObject.GetComponent<GameObjectChildrenCycler>();
	}

	public void StartShield(float duration) {
		isShielded = true;
		shieldCycler.cyclingEnabled = true;
		SetOpacity(1);
		// An expired end time is reset to now, so the added duration counts from now. For example,
		// 4 s left plus 10 gives 14, which the default limit caps at 10.
		if(shieldEndTime < Time.time) {
			shieldEndTime = Time.time;
		}
		shieldEndTime += duration;

		if(shieldEndTime > Time.time + shieldTimeLimit) {
			shieldEndTime = Time.time + shieldTimeLimit;
		}
	}

	void SetOpacity(float value) {
		for(int i = 0; i < shieldCycler.cycledGameObjects.spawnableObjects.Length; i++) {
			Renderer renderer = shieldCycler.cycledGameObjects.spawnableObjects[i].GetComponent<Renderer>();
			renderer.enabled = true;
			renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, value);
		}
	}

	void Update () {
		if(Input.GetKeyUp(KeyCode.Space)) {
			StartShield(10);
			shieldCycler.cyclingEnabled = true;
		}

		if(!isShielded) {
			return;
		}

		if(Time.time > shieldEndTime-1 && Time.time < shieldEndTime) {
			SetOpacity(1-(Mathf.Abs(Mathf.Cos((Time.time-shieldEndTime)*fadeSpeed)) * opacityDelta));
		} else if (Time.time > shieldEndTime) {
			isShielded = false;
			shieldCycler.cyclingEnabled = false;
			SetOpacity(0);
		}
	}
}
