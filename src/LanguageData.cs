/*
 * Looks up a localised string by identifier in parallel arrays: language 1 reads french, and any
 * other id below 2 reads english.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "MultiLanguage", menuName = "MultiLanguage", order = -1)]
public class LanguageData : ScriptableObject {
	
	[Header("Language Content:")]
	[SerializeField]
	public string[] identifiers;
	[SerializeField]
	public string[] french;
	[SerializeField]
	public string[] english;

	private string[] languages = {"en", "fr"};


	public string GetContentForLanguage(string identifier, int languageId) {
		if (languageId >= languages.Length) {
			return "!! UNKNOWN_LANG !!";
		}

		int index = Array.IndexOf(identifiers, identifier);
		if (index > -1) {
			if (languageId == 1) {
				// Entries of one character or fewer count as empty and return a marked identifier
				// instead, and unknown identifiers return another marker.
				return (french[index]).Length > 1 ? french[index] : "FR_EMPTY_" + identifier;
			} else {
				return (english[index]).Length > 1 ? english[index] : "EN_EMPTY_" + identifier;
			}
		}

		return "NOT_FOUND_" + identifier;
	}
}
