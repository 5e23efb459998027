/*
 * Drives the full game scene through a logged-in session and checks each gameplay system by its
 * visible effects: tutorial pauses, column movement, rock spawning and speed, death, score,
 * pickups, the boss, the game-over panel and retry. Each test starts with Play from GameTest,
 * which logs in and opens the scene from the menu. Most then disable ObstacleManager so that only
 * the rocks and pickups placed by Drop are in play. Progress comes from Do for scripted input and
 * waits, and from Until for conditions that take an unknown number of frames, bounded by its
 * seconds argument.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests : GameTest {
	/// <summary>
	/// GameObject.Find skips inactive objects, so this turns true only once a tutorial hint of that
	/// name is actually shown.
	/// </summary>
	static bool Hint(string name) {
		return GameObject.Find(name) != null;
	}

	[Fact]
	public void TutorialHoldsForEachHintDropsItsRockAndPickupThenSavesTheFlag() {
		// Passing false leaves playedTutorial cleared in the saved data, so the tutorial runs
		// instead of the normal game.
		Play(false);
		SpeedModifier speed = Find<SpeedModifier>("SpeedModifier");
		Until(() => Hint("TutorialMove"));
		Do("wait 1");
		// A second after the move hint appears, the game must be frozen in tutorial pause with
		// speed at zero.
		Assert.True(speed.isTutorialPause);
		Assert.Equal(0, speed.speed);
		Do("key LeftArrow");
		Assert.False(speed.isTutorialPause);
		Until(() => Hint("TutorialObstacle"));
		Do("wait 0.5");
		// Under the obstacle hint the demonstration rock must sit in the middle column at x 0,
		// with the highlight drawn over it.
		Assert.Equal(0, GameObject.Find("Rock5").transform.position.x);
		Assert.True(Find<Renderer>("TutorialHighlight").enabled);
		Do("key LeftArrow");
		Until(() => Hint("TutorialPickup"));
		Assert.Equal(0, GameObject.Find("PointsPickup").transform.position.x);
		Do("key RightArrow");
		Until(() => Hint("TutorialGoodLuck"));
		Do("key LeftArrow");
		// The score stays blank while the tutorial is running.
		Assert.Equal("", Text("Score"));
		Until(() => LocalStorage.data.playedTutorial);
		// Swapping in a fresh GameData before LoadData makes the assertion read the flag back from
		// disk, not from the object still in memory.
		LocalStorage.data = new GameData();
		LocalStorage.LoadData();
		Assert.True(LocalStorage.data.playedTutorial);
	}

	[Fact]
	public void ArrowsAndClicksMoveOneColumnAPressQueuedAndWrapPastTheEdge() {
		Play();
		Find<ObstacleManager>("ObstacleManager").enabled = false;
		// Columns are two units apart, so one left press from the middle at 0 ends at -2.
		Do("key LeftArrow", "wait 1");
		Assert.Equal(-2, Player.transform.position.x, 3);
		Do("click 400 500", "wait 1");
		Assert.Equal(0, Player.transform.position.x, 3);
		// Three presses are queued. After 0.1 s the player is still travelling left.
		Do("key LeftArrow", "key LeftArrow", "key LeftArrow", "wait 0.1");
		Assert.True(Player.transform.position.x < 0);
		Do("wait 2");
		// The three presses are traced from 0 as -2, -4, and then a wrap past the left edge to 4
		// on the right.
		Assert.Equal(4, Player.transform.position.x, 3);
		// The clone sits at -6, one column beyond the left edge and ten units (five columns of
		// two) left of the player, so the wrap looks continuous.
		Assert.Equal(-6, GameObject.Find("PlayerClone").transform.position.x, 3);
		Assert.Equal(4, GameObject.Find("PlayerShadow").transform.position.x, 3);
		// A click at screen x 100 counts as a left move, unlike the click at 400 above, which
		// moved right.
		Do("click 100 500", "wait 0.2");
		Assert.True(Player.transform.position.x < 4);
	}

	[Fact]
	public void RowsOfRocksFallAsSpeedAndDifficultyRise() {
		Play();
		// Exactly one scrolling background and exactly one of the first three background children
		// may be active. The decoration at that same index must be active too.
		Assert.Single(GameObject.Find("Backgrounds").GetComponentsInChildren<BackgroundScroller>());
		int background = Enumerable.Range(0, 3).Single(i => GameObject.Find("Backgrounds").transform.GetChild(i).gameObject.activeSelf);
		Assert.True(GameObject.Find("Decorations").transform.GetChild(background).gameObject.activeSelf);
		Material scrolled = GameObject.Find("Backgrounds").GetComponentInChildren<Renderer>().material;
		SpeedModifier speed = Find<SpeedModifier>("SpeedModifier");
		Assert.Equal(0, speed.difficulty);
		Until(() => UnityEngine.Object.FindObjectsOfType<BadObstacle>().Any());
		// Difficulty is 0 before the first row and has reached 0.1 by the time the first rocks
		// exist.
		Assert.Equal(0.1f, speed.difficulty);
		// A row holds between one and four rocks, so at least one of the five columns stays open.
		Assert.InRange(UnityEngine.Object.FindObjectsOfType<BadObstacle>().Length, 1, 4);
		Assert.True(scrolled.mainTextureOffset.y > 0);
		// The loop stops as soon as speed passes 4, which gives at most five rounds of four
		// seconds.
		for (int i = 0; i < 5 && speed.speed <= 4; i++) {
			Do("key Space", "wait 4");
		}
		Assert.InRange(speed.speed, 4, 5);
		// Speed must land between 4 and 5 within 15 to 21 seconds of level time.
		Assert.InRange(Time.timeSinceLevelLoad, 15, 21);
	}

	[Fact]
	public void RockKillsGroundedPlayerFlashesAndFiresOnDead() {
		Play();
		Find<ObstacleManager>("ObstacleManager").enabled = false;
		bool dead = false;
		Player.GetComponent<PlayerDeadEffect>().onDead.AddListener(() => dead = true);
		// The rock is dropped in the middle column where the player starts.
		Drop("Rock1", 0, -2);
		// The light flash past 2.5 must come within 3 s, and onDead within the following 3 s.
		Until(() => Find<Light>("Light").intensity > 2.5f, 3);
		Until(() => dead, 3);
		Assert.True(Find<SpeedModifier>("SpeedModifier").paused);
		Assert.False(Player.GetComponent<PlayerMovement>().inputAllowed);
	}

	[Fact]
	public void ScoreCountsWithSpeedAndTimeButNotDuringABoss() {
		Play();
		ScoreCounter score = Find<ScoreCounter>("Score");
		Do("wait 2");
		// Two seconds of play must give 18 points when rounded to whole points. The label shows
		// the floored value.
		Assert.Equal(3 * 3 * 2, score.score, 0);
		Assert.Equal(Mathf.Floor(score.score).ToString(), Text("Score"));
		// While bossActive is set, the time-based score stays frozen.
		score.bossActive = true;
		float before = score.score;
		Do("wait 1");
		Assert.Equal(before, score.score);
		// A one-second flash is still visible at 0.9 s and cleared by 1.1 s.
		ScoreIndicator.instance.FlashText("+25", 1);
		Do("wait 0.9");
		Assert.Equal("+25", Text("Bonus"));
		Do("wait 0.2");
		Assert.Equal("", Text("Bonus"));
	}

	[Fact]
	public void PointsAndShieldPickups() {
		Play();
		Find<ObstacleManager>("ObstacleManager").enabled = false;
		ScoreCounter score = Find<ScoreCounter>("Score");
		// The counter is disabled and zeroed so that only pickup bonuses change the score: 0, then
		// +50 for points, then +25 for the shielded rock, giving 75.
		score.enabled = false;
		score.score = 0;
		GameObject points = Drop("PointsPickup", 0, 3);
		Until(() => score.score == 50, 4);
		Assert.Equal("+50", Text("Bonus"));
		Assert.Equal(6, points.GetComponent<TextureFlipper>().fadeSpeed);
		float pickedAt = points.transform.position.y;
		Do("wait 0.1");
		// Within 0.1 s of being collected, the points pickup has risen by between 0.1 and 2 units
		// before it is destroyed.
		Assert.InRange(points.transform.position.y, pickedAt + 0.1f, pickedAt + 2);
		Until(() => !points, 3);

		Drop("ShieldPickup", 0, -3);
		PlayerShieldEffect shield = Player.GetComponent<PlayerShieldEffect>();
		Until(() => shield.isShielded, 2);
		Do("wait 0.5");
		Assert.True(GameObject.Find("Shield").GetComponentsInChildren<Renderer>().Length == 1);
		GameObject rock = Drop("Rock1", 0, -3);
		Until(() => rock.GetComponent<ObstacleDeadAnimation>().isDying, 2);
		Assert.Equal(75, score.score);
		Assert.Equal("+25", Text("Bonus"));
		// A null speedModifier on PlayerDeadEffect means no death ran. The jump and shoot tests
		// use the same check.
		Assert.Null(Player.GetComponent<PlayerDeadEffect>().speedModifier);
		Do("wait 6");
		Assert.False(shield.isShielded);
		// After the shield runs out, Space turns it back on at once.
		Do("key Space");
		Assert.True(shield.isShielded);
	}

	[Fact]
	public void SlowMotionSlowsTheGameAndDimsTheLightThenBothReturn() {
		Play();
		Find<ObstacleManager>("ObstacleManager").enabled = false;
		SpeedModifier speed = Find<SpeedModifier>("SpeedModifier");
		LightFadeIn light = Find<LightFadeIn>("Light");
		Drop("SlowMotionPickup", 0, -3);
		Until(() => speed.slowMotionFactor < 0.9f, 2);
		// The light target drops to 0.6 while slow motion ramps in, and the factor settles near
		// 0.5.
		Assert.Equal(0.6f, light.targetIntensity, 3);
		Do("wait 2");
		Assert.Equal(0.5f, speed.slowMotionFactor, 1);
		Do("wait 1.5");
		// At 3.5 s the light target is 0.75 and the factor is recovering but still below 1. It is
		// back to exactly 1 a second later.
		Assert.Equal(0.75f, light.targetIntensity, 3);
		Assert.True(speed.slowMotionFactor < 1);
		Do("wait 1");
		Assert.Equal(1, speed.slowMotionFactor);
	}

	[Fact]
	public void JumpLetsARockPassUnderThePlayer() {
		Play();
		Find<ObstacleManager>("ObstacleManager").enabled = false;
		PlayerFloatEffect jump = Player.GetComponent<PlayerFloatEffect>();
		Drop("JumpPickup", 0, -3);
		Until(() => jump.isFloating, 2);
		// While floating, the clouds cycle and the ground shrinks to half width. Both return after
		// about five seconds.
		Assert.True(GameObject.Find("Clouds").GetComponent<GameObjectCycler>().cyclingEnabled);
		Do("wait 0.5");
		Assert.Equal(0.5f, GameObject.Find("Ground").transform.localScale.x, 2);
		GameObject rock = Drop("Rock1", 0, -3);
		Until(() => !rock, 3);
		Assert.Null(Player.GetComponent<PlayerDeadEffect>().speedModifier);
		Do("wait 5");
		Assert.False(jump.isFloating);
		Assert.Equal(1, GameObject.Find("Ground").transform.localScale.x);
	}

	[Fact]
	public void ShootFiresBulletsThatDestroyRocks() {
		Play();
		Find<ObstacleManager>("ObstacleManager").enabled = false;
		Drop("ShootPickup", 0, -3);
		Until(() => GameObject.Find("Bullet") != null, 2);
		// The rock is dropped at y 4, above the player, so only a bullet can reach it. RockDust
		// marks its destruction.
		GameObject rock = Drop("Rock2", 0, 4);
		Until(() => !rock, 2);
		Assert.NotNull(GameObject.Find("RockDust"));
		Assert.Null(Player.GetComponent<PlayerDeadEffect>().speedModifier);
	}

	[Fact]
	public void BossComesAtItsScoreTakesBulletsAndDiesForFiveHundred() {
		Play();
		ScoreCounter score = Find<ScoreCounter>("Score");
		// A score of 300 must bring the boss within 3 s, and a second later it stands at y 4.
		score.score = 300;
		GameObject boss = GameObject.Find("Boss1");
		Until(() => score.bossActive, 3);
		Do("wait 1");
		Assert.Equal(4, boss.transform.position.y, 2);
		Find<ObstacleManager>("ObstacleManager").enabled = false;
		// Remaining rocks are destroyed so that none can kill the player during the fight.
		UnityEngine.Object.FindObjectsOfType<BadObstacle>().ToList().ForEach(UnityEngine.Object.Destroy);
		// Setting health to 2 makes the next two bullet hits first reach 1 and then kill.
		Scenes.Set(boss.GetComponent<Boss>(), "health", 2);
		Player.GetComponent<PlayerShootEffect>().StartShooting(30);
		Until(() => Field<int>(boss.GetComponent<Boss>(), "health") == 1, 20);
		float before = score.score;
		Until(() => !score.bossActive, 20);
		// The counter keeps running, but bossActive freezes time-based points, so the difference
		// is exactly the 500 bonus.
		Assert.Equal(before + 500, score.score);
		Assert.Equal("Boss Killed! +500", Text("Bonus"));
		Assert.NotNull(GameObject.Find("Explosion"));
		Assert.Null(Find<ObstacleManager>("ObstacleManager").currentBoss);
	}

	[Fact]
	public void GameOverShowsServerRankThenSavedRankWhenTheCallFails() {
		Play();
		Find<ObstacleManager>("ObstacleManager").enabled = false;
		Find<ScoreCounter>("Score").score = 1500;
		Transform panel = GameObject.Find("GameOverPanel").transform;
		float top = panel.position.y;
		Drop("Rock1", 0, -2);
		// The game-over panel slides down from its starting height after the rock kills the
		// player.
		Until(() => panel.position.y != top, 5);
		Assert.True(panel.position.y < top);
		Until(() => Text("Rank") != "", 5);
		string final = Text("FinalScore");
		Assert.True(int.Parse(final) >= 1500);
		Assert.Equal(final, Text("Highscore"));
		// The local server ranks this score first. The final score becomes the highscore, and the
		// play count matches the saved one.
		Assert.Equal("1", Text("Rank"));
		Assert.Equal(LocalStorage.data.playAmount.ToString(), Text("PlayCount"));
		Assert.NotEqual("", Text("FactTitle"));
		Do("wait 1");
		Assert.True(GameObject.Find("GameOverPanel").transform.position.y < 960);

		Do("press Menu");
		Assert.Equal("MenuScene", Scene);
		LocalStorage.data.rank = 7;
		LocalStorage.SaveData(LocalStorage.data);
		Do("press Play");
		Find<ObstacleManager>("ObstacleManager").enabled = false;
		// The API now points at a free port with nothing listening, so the rank call fails. The
		// rank saved before, 7, is shown instead.
		Find<SyraTorAPI>("API").apiBaseUrl = "http://127.0.0.1:" + FreePort() + "/";
		Drop("Rock1", 0, -2);
		Until(() => Text("Rank") != "", 5);
		Assert.Equal("7", Text("Rank"));
		// A lower score in the second run leaves the first run's highscore unchanged.
		Assert.Equal(final, Text("Highscore"));
	}

	[Fact]
	public void RetryCountsDownFiveSecondsThenReopensTheGame() {
		Play();
		Do("press Retry");
		// Timings are measured from the press: the count shows 4 at about 1 s and 1 at about 4 s.
		// At about 5 s the old ScoreCounter is destroyed because the game scene has loaded again.
		float pressed = Time.time;
		ScoreCounter before = Find<ScoreCounter>("Score");
		Assert.Equal("5", Text("RetryCount"));
		Until(() => Text("RetryCount") == "4");
		Assert.InRange(Time.time - pressed, 0.9f, 1.1f);
		Until(() => Text("RetryCount") == "1");
		Assert.InRange(Time.time - pressed, 3.9f, 4.1f);
		Until(() => !before);
		Assert.InRange(Time.time - pressed, 4.9f, 5.1f);
		Assert.Equal(Scenes.gameScene, Scene);
	}
}
