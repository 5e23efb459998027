/*
 * Makes the attached Text bold italic when the saved selected language matches the configured id,
 * and normal otherwise. It reapplies this on every language change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursiveAndBoldOnLanguage : MonoBehaviour {
	
	Text text;
	[SerializeField] int languageIdToHighLightOn;

	void Start () {
		text = GetComponent<Text>();
		UpdateText();
		LocalStorage.onLanguageChanged += UpdateText;
	}

	void UpdateText() {

		// If the Text is gone, the handler unsubscribes itself instead of styling.
		if(text == null) {
			LocalStorage.onLanguageChanged -= UpdateText;
			return;
		}
		if(languageIdToHighLightOn == LocalStorage.data.selectedLanguageIndex) {
			text.fontStyle = FontStyle.BoldAndItalic;
		} else {
			text.fontStyle = FontStyle.Normal;
		}
	}
	
	void OnDestroy() {
		if(LocalStorage.onLanguageChanged != null)
			LocalStorage.onLanguageChanged -= UpdateText;
	}
}
