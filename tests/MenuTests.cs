/*
 * Exercises the login and menu scenes against the local score server that GameTest starts. The
 * tests cover login and logout, wiping data saved for another account, the leaderboard, the facts
 * carousel and its video, language and volume settings, and the menu buttons. Several tests
 * replace LocalStorage.data with a fresh GameData and then load it or start a new session. What
 * they check is therefore what was written to disk, not what is still in memory.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest {
	[Fact]
	public void LogInWithRightPasswordSavesTokenAndOpensMenu() {
		Start();
		Do("select Email", "type anna@example.com", "key Tab", "type rocks123", "key Return");
		Assert.Equal("MenuScene", Scene);
		Assert.NotEmpty(LocalStorage.data.token);
		LocalStorage.data = new GameData();
		LocalStorage.LoadData();
		Assert.Equal("anna@example.com", LocalStorage.data.email);
		// A second Start, which opens LoginScene by default, must go straight to the menu because
		// a token is saved.
		Start();
		Assert.Equal("MenuScene", Scene);
	}

	[Fact]
	public void WrongPasswordHighlightsBothFieldsAndStays() {
		Start();
		// The password is typed without Return. The spinner stays off until Login is pressed, and
		// then it turns.
		Do("select Email", "type anna@example.com", "key Tab", "type nope", "wait 1");
		Image spinner = Find<Image>("Spinner");
		Assert.False(spinner.enabled);
		Do("press Login");
		Assert.True(spinner.enabled);
		Assert.NotEqual(0, spinner.transform.localEulerAngles.z);
		Do("wait 1.5");
		Assert.Equal("LoginScene", Scene);
		Assert.True(Find<Image>("EmailError").enabled);
		Assert.True(Find<Image>("PasswordError").enabled);
		// Both error highlights clear about two seconds later, and no token is stored.
		Do("wait 2");
		Assert.False(Find<Image>("EmailError").enabled);
		Assert.Empty(LocalStorage.data.token);
	}

	[Fact]
	public void AnotherEmailWipesTheSavedData() {
		Start();
		LocalStorage.data.highscore = 999;
		LocalStorage.data.email = "bob@example.com";
		LocalStorage.SaveData(LocalStorage.data);
		LogIn();
		// Logging in with a different email than the saved one resets the saved data: the
		// highscore of 999 drops to 0.
		Assert.Equal(0, LocalStorage.data.highscore);
		Assert.Equal("anna@example.com", LocalStorage.data.email);
	}

	[Fact]
	public void LogoutButtonAndUnauthorizedCallReturnToLogin() {
		Start();
		LogIn();
		Do("press Logout");
		Assert.Equal("LoginScene", Scene);
		Assert.Empty(LocalStorage.data.token);
		// A token the server does not accept sends the next start back to login and clears the
		// token.
		LocalStorage.data.token = "stale";
		LocalStorage.SaveData(LocalStorage.data);
		Start();
		Assert.Equal("LoginScene", Scene);
		Assert.Empty(LocalStorage.data.token);
	}

	[Fact]
	public void LeaderboardDrawsTopRowsAndPlayerRowThenSavedOneWhenServerFails() {
		Start();
		LogIn("bob@example.com", "dodge456");
		LeaderboardItem[] rows = UnityEngine.Object.FindObjectsOfType<LeaderboardItem>();
		// Six rows are expected. The first is rank 1 with 1200 points, and the last is this
		// player's own rank 2 row.
		Assert.Equal(6, rows.Length);
		Assert.Equal(new[] { "1", "A. J.", "1200" }, new[] { rows[0].rankText.text, rows[0].nameText.text, rows[0].scoreText.text });
		Assert.Equal(new[] { "2", "B. M." }, new[] { rows[5].rankText.text, rows[5].nameText.text });
		// Only the player's row gets the highlighted background, and it is placed below the
		// separator.
		Assert.True(rows[5].background.enabled);
		Assert.False(rows[0].background.enabled);
		// The first row shows the first tab image and the fourth row shows the fourth.
		Assert.Equal(new[] { true, false, false, false }, rows[0].tabImages.Select(i => i.enabled));
		Assert.Equal(new[] { false, false, false, true }, rows[3].tabImages.Select(i => i.enabled));
		Assert.True(rows[5].transform.localPosition.y < Find<Image>("Separator").transform.localPosition.y);

		// With the server stopped, the menu still draws the player row from the saved leaderboard.
		server.Stop();
		Start("MenuScene");
		Assert.Equal("MenuScene", Scene);
		Assert.Equal("B. M.", UnityEngine.Object.FindObjectsOfType<LeaderboardItem>()[5].nameText.text);
	}

	[Fact]
	public void NextFactShowsImagesAndVideoInOrderAndCountsPlays() {
		Start();
		LogIn();
		int plays = LocalStorage.data.playAmount;
		var seen = Enumerable.Range(0, 4).Select(i => {
			// Next presses and swipes alternate. Each shows a new fact and adds one to playAmount.
			Do(i % 2 == 0 ? "press Next" : "swipe 100 300 400 300");
			return (Text("FactTitle"), Find<RawImage>("FactVideo").enabled, Find<Image>("FactImage").overrideSprite?.name);
		}).ToList();
		Assert.Equal(plays + 4, LocalStorage.data.playAmount);
		Assert.Equal(4, seen.Select(s => s.Item1).Distinct().Count());
		// Exactly one of the four facts is a video.
		var video = seen.Single(s => s.Item2);
		Assert.Equal("Moving clouds", video.Item1);
		Assert.Contains(seen, s => s.Item1 == "Falling rocks" && s.Item3 == "facts/rocks");

		Do("press Language");
		var french = Enumerable.Range(0, 4).Select(i => { Do("press Next"); return (Text("FactTitle"), Find<Image>("FactImage").overrideSprite?.name); }).ToList();
		// In French the rocks fact uses its own title and image. The shield fact keeps its title
		// and shared image.
		Assert.Contains(("Chute de pierres", "facts/rocks-fr"), french);
		Assert.Contains(("Shields", "facts/shield"), french);
	}

	[Fact]
	public void VideoFactPlaysWithClipAspectRatio() {
		Start();
		LogIn();
		// Pressing Next at most four times reaches the video fact.
		for (int i = 0; i < 4 && Text("FactTitle") != "Moving clouds"; i++) {
			Do("press Next");
		}
		UnityEngine.Video.VideoPlayer player = Find<SetFactScript>("Fact").GetComponent<UnityEngine.Video.VideoPlayer>();
		Assert.True(player.isPrepared && player.isPlaying);
		// The aspect ratio follows the 320 by 180 clip, the raw image shows the player's texture,
		// and the still image is hidden.
		Assert.Equal(320f / 180f, Find<AspectRatioFitter>("FactVideo").aspectRatio, 3);
		Assert.Same(player.texture, Find<RawImage>("FactVideo").texture);
		Assert.False(Find<Image>("FactImage").enabled);

		// Four more presses cycle back to the video. There must still be a single VideoPlayer and
		// a single AudioSource, so revisiting it adds no components.
		Do("press Next", "press Next", "press Next", "press Next");
		Assert.Equal("Moving clouds", Text("FactTitle"));
		Assert.True(Assert.Single(Find<SetFactScript>("Fact").GetComponentsInChildren<UnityEngine.Video.VideoPlayer>()).isPlaying);
		Assert.Single(Find<SetFactScript>("Fact").GetComponentsInChildren<AudioSource>());
	}

	[Fact]
	public void LanguageButtonSwitchesTextsAndHighlightAndIsSaved() {
		// A French culture at first start selects language index 1. The culture is restored in
		// finally so later tests are not affected.
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		try {
			Start();
		} finally {
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}
		Assert.Equal(1, LocalStorage.data.selectedLanguageIndex);
		Assert.Equal("Connexion", Text("LoginLabel"));
		Do("press Language");
		Assert.Equal("Log in", Text("LoginLabel"));
		// The selected language is shown in bold italic.
		Assert.Equal(FontStyle.BoldAndItalic, Find<Text>("English").fontStyle);
		Assert.Equal(FontStyle.Normal, Find<Text>("French").fontStyle);
		LocalStorage.data = new GameData();
		LocalStorage.LoadData();
		Assert.Equal(0, LocalStorage.data.selectedLanguageIndex);
	}

	[Fact]
	public void VolumeSliderSetsAndSavesVolume() {
		Start();
		LogIn();
		Do("slide Volume 0.3");
		Assert.Equal(0.3f, AudioListener.volume);
		LocalStorage.data = new GameData();
		// The slider value must come back from the saved data when the menu opens fresh.
		Start("MenuScene");
		Assert.Equal(0.3f, Find<Slider>("Volume").value);
	}

	[Fact]
	public void MenuButtonsAndPiecesDoTheirParts() {
		Start();
		LogIn();
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured to catch the open-url line and restored in finally, even if
		// the press throws.
		Console.SetOut(output);
		try {
			Do("press Website");
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("open url: https://example.com/facts", output.ToString());
		Assert.Equal(60, Application.targetFrameRate);
		float cloudX = GameObject.Find("Cloud").transform.position.x;
		float toonsAlpha = Find<RawImage>("Toons").color.a;
		Do("press Info", "wait 1");
		// Info slides the panel up to y 140, moves the cloud, fades in the image and turns the
		// sun. A second press returns the panel to -300.
		Assert.Equal(140, GameObject.Find("InfoPanel").transform.position.y, 1);
		Assert.True(GameObject.Find("Cloud").transform.position.x > cloudX);
		Assert.True(Find<RawImage>("Toons").color.a > toonsAlpha);
		Assert.NotEqual(0, GameObject.Find("Sun").transform.localEulerAngles.z);
		Do("press Info", "wait 1");
		Assert.Equal(-300, GameObject.Find("InfoPanel").transform.position.y, 1);
		Find<AIDS>("Redraw").IkBenEenAidsPatient();
		// The call on the Redraw component removes Labels, and they are back after one more frame.
		Assert.Null(GameObject.Find("Labels"));
		session.Frames(1);
		Assert.NotNull(GameObject.Find("Labels"));
		Do("press Play");
		Assert.Equal(Scenes.gameScene, Scene);
	}

	[Fact]
	public void SavedDataComesBackAfterRestart() {
		Start();
		LogIn();
		Do("press Language", "slide Volume 0.5");
		string token = LocalStorage.data.token;
		LocalStorage.data = new GameData();
		Start();
		Assert.Equal("MenuScene", Scene);
		Assert.Equal(token, LocalStorage.data.token);
		Assert.Equal("anna@example.com", LocalStorage.data.email);
		Assert.Equal(1, LocalStorage.data.selectedLanguageIndex);
		Assert.Equal(0.5f, LocalStorage.data.volume);
		// After a restart the token, email, language, volume, cached leaderboard and play count
		// are all read back from disk.
		Assert.Equal("Anna", LocalStorage.data.leaderboard.user_position[0].first_name);
		Assert.True(LocalStorage.data.playAmount > 0);
	}
}
