using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	static void Game() {
		Common();
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.GetComponent<Camera>().orthographicSize = 8.889f;
		GameObject light = new GameObject("Light", typeof(Light), typeof(LightFadeIn));
		SpeedModifier speed = new GameObject("SpeedModifier", typeof(SpeedModifier)).GetComponent<SpeedModifier>();
		speed.startSpeed = 3;
		speed.lightFadeInObject = light;

		GameScaling scaling = new GameObject("GameScaling", typeof(GameScaling)).GetComponent<GameScaling>();
		scaling.fullWidthReference = World("WidthReference", scaling.transform, 0, 0, 10, 1, typeof(MeshCollider));
		ColumnsContainer columns = new GameObject("Columns", typeof(ColumnsContainer)).GetComponent<ColumnsContainer>();
		columns.columnPrefab = World("Column", prefabs.transform, 0, 0, 1, 1);
		columns.backDrop = World("Backdrop", columns.transform, 0, 0, 10, 17.78f, typeof(MeshCollider));

		GameObject backgrounds = World("Backgrounds", null, 0, 0, 1, 1);
		GameObject decorations = World("Decorations", null, 0, 0, 1, 1);
		foreach (string name in new[] { "Meadow", "Desert", "Snow" }) {
			World(name, backgrounds.transform, 0, 0, 10, 17.78f, typeof(SpriteRenderer), typeof(BackgroundScroller)).GetComponent<BackgroundScroller>().speedModifierObj = speed.gameObject;
			World(name + "Trees", decorations.transform, 0, -8, 10, 2, typeof(SpriteRenderer));
		}
		new GameObject("BackgroundPicker", typeof(EnableRandomChildInGameObjects)).GetComponent<EnableRandomChildInGameObjects>().gameObjects = new[] { backgrounds, decorations };

		GameObjectCycler clouds = new GameObject("Clouds", typeof(GameObjectCycler)).GetComponent<GameObjectCycler>();
		clouds.cycledGameObjects = Timer(speed, 3, Falling("Cloud", prefabs, 3, 1.5f, speed, 2), Falling("SmallCloud", prefabs, 1.5f, 1, speed, 2));
		clouds.gameScalingObject = scaling.gameObject;
		clouds.gameSpeedObject = speed.gameObject;
		clouds.cyclingEnabled = false;

		GameObject player = Player(speed, scaling, columns, clouds, light, prefabs);
		new GameObject("PlayerShadow", typeof(SpriteRenderer), typeof(PlayerShadow)).GetComponent<PlayerShadow>().playerObject = player;

		Transform canvas = Canvas();
		ScoreCounter score = Ui("Score", canvas, 0, 440, typeof(Text), typeof(ScoreCounter)).GetComponent<ScoreCounter>();
		score.speedModifierObject = speed.gameObject;
		ScoreIndicator indicator = Ui("Bonus", canvas, 0, 380, typeof(Text), typeof(ScoreIndicator)).GetComponent<ScoreIndicator>();
		AudioManager audio = new GameObject("Audio", typeof(AudioManager)).GetComponent<AudioManager>();
		audio.assetSlow = Sound("SlowMotionSound", audio);
		audio.AssetFly = Sound("JumpSound", audio);
		audio.AssetShield = Sound("ShieldSound", audio);
		audio.Points1 = Sound("PointsSound", audio);
		audio.Points2 = Sound("PointsSound2", audio);
		audio.Points3 = Sound("ShootSound", audio);
		audio.PlaySound = Sound("PlaySound", audio);
		audio.ButtonSound = Sound("ButtonSound", audio);
		audio.GameOver = Sound("GameOverSound", audio);

		ObstacleManager manager = new GameObject("ObstacleManager", typeof(ObstacleManager)).GetComponent<ObstacleManager>();
		manager.speedModifierObject = speed.gameObject;
		manager.columnsContainerObject = columns.gameObject;
		manager.playerObject = player;
		manager.scoreCounter = score;
		manager.scoreIndicator = indicator;
		manager.pickupSpawnAmountModifier = 0.85f;
		manager.bossSpawnScores = new[] { 300, 900, 2000 };
		GameObject dust = Falling("RockDust", prefabs, 1, 1, speed, 1);
		GameObject[] rocks = new GameObject[5];
		for (int i = 0; i < rocks.Length; i++) {
			rocks[i] = Item("Rock" + (i + 1), prefabs, typeof(BadObstacle), typeof(ObstacleDeadAnimation));
			rocks[i].tag = "Rock";
			Set(rocks[i].GetComponent<ObstacleDeadAnimation>(), "deadAnimation", dust);
		}
		manager.obstacles = Timer(speed, 5, rocks);
		manager.pickups = Timer(speed, 4,
			Pickup<PointPickup>("PointsPickup", prefabs, p => p.points = 50),
			Pickup<PointPickup>("BigPointsPickup", prefabs, p => p.points = 100),
			Pickup<ShieldPickup>("ShieldPickup", prefabs, p => p.duration = 5),
			Pickup<SlowMotionPickup>("SlowMotionPickup", prefabs, p => p.duration = 4),
			Pickup<JumpPickup>("JumpPickup", prefabs, p => { }),
			Pickup<ShootPickup>("ShootPickup", prefabs, p => p.duration = 3),
			Pickup<PointPickup>("SmallPointsPickup", prefabs, p => p.points = 25),
			Pickup<ShieldPickup>("LongShieldPickup", prefabs, p => p.duration = 10),
			Pickup<ShootPickup>("BossShootPickup", prefabs, p => p.duration = 5));
		GameObject explosion = Falling("Explosion", prefabs, 3, 3, speed, 1);
		GameObject[] bosses = new GameObject[manager.bossSpawnScores.Length];
		for (int i = 0; i < bosses.Length; i++) {
			bosses[i] = World("Boss" + (i + 1), null, 0, 12, 3, 1.5f, typeof(SpriteRenderer), typeof(Boss));
			Boss boss = bosses[i].GetComponent<Boss>();
			Set(boss, "sizeReference", columns);
			Set(boss, "bossExplosion", explosion);
			Set(boss, "health", 10 + 5 * i);
			boss.onBossKilled.AddListener(manager.ClearBoss);
			World("BossHitbox", bosses[i].transform, 0, 0, 1, 1, typeof(BoxCollider2D)).tag = "Boss";
		}
		manager.bosses = Timer(speed, 1, bosses);
		Tutorial(manager, speed, canvas);
		GameOver(player.GetComponent<PlayerDeadEffect>(), score, canvas);
	}

	static GameObject Player(SpeedModifier speed, GameScaling scaling, ColumnsContainer columns, GameObjectCycler clouds, GameObject light, GameObject prefabs) {
		GameObject player = World("Player", null, 0, -4.98f, 1, 1, typeof(PlayerMovement), typeof(PlayerLerpMovement), typeof(PlayerShieldEffect), typeof(PlayerFloatEffect), typeof(PlayerShootEffect), typeof(PlayerDeadEffect));
		World("PlayerSprite", player.transform, 0, 0, 0.8f, 0.8f, typeof(SpriteRenderer), typeof(BoxCollider2D));
		World("PlayerClone", player.transform, 10, 0, 0.8f, 0.8f, typeof(SpriteRenderer));
		PlayerMovement movement = player.GetComponent<PlayerMovement>();
		movement.columnsContainerObj = columns.gameObject;
		movement.gameScalingObj = scaling.gameObject;
		movement.startingHeightPercentage = -0.78f;
		PlayerLerpMovement lerp = player.GetComponent<PlayerLerpMovement>();
		lerp.speed = 2;
		lerp.speedModifierObject = speed.gameObject;

		GameObjectChildrenCycler shieldCycler = World("Shield", player.transform, 0, 0, 1, 1, typeof(GameObjectChildrenCycler)).GetComponent<GameObjectChildrenCycler>();
		GameObject[] frames = new GameObject[3];
		for (int i = 0; i < frames.Length; i++) {
			frames[i] = World("ShieldFrame" + (i + 1), shieldCycler.transform, 0, 0, 1.2f, 1.2f, typeof(SpriteRenderer));
		}
		shieldCycler.cycledGameObjects = Timer(speed, 0.3f, frames);
		shieldCycler.cyclingEnabled = false;
		PlayerShieldEffect shield = player.GetComponent<PlayerShieldEffect>();
		shield.shieldCyclerObject = shieldCycler.gameObject;
		shield.opacityDelta = 0.5f;
		shield.fadeSpeed = 10;

		PlayerFloatEffect jump = player.GetComponent<PlayerFloatEffect>();
		jump.speedModifierObject = speed.gameObject;
		jump.cloudsObject = clouds.gameObject;
		jump.groundLayer = World("Ground", null, 0, 0, 1, 1);
		Set(player.GetComponent<PlayerShootEffect>(), "bulletPrefab", World("Bullet", prefabs.transform, 0, 0, 0.2f, 0.4f, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Bullet)));
		player.GetComponent<PlayerDeadEffect>().lightFadeInObject = light;
		return player;
	}

	static void Tutorial(ObstacleManager manager, SpeedModifier speed, Transform canvas) {
		Text[] hints = { Label("TutorialMove", canvas, 0, 200, "tutorial_move"), Label("TutorialObstacle", canvas, 0, 200, "tutorial_obstacle"), Label("TutorialPickup", canvas, 0, 200, "tutorial_pickup"), Label("TutorialGoodLuck", canvas, 0, 200, "tutorial_goodluck") };
		TextureFadeInFadeOut highlight = World("TutorialHighlight", null, 0, 2, 6, 1, typeof(SpriteRenderer), typeof(TextureFadeInFadeOut)).GetComponent<TextureFadeInFadeOut>();
		manager.onTutorialReset.AddListener(() => Array.ForEach(hints, h => h.gameObject.SetActive(false)));
		manager.onTutorialStepMovement.AddListener(() => hints[0].gameObject.SetActive(true));
		manager.onTutorialStepObstacle.AddListener(() => hints[1].gameObject.SetActive(true));
		manager.onTutorialStepPickup.AddListener(() => hints[2].gameObject.SetActive(true));
		manager.onTutorialStepGoodLuck.AddListener(() => hints[3].gameObject.SetActive(true));
		manager.onTutorialStepMovement.AddListener(speed.TutorialPause);
		manager.onTutorialStepObstacle.AddListener(speed.TutorialPause);
		manager.onTutorialStepPickup.AddListener(speed.TutorialPause);
		manager.onTutorialStepGoodLuck.AddListener(speed.TutorialPause);
		manager.onTutorialHighLight.AddListener(() => highlight.DoFadeInAndOut(3));
	}

	static void GameOver(PlayerDeadEffect dead, ScoreCounter score, Transform canvas) {
		PopinMovement panel = Ui("GameOverPanel", canvas, 0, 900, typeof(Image), typeof(PopinMovement)).GetComponent<PopinMovement>();
		panel.GetComponent<RectTransform>().sizeDelta = new Vector2(480, 800);
		panel.popDirection = new Vector2(0, -1);
		panel.popDuration = 0.5f;
		panel.delay = 0.5f;
		Transform content = panel.transform;
		Label("GameOverTitle", content, 0, 340, "game_over");
		SyraTorAPI api = Api(content);
		api.scoreScript = score;
		api.gameOverScoreDisplay = Stat("FinalScore", content, 280, "game_score");
		api.gameOverHighScoreDisplay = Stat("Highscore", content, 240, "game_highscore");
		api.gameOverRankDisplay = Stat("Rank", content, 200, "game_rank");
		api.gameOverPlayCountDisplay = Stat("PlayCount", content, 160, "game_plays");
		SetFactScript fact = Fact(content, 0, -60);
		OpenScene opener = Ui("SceneOpener", content, 0, 0, typeof(OpenScene)).GetComponent<OpenScene>();
		CountDownForButton countdown = Ui("RetryCountdown", content, 0, -330, typeof(CountDownForButton)).GetComponent<CountDownForButton>();
		countdown.countDisplay = Label("RetryCount", countdown.transform, 0, 0);
		countdown.onCountDownComplete.AddListener(() => opener.DoOpenScene(gameScene));
		Button("Retry", content, -100, -330, "game_retry", countdown.StartCountdown);
		Button("Menu", content, 100, -330, "game_menu", () => opener.DoOpenScene("MenuScene"));
		dead.onDead.AddListener(api.DoHighScoreSubmit);
		dead.onDead.AddListener(fact.NextFact);
		dead.onDead.AddListener(panel.DoPopIn);
	}

	static Text Stat(string name, Transform parent, float y, string identifier) {
		Label(name + "Label", parent, -100, y, identifier);
		return Label(name, parent, 100, y);
	}

	static AudioSource Sound(string name, AudioManager audio) {
		return World(name, audio.transform, 0, 0, 1, 1, typeof(AudioSource)).GetComponent<AudioSource>();
	}

	static SpawnTimer Timer(SpeedModifier speed, float maximumTime, params GameObject[] objects) {
		return new SpawnTimer { speedModifierObject = speed.gameObject, maximumTime = maximumTime, spawnableObjects = objects };
	}

	static GameObject Item(string name, GameObject prefabs, params Type[] types) {
		GameObject item = World(name, prefabs.transform, 0, 0, 1, 1, typeof(SpriteRenderer), typeof(BoxCollider2D));
		foreach (Type type in types) {
			item.AddComponent(type);
		}
		return item;
	}

	static GameObject Pickup<T>(string name, GameObject prefabs, Action<T> setup) where T : Obstacle {
		GameObject pickup = Item(name, prefabs, typeof(T), typeof(PickupAnimation), typeof(TextureFlipper));
		pickup.GetComponent<TextureFlipper>().fadeSpeed = 3;
		pickup.GetComponent<PickupAnimation>().pickupSpeed = 2;
		setup(pickup.GetComponent<T>());
		return pickup;
	}

	static GameObject Falling(string name, GameObject prefabs, float width, float height, SpeedModifier speed, float speedMultiplier) {
		MovementWithSpeedModifier movement = World(name, prefabs.transform, 0, 0, width, height, typeof(SpriteRenderer), typeof(MovementWithSpeedModifier)).GetComponent<MovementWithSpeedModifier>();
		movement.speedModifier = speed;
		movement.speedMultiplier = speedMultiplier;
		return movement.gameObject;
	}

	public static GameObject World(string name, Transform parent, float x, float y, float width, float height, params Type[] types) {
		GameObject gameObject = Place(new GameObject(name, types), parent, x, y);
		gameObject.transform.localScale = new Vector3(width, height, 1);
		return gameObject;
	}
}
