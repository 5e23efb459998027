using UnityEngine;

/// <summary>
/// a very basic script that is made to open an URL from buttons.
/// </summary>
public class OpenUrl : MonoBehaviour
{
    public void DoOpenUrl(string urlToOpen)
    {
        // The URL is handed to the platform's default handler, usually the browser.
        Application.OpenURL(urlToOpen);
    }
}
