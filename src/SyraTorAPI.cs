/*
 * Talks to the score server for login, leaderboard and score submission, and keeps the results in
 * LocalStorage. Each public Do method builds form fields and an optional Authorization header.
 * DoApiCall then posts them, shows a spinner while waiting, and dispatches by URI to HandleResult
 * or HandleError. On errors, the handlers show the cached leaderboard and stats, and any 401 logs
 * the user out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// JsonUtility maps JSON keys to these field names, so renaming a field drops that value.
/// </summary>
[System.Serializable]
public class SyraTorLeaderboardItem {
	public int rank;
	public string first_name;
	public string last_name;
	public int highscore;
	public bool is_player;
	public int rank_image_id = 3;
}

[System.Serializable]
public class MedalLeaderboardItem {
	public string country; 
	public int score;
}
[System.Serializable]
public class MedalLeaderboard {
	public MedalLeaderboardItem[] overview;
}

[System.Serializable]
public class SyraTorLeaderboardList {
	public SyraTorLeaderboardItem[] top;
	public SyraTorLeaderboardItem[] user_position;
}
[System.Serializable]
public class SyraTorRank {
	public int position;
	public int gamepoint;
	public int highscore;
}

[System.Serializable]
public class TelveDexToken {
	public string token;
}

public class SyraTorAPI : MonoBehaviour
{
	public InputField emailField;
	public InputField passwordField;
	public LeaderboardHandler leaderboardHandler;
	public SpinnerScript spinnerScript;
	public ScoreCounter scoreScript;
	public Text gameOverScoreDisplay;
	public Text gameOverHighScoreDisplay;
	public Text gameOverRankDisplay;
	public Text gameOverPlayCountDisplay;

	public string apiBaseUrl = "https://api.scoreserver.example/";
	public string authenticateUri = "authenticate";
	public string leaderboardUri = "leaderboard";
	public string highscoreSubmitUri = "gamepoint";

	/// <summary>
	/// A stored non-empty token skips the login scene and goes straight to the menu.
	/// </summary>
	void Start() {
		LocalStorage.LoadData();
		if(LocalStorage.data.token.Length > 0) {
			string sceneName = SceneManager.GetActiveScene().name;
			if(sceneName == "LoginScene") {
				SceneManager.LoadScene("MenuScene");
			}
		}
	}

	public void DoLogout() {
		LocalStorage.LogOut();
	}
	public void DoAuthenticate() {		
		LocalStorage.LoadData();
		// Logging in with a different email discards all saved data and starts a fresh record for
		// that address.
		if(LocalStorage.data.email != emailField.text) {
			LocalStorage.data = new GameData();
			LocalStorage.data.email = emailField.text;
			LocalStorage.SaveData(LocalStorage.data);
		}

		List<KeyValuePair<string,string>> paramList = new List<KeyValuePair<string,string>>()
		{
			new KeyValuePair<string,string>("username",emailField.text),
			new KeyValuePair<string,string>("password",passwordField.text)
		};
		StartCoroutine(DoApiCall(authenticateUri, "post", paramList));
	}

	public void DoGetLeaderboard() {
		LocalStorage.LoadData();
		List<KeyValuePair<string,string>> paramList = new List<KeyValuePair<string,string>>();
		// The leaderboard request has no fields, so DoApiCall adds its fixed field.
		List<KeyValuePair<string,string>> headerList = new List<KeyValuePair<string,string>>()
		{
			new KeyValuePair<string,string>("Authorization","Bearer " + LocalStorage.data.token)
		};
		StartCoroutine(DoApiCall(leaderboardUri, "post", paramList, headerList));
	}

	public void DoHighScoreSubmit() {
		LocalStorage.LoadData();
		// The score is shown before the request, so it appears even if the submission fails.
		gameOverScoreDisplay.text = Mathf.Floor(scoreScript.score).ToString();
		List<KeyValuePair<string,string>> paramList = new List<KeyValuePair<string,string>>()
		{
			new KeyValuePair<string,string>("gamepoint", Mathf.Floor(scoreScript.score).ToString())
		};
		List<KeyValuePair<string,string>> headerList = new List<KeyValuePair<string,string>>()
		{
			new KeyValuePair<string,string>("Authorization","Bearer " + LocalStorage.data.token)
		};
		StartCoroutine(DoApiCall(highscoreSubmitUri, "post", paramList, headerList));
	}

	public void HandleError(WWW result, string uri) {
		Debug.Log("Error with URI " + uri);
		Debug.Log("[" + result.error + "]" + result.text);
		// A 401 in the error text ends the session and skips the handling for each URI.
		if(result.error.Contains("401"))
		{
			LocalStorage.LogOut();
			return;
		}

		// Dispatch compares against the configured URI strings, so these fields must stay
		// distinct.
		if(uri == authenticateUri) {
			emailField.GetComponent<ErrorHighLight>().DoFadeInAndOut(3);
			passwordField.GetComponent<ErrorHighLight>().DoFadeInAndOut(3);
		} else if(uri == leaderboardUri) {
			// A failed leaderboard request redraws the last saved leaderboard, if there is one.
			LocalStorage.LoadData();
			if(LocalStorage.data.leaderboard != null)
				leaderboardHandler.DrawLeaderboads(LocalStorage.data.leaderboard);
		} else if(uri == highscoreSubmitUri) {
			// A failed submission shows the stored stats instead of new ones.
			LocalStorage.LoadData();
			gameOverHighScoreDisplay.text = Mathf.Floor(LocalStorage.data.highscore).ToString();
			gameOverRankDisplay.text = Mathf.Floor(LocalStorage.data.rank).ToString();
			gameOverPlayCountDisplay.text = LocalStorage.data.playAmount.ToString();
		} else {
			Debug.Log("no known uri:" + uri + " --- result:" + result.text);
		}
	}

	public void HandleResult(WWW result, string uri) {
		if(uri == authenticateUri) {
			TelveDexToken token = JsonUtility.FromJson<TelveDexToken>(result.text);
			// The token is saved before the scene change, so it survives the load of the menu.
			LocalStorage.data.token = token.token;
			LocalStorage.SaveData(LocalStorage.data);
			SceneManager.LoadScene("MenuScene");
		} else if(uri == leaderboardUri) {
			SyraTorLeaderboardList leaderboard = JsonUtility.FromJson<SyraTorLeaderboardList>(result.text);
			leaderboardHandler.DrawLeaderboads(leaderboard);
			LocalStorage.data.leaderboard = leaderboard;
			LocalStorage.SaveData(LocalStorage.data);
		} else if(uri == highscoreSubmitUri) {
			// The response position is stored as rank, along with highscore. The play count shown
			// is the locally saved one.
			SyraTorRank rank = JsonUtility.FromJson<SyraTorRank>(result.text);
			LocalStorage.data.rank = rank.position;
			LocalStorage.data.highscore = rank.highscore;
			LocalStorage.SaveData(LocalStorage.data);
			gameOverHighScoreDisplay.text = Mathf.Floor(LocalStorage.data.highscore).ToString();
			gameOverRankDisplay.text = Mathf.Floor(LocalStorage.data.rank).ToString();
			gameOverPlayCountDisplay.text = LocalStorage.data.playAmount.ToString();
		} else {
			Debug.Log("no known uri:" + uri);
		}
	}

	IEnumerator DoApiCall(string uri, string method, List<KeyValuePair<string,string>> paramList, List<KeyValuePair<string,string>> headerList = null) {
		spinnerScript.StartSpin();
		WWWForm form = new WWWForm();
		Dictionary<string, string> headers = new Dictionary<string, string>();
		// With no parameters, one fixed field is added, so the form always holds at least one
		// field.
		if(paramList.Count== 0) {
			form.AddField("tea","pot");
		} else {
			for(int i = 0; i < paramList.Count; i ++) {
				form.AddField(paramList[i].Key, paramList[i].Value);
			}
		}
		if(headerList != null) {
			for(int i = 0; i < headerList.Count; i ++) {
				// Assigning through the indexer lets a later header with the same key replace an
				// earlier one.
				headers[headerList[i].Key] = headerList[i].Value;
			}
		}
        // Because a body is supplied, WWW sends a POST with the given headers.
        WWW w = new WWW(apiBaseUrl + uri, form.data, headers);
		yield return w;
		// The spinner stops before either handler runs. The handler is chosen by whether the error
		// string is empty.
		if (!string.IsNullOrEmpty(w.error)) {
			spinnerScript.StopSpin();
			HandleError(w, uri);
		} else {
			spinnerScript.StopSpin();
			HandleResult(w, uri);
		}
	}
}
