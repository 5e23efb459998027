/*
 * Shows a countdown in a Text once StartCountdown is called. It fires one event when the countdown
 * starts and another once the whole seconds elapsed reach countFrom.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CountDownForButton : MonoBehaviour {

	public int countFrom = 5;
	public UnityEvent onCountDownStart;
	public UnityEvent onCountDownComplete;
	public Text countDisplay;

	float startCountdownTime;
	bool doingCowntDown = false;

	void Start () {
		
	}

	public void StartCountdown() {
		startCountdownTime = Time.time;
		doingCowntDown = true;
		onCountDownStart.Invoke();
	}

	void Update () {

		if(doingCowntDown) {
			// With countFrom 5: 5 for the first second, then 4, 3, 2, 1, and completion at 5 s.
			int result = countFrom - Mathf.FloorToInt(Time.time - startCountdownTime);
			// On completion the last digit stays on screen, because the text is only written while
			// the result is positive.
			if(result <= 0) {
				doingCowntDown = false;
				onCountDownComplete.Invoke();
			} else {
				countDisplay.text = result.ToString();
			}
		}
	}
}
