/*
 * Turns off vsync on wake so the 60 fps target applies.
 */
using UnityEngine;

public class GameFramerate : MonoBehaviour {

	void Awake () {
		QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
	}

}
