/*
 * Checks the game's rules one component at a time: spawn timer, column layout, language lookup,
 * local storage, the speed schedule, slow motion, obstacle rows, shield stacking, the boss guard
 * and row bounds. Some tests build the objects they need by hand. SpeedScene registers a
 * one-object scene so SpeedModifier runs in real frames without the rest of the game. The rest
 * open the game scene and call ObstacleManager's private spawn methods through reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RuleTests : GameTest {
	[Fact]
	public void SpawnTimerFiresPastItsMaximumAndStandsStillInTutorialPause() {
		SpeedModifier speed = new GameObject("Speed", typeof(SpeedModifier)).GetComponent<SpeedModifier>();
		speed.speed = 2;
		SpawnTimer timer = new SpawnTimer { speedModifierObject = speed.gameObject, maximumTime = 1 };
		int fired = 0;
		// The numbers match the timer advancing by delta times speed: 0.5 × 2 reaches the maximum
		// of 1 without firing.
		timer.UpdateTimer(0.5f, t => fired++);
		Assert.Equal(0, fired);
		Assert.Equal(1, timer.value);
		// Another 0.01 passes the maximum, fires once and resets the timer to 0.
		timer.UpdateTimer(0.01f, t => fired++);
		Assert.Equal(1, fired);
		Assert.Equal(0, timer.value);
		timer.UpdateTimer(0.3f, t => fired++);
		speed.isTutorialPause = true;
		// After 0.3 × 2 = 0.6, tutorial pause freezes the timer at 0.6 even through a delta of 10.
		timer.UpdateTimer(10, t => fired++);
		Assert.Equal(1, fired);
		Assert.Equal(0.6f, timer.value, 3);
	}

	[Fact]
	public void ColumnsAreCentredInTheirSlotsAndTheMiddleIsHalfTheCountRoundedDown() {
		ColumnsContainer columns = new GameObject("Columns", typeof(ColumnsContainer)).GetComponent<ColumnsContainer>();
		columns.columnPrefab = new GameObject("Column");
		columns.backDrop = Scenes.World("Backdrop", null, 0, 0, 10, 16, typeof(MeshCollider));
		// The backdrop is 10 wide and 16 high, which gives five columns of width 2 centred at -4
		// to 4. The top column sits at y 8.
		columns.Init();
		Assert.Equal(new[] { -4f, -2f, 0f, 2f, 4f }, columns.columnCoordinates.Select(x => (float)System.Math.Round(x, 3)));
		Assert.Equal(2, columns.GetMiddleColumnIndex());
		Assert.Equal(0, columns.GetMiddleColumn().transform.position.x);
		Assert.Equal(8, columns.GetColumnByIndex(4).transform.position.y);
		columns.columns.RemoveAt(4);
		// The middle index is the count halved and rounded down, so five columns and four columns
		// both give 2.
		Assert.Equal(2, columns.GetMiddleColumnIndex());
	}

	[Fact]
	public void LanguageDataFindsEachLanguageAndMarksWhatIsMissing() {
		LanguageData data = new LanguageData { identifiers = new[] { "play", "quit" }, english = new[] { "Play", "Quit" }, french = new[] { "Jouer", "" } };
		Assert.Equal("Play", data.GetContentForLanguage("play", 0));
		Assert.Equal("Jouer", data.GetContentForLanguage("play", 1));
		// An out-of-range index such as -1 falls back to English. An empty French entry and an
		// unknown identifier get marked placeholders, and index 2 is an unknown language.
		Assert.Equal("Play", data.GetContentForLanguage("play", -1));
		Assert.Equal("FR_EMPTY_quit", data.GetContentForLanguage("quit", 1));
		Assert.Equal("NOT_FOUND_help", data.GetContentForLanguage("help", 0));
		Assert.Equal("!! UNKNOWN_LANG !!", data.GetContentForLanguage("play", 2));
	}

	[Fact]
	public void LocalStorageSavesAndLoadsGameDataAndAnnouncesLanguageChanges() {
		LocalStorage.data = new GameData { highscore = 321, rank = 4, playedTutorial = true, playAmount = 9, selectedLanguageIndex = 0, leaderboard = new SyraTorLeaderboardList { top = new[] { new SyraTorLeaderboardItem { first_name = "Anna" } } } };
		LocalStorage.SaveData(LocalStorage.data);
		LocalStorage.data = new GameData();
		LocalStorage.LoadData();
		Assert.Equal((321f, 4f, true, 9, "Anna"), (LocalStorage.data.highscore, LocalStorage.data.rank, LocalStorage.data.playedTutorial, LocalStorage.data.playAmount, LocalStorage.data.leaderboard.top[0].first_name));
		int announced = 0;
		LocalStorage.onLanguageChanged += () => announced++;
		try {
			LocalStorage.SwitchLanguage();
			Assert.Equal(1, LocalStorage.data.selectedLanguageIndex);
			LocalStorage.SwitchLanguage();
			Assert.Equal(0, LocalStorage.data.selectedLanguageIndex);
			Assert.Equal(2, announced);
		} finally {
			// The event is static, so the handler is removed in finally to keep it from firing in
			// later tests.
			LocalStorage.onLanguageChanged = null;
		}
		// A slider value of 1.5 is stored as 1.
		LocalStorage.UpdateVolumeFromSlider(1.5f);
		LocalStorage.data = new GameData();
		LocalStorage.LoadData();
		Assert.Equal(1, LocalStorage.data.volume);
	}

	/// <summary>
	/// The returned instance is assigned only when Start loads the registered scene. Start speed 3
	/// and a fading light are all SpeedModifier needs here.
	/// </summary>
	SpeedModifier SpeedScene() {
		SpeedModifier speed = null;
		SceneManager.Register("SpeedScene", () => {
			speed = new GameObject("Speed", typeof(SpeedModifier)).GetComponent<SpeedModifier>();
			speed.startSpeed = 3;
			speed.lightFadeInObject = new GameObject("Light", typeof(Light), typeof(LightFadeIn));
		});
		Start("SpeedScene");
		return speed;
	}

	[Fact]
	public void SpeedFollowsTheScheduleAndPausesLeaveItOut() {
		SpeedModifier speed = SpeedScene();
		Do("wait 1.5");
		Assert.Equal((3f, 0f), (speed.speed, speed.difficulty));
		Do("wait 1");
		// Difficulty stays 0 at 1.5 s and is 0.1 by 2.5 s.
		Assert.Equal(0.1f, speed.difficulty);
		speed.Pause();
		Do("wait 20");
		// Paused, speed drops to 0.3, a tenth of 3, and twenty seconds add no difficulty.
		Assert.Equal((0.3f, 0.1f), (speed.speed, speed.difficulty));
		speed.Resume();
		Do("wait 5");
		Assert.Equal(3, speed.speed);
		Do("wait 9");
		// Nine seconds after resuming, difficulty is back to 0 and speed has risen to between 3.5
		// and 4.9.
		Assert.Equal(0, speed.difficulty);
		Assert.InRange(speed.speed, 3.5f, 4.9f);
		speed.TutorialPause();
		Do("wait 1");
		Assert.Equal(0, speed.speed);
		// Tutorial pause holds speed at 0 until a click releases it.
		Do("click 100 100");
		Assert.InRange(speed.speed, 3.5f, 4.9f);
	}

	[Fact]
	public void SlowMotionIsCappedAndARepeatOnlyMovesTheEnd() {
		SpeedModifier speed = SpeedScene();
		speed.DoSlowMotion(30);
		Do("wait 6");
		Assert.True(speed.slowMotionFactor < 0.6f);
		// A second request of 2 s ends the 30 s slow motion 2 s later instead of adding to it.
		speed.DoSlowMotion(2);
		Do("wait 2.2");
		Assert.Equal(1, speed.slowMotionFactor);
		speed.DoSlowMotion(20);
		// A 20 s request is still active at 11.5 s but over by 12.1 s.
		Do("wait 11.5");
		Assert.True(speed.slowMotionFactor < 1);
		Do("wait 0.6");
		Assert.Equal(1, speed.slowMotionFactor);
	}

	[Fact]
	public void NormalRowsNeverFillAllFiveColumns() {
		Play();
		ObstacleManager manager = Find<ObstacleManager>("ObstacleManager");
		manager.enabled = false;
		SpeedModifier speed = Find<SpeedModifier>("SpeedModifier");
		MethodInfo spawn = typeof(ObstacleManager).GetMethod("SpawnNormalObstacles", BindingFlags.Instance | BindingFlags.NonPublic);
		for (int row = 0; row < 30; row++) {
			int before = manager.transform.childCount;
			speed.difficulty = 1;
			spawn.Invoke(manager, null);
			// Even at difficulty 1, every one of 30 rows adds between one and four obstacles.
			Assert.InRange(manager.transform.childCount - before, 1, 4);
		}
	}

	[Fact]
	public void BossRowsFillEveryColumnButOneSlotThatGivesAShootPickupEveryFifthRow() {
		Play();
		ObstacleManager manager = Find<ObstacleManager>("ObstacleManager");
		Find<ScoreCounter>("Score").score = 300;
		Until(() => manager.currentBoss != null, 3);
		manager.enabled = false;
		// Zeroing the skip counter fixes which row gets the pickup: each row adds four rocks, and
		// only the fifth fills its free slot with a ShootPickup.
		Scenes.Set(manager, "bossItemSkipCounter", 0);
		int rocks = manager.GetComponentsInChildren<BadObstacle>().Length;
		int pickups = manager.GetComponentsInChildren<ShootPickup>().Length;
		MethodInfo spawn = typeof(ObstacleManager).GetMethod("SpawnBossObstacles", BindingFlags.Instance | BindingFlags.NonPublic);
		for (int row = 1; row <= 5; row++) {
			Find<SpeedModifier>("SpeedModifier").difficulty = 1;
			spawn.Invoke(manager, null);
			Assert.Equal(rocks + 4 * row, manager.GetComponentsInChildren<BadObstacle>().Length);
			Assert.Equal(pickups + (row == 5 ? 1 : 0), manager.GetComponentsInChildren<ShootPickup>().Length);
		}
	}

	[Fact]
	public void ShieldTimeStacksUpToItsLimit() {
		Play();
		Find<ObstacleManager>("ObstacleManager").enabled = false;
		PlayerShieldEffect shield = Player.GetComponent<PlayerShieldEffect>();
		shield.StartShield(4);
		shield.StartShield(3);
		// Four plus three seconds stack, so the shield is still on at 6.9 s.
		Do("wait 6.9");
		Assert.True(shield.isShielded);
		shield.StartShield(10);
		shield.StartShield(10);
		// Two more 10 s calls keep it on at 9.9 s, but it is off by 10.1 s, so stacked time stops
		// at 10 seconds.
		Do("wait 9.9");
		Assert.True(shield.isShielded);
		Do("wait 0.2");
		Assert.False(shield.isShielded);
	}

	[Fact]
	public void BossIgnoresHitsWhileWaiting() {
		Play();
		Boss boss = Find<Boss>("Boss1");
		int killed = 0;
		boss.onBossKilled.AddListener(() => killed++);
		// Before StartBossSequence, twelve hits neither kill the boss nor move it from y 12. Once
		// started, two hits kill it once.
		for (int i = 0; i < 12; i++) {
			boss.Hurt();
		}
		Do("wait 0.1");
		Assert.Equal(0, killed);
		Assert.Equal(12, boss.transform.position.y);
		Assert.Null(GameObject.Find("Explosion"));
		boss.StartBossSequence();
		boss.Hurt();
		boss.Hurt();
		Assert.Equal(1, killed);
	}

	[Fact]
	public void RowBoundsCoverItsSpritesAndItsHeightIsTheScreens() {
		Row row = new GameObject("Row", typeof(Row)).GetComponent<Row>();
		row.transform.position = new Vector3(0, 5, 0);
		Scenes.World("Left", row.transform, 0, 0, 1, 1, typeof(SpriteRenderer));
		Scenes.World("Right", row.transform, 4, 1, 2, 1, typeof(SpriteRenderer));
		Bounds bounds = row.GetBounds();
		// With the row at y 5, the union of both sprites spans x -0.5 to 5 and y 4.5 to 6.5.
		Assert.Equal((-0.5f, 4.5f, 5f, 6.5f), (bounds.min.x, bounds.min.y, bounds.max.x, bounds.max.y));
		Assert.Equal(Screen.height, row.GetHeight());
	}
}
