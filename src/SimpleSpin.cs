using UnityEngine;
using UnityEngine.UI;

/* This script will rotate the attached game object in time with
 * the internal clock. This is most useful for loading indicators.
 */

public class SimpleSpin : MonoBehaviour {

	public float spinSpeed;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame adds its share of spinSpeed, in degrees per second.
		transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + Time.deltaTime * spinSpeed);
	}
}
