using UnityEngine;

public class TextureFlipper : MonoBehaviour {

	public float fadeSpeed;
	private float baseXScale;

	// Use this for initialization
	void Start () {
		baseXScale = transform.localScale.x;
	}
	
	// Update is called once per frame
	void Update () {
		// X scale swings between +base and -base, mirroring through zero every π/fadeSpeed
		// seconds. Y and Z stay 1.
		transform.localScale = new Vector3(Mathf.Sin(Time.timeSinceLevelLoad*fadeSpeed)*baseXScale, 1, 1);
	}
}
