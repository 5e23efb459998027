using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A very simple script that works with open scene object classes to make Loadscene calls on the Scene manager.
/// </summary>
public class OpenScene : MonoBehaviour
{
    public void DoOpenScene(string sceneToOpen)
    {
        // The scene must be in the build settings. It replaces the currently loaded scenes.
        SceneManager.LoadScene(sceneToOpen);
    }
}
