/*
 * Forwards to LocalStorage.LogOut through a public instance method.
 */
using UnityEngine;

public class DoLogout : MonoBehaviour
{
    public void DoLogOut() {
		LocalStorage.LogOut();
	}
}
