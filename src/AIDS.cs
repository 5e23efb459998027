using UnityEngine;

public class AIDS : MonoBehaviour
{
    bool henk = false;

    public GameObject target;

    /// <summary>
    /// Hides target now; Update shows it again on the next frame.
    /// </summary>
    public void IkBenEenAidsPatient() {
        target.SetActive(false);
        henk = true;
    }

    void Update()
    {
        if(henk == true) {
            target.SetActive(true);
            henk = false;
        }
    }
}
