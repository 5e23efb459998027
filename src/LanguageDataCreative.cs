/*
 * An asset that holds parallel per-entry arrays of titles, descriptions and media paths in French
 * and English, and hands the entries out one at a time in shuffled order. Awake builds a shuffled
 * permutation of the entry indexes. Each GetNextCreative call moves one step through that
 * permutation, wrapping at the end, and picks the language fields for that entry. It then loads
 * the media named by the path from Resources, as a VideoClip for .mp4 or as a Sprite otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[CreateAssetMenu (fileName = "MultiLanguage", menuName = "MultiLanguageCreative", order = -1)]
public class LanguageDataCreative : ScriptableObject {
	[Header ("Language Content:")]
	[SerializeField] public int[] ids;
	[SerializeField] public string[] frenchTitles;
	[SerializeField] public string[] englishTitles;

	[SerializeField] public string[] frenchDescriptions;
	[SerializeField] public string[] englishDescriptions;

	[SerializeField] public string[] frenchMediaPaths;
	[SerializeField] public string[] englishMediaPaths;

	/// <summary>
	/// A shuffled permutation of 0..ids.Length-1, built by GenerateRandomIndexes.
	/// </summary>
	private int[] randomIndexes;
	private int currentIndex;
	/// <summary>
	/// The position within randomIndexes of the entry last handed out.
	/// </summary>
	private int randomIndex;

	/// <summary>
	/// A position in this array is the languageId that GetNextCreative accepts; only its length is
	/// read.
	/// </summary>
	string[] languages = new string[2] { "en", "fr" };

	private void Awake () {
		GenerateRandomIndexes();
	}

	public CreativeData GetNextCreative (int languageId) {
		// The position is incremented before use, so the first call reads position 1; with 3
		// entries the positions run 1, 2, 0, 1, …
		randomIndex++;
		if(randomIndex >= randomIndexes.Length) {
			randomIndex = 0;
		}
		currentIndex = randomIndexes[randomIndex];

		CreativeData currentCreative = GetEmptyCreative();

		var currentPath = string.Empty;
		// An unknown language id returns the empty creative, but the position has already
		// advanced.
		if (languageId >= languages.Length) {
			Debug.Log("No Language found for ID" + languageId);
			return currentCreative;
		}

		// Paths of four characters or fewer count as absent. French is used only for id 1 when a
		// French path exists; otherwise English is tried.
		if (languageId == 1 && frenchMediaPaths[currentIndex].Length > 4) {
			currentPath = frenchMediaPaths[currentIndex];
			currentCreative.title = frenchTitles[currentIndex];
			currentCreative.description = frenchDescriptions[currentIndex];
		} else if (englishMediaPaths[currentIndex].Length > 4) {
			currentPath = englishMediaPaths[currentIndex];
			currentCreative.title = englishTitles[currentIndex];
			currentCreative.description = englishDescriptions[currentIndex];
		}

		// An entry with no usable path in either language is skipped by recursing to the next
		// shuffled entry.
		if (currentPath.Length < 5) {
			return GetNextCreative(languageId);
		}

		// The text before the first dot, with spaces turned into hyphens, is the Resources name,
		// and the second piece is the extension; for example "My clip.mp4" loads "My-clip" as a
		// VideoClip.
		var split = currentPath.Split('.');
		var name = split[0].Replace(' ', '-');
		var extension = split[1];
		if (extension.ToLower() == "mp4") {
			currentCreative.isVideo = true;
			var videoClip = Resources.Load(name, typeof(UnityEngine.Video.VideoClip)) as UnityEngine.Video.VideoClip;
			if (videoClip == null) {
				Debug.Log("Error with loading video: " + name);
			}
				
			currentCreative.movieContent = videoClip;
		} else {
			currentCreative.image = Resources.Load(name, typeof(Sprite)) as Sprite;
		}

		return currentCreative;
	}

	/// <summary>
	/// Fills the indexes in order, then shuffles them by sorting on a random key drawn for each
	/// item.
	/// </summary>
	public void GenerateRandomIndexes () {
		Debug.Log("Generating Random Indexes");
		randomIndexes = new int[ids.Length];
		for (int i = 0; i < randomIndexes.Length; i++) {
			randomIndexes[i] = i;
		}

		var list = new List<int>(randomIndexes);
		var rnd = new System.Random();
		randomIndexes = list.OrderBy(item => rnd.Next()).ToArray();
	}

	private void RandomizeIndex () {
		currentIndex = Random.Range(0, ids.Length);
	}

	/// <summary>
	/// Assigning every field makes this struct usable without new; callers overwrite the text and
	/// media fields.
	/// </summary>
	private CreativeData GetEmptyCreative () {
		CreativeData currentCreative;
		currentCreative.id = 1;
		currentCreative.title = string.Empty;
		currentCreative.description = string.Empty;
		currentCreative.isVideo = false;
		currentCreative.image = null;
		currentCreative.movieContent = null;

		return currentCreative;
	}
}
