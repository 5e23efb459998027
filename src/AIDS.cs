/*
 * Hides the target at once and shows it again the next time this component's Update runs.
 */
using UnityEngine;

public class AIDS : MonoBehaviour
{
    bool showOnNextUpdate = false;

    public GameObject target;

    public void IkBenEenAidsPatient() {
        target.SetActive(false);
        showOnNextUpdate = true;
    }

    void Update()
    {
        if(showOnNextUpdate == true) {
            target.SetActive(true);
            showOnNextUpdate = false;
        }
    }
}
