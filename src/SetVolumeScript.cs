/*
 * Sets the slider from the stored volume on start, and passes slider changes back to LocalStorage.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetVolumeScript : MonoBehaviour {

	public Slider slider;
	
	// Use this for initialization
	void Start () {
		if (slider != null)
		{
			slider.value = LocalStorage.data.volume;
		}
	}
	
	public void SetVolume()
	{
		LocalStorage.UpdateVolumeFromSlider(slider.value);
	}
}
