/*
 * Keeps a UI Text showing the localized string for its identifier in the selected language. It
 * refreshes once at Start and again on each LocalStorage.onLanguageChanged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text))]
public class MultiLanguageText : MonoBehaviour {
	[SerializeField]
	private string identifier;
	private Text textComponent;

	private void Start () {
		textComponent = GetComponent<Text>();
		UpdateText();
		LocalStorage.onLanguageChanged += UpdateText;
	}

	private void UpdateText () {
		textComponent.text = LocalStorage.languageData.GetContentForLanguage(identifier, LocalStorage.data.selectedLanguageIndex);
	}

	private void OnDestroy () {
		// Unsubscribing stops the static event from calling into a destroyed component.
		if (LocalStorage.onLanguageChanged != null) {
			LocalStorage.onLanguageChanged -= UpdateText;
		}
	}
}
