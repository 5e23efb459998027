/*
 * Invokes the configured event list once, when this component starts.
 */
using UnityEngine;
using UnityEngine.Events;

public class DoOnStart : MonoBehaviour {
	public UnityEvent onStartEvents;
	void Start () {
		onStartEvents.Invoke();
	}
}
