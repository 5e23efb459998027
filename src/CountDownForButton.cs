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

	/// <summary>
	/// Calling this again restarts the count.
	/// </summary>
	public void StartCountdown() {
		startCountdownTime = Time.time;
		doingCowntDown = true;
		onCountDownStart.Invoke();
	}

	void Update () {

		if(doingCowntDown) {
			// The elapsed time is negative, so the floor drops one step almost at once. With
			// countFrom 5: 5 at 0 s, 4 at 0.3 s, and completion at just over 4 s.
			int result = countFrom + Mathf.FloorToInt(startCountdownTime-Time.time);
			if(result <= 0) {
				doingCowntDown = false;
				onCountDownComplete.Invoke();
			} else {
				countDisplay.text = result.ToString();
			}
		}
	}
}
