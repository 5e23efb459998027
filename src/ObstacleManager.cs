/*
 * Decides what falls down the columns. Each time the obstacles SpawnTimer fires its callback, it
 * runs one tutorial step until the tutorial has been played. Otherwise it checks the score against
 * the next boss threshold and spawns a row of normal or boss objects. Each spawned object is
 * parented here and given the player and the shared SpeedModifier; from then on Obstacle moves it
 * and tests collisions. Spawning stops while the speed modifier reports a pause or a tutorial
 * pause.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Events;

public class ObstacleManager : MonoBehaviour {
	public SpawnTimer obstacles;
	public SpawnTimer pickups;
	public SpawnTimer bosses;

	public int[] bossSpawnScores;
	public GameObject currentBoss;

	/// <summary>
	/// Counts boss rows that reached their pickup slot; on every fifth such row the slot holds a
	/// pickup.
	/// </summary>
	private int bossItemSkipCounter = 0;

	public ScoreCounter scoreCounter;
	public ScoreIndicator scoreIndicator;

	public UnityEvent onTutorialReset;
	public UnityEvent onTutorialStepMovement;
	public UnityEvent onTutorialStepObstacle;
	public UnityEvent onTutorialStepPickup;
	public UnityEvent onTutorialStepGoodLuck;
	public UnityEvent onTutorialHighLight;
	bool debugTutorial = false; // set to true to reset tutorial


	public GameObject speedModifierObject;
	public GameObject columnsContainerObject;
	public GameObject playerObject;
	private PlayerMovement playerMovementScript;
	private ColumnsContainer columnsContainer;
	private SpeedModifier speedModifier;
	/// <summary>
	/// The earliest time a pickup may spawn; each pickup pushes it pickups.maximumTime ahead.
	/// </summary>
	private float pickUpAllowedSpawnTime;
	/// <summary>
	/// -1 before the first boss, so bossSpawnScores[0] is the first threshold checked.
	/// </summary>
	private int lastBossIndex = -1;

	/// <summary>
	/// A pickup replaces an obstacle when Random.value exceeds this. At 1.0 that cannot happen,
	/// which leaves only the forced middle-column pickup.
	/// </summary>
	public float pickupSpawnAmountModifier = 1.0f;
	/// <summary>
	/// Starts at -1; DoTutorialUpdate counts it up by one per tick between its scripted steps.
	/// </summary>
	private int tutorialSteps = -1;

	/// <summary>
	/// The spawn y is this plus a column offset; for example 5.25 + 2.0 = 7.25 for column 2 in
	/// normal rows.
	/// </summary>
	private float baseStartHeight = 5.25f;
	/// <summary>
	/// Spawn height patterns for columns 0–4 during boss fights, chosen by lastBossIndex modulo the
	/// number of patterns.
	/// </summary>
	private List<List<float>> yOffsetPerColumnAndBossIndex = new List<List<float>>() {
		new List<float>() { 0.0f, 0.0f, 0.0f, 0.0f, 0.0f },
		new List<float>() { 0.0f, 0.5f, 1.0f, 1.5f, 2.0f },
		new List<float>() { 2.0f, 1.5f, 1.0f, 0.5f, 0.0f },
		new List<float>() { 0.0f, 2.0f, 0.0f, 2.0f, 0.0f }
	};

	private List<float> yOffsetPerColumn = new List<float>() { 0.0f, 1.0f, 2.0f, 1.0f, 0.0f };

	private void Start () {
		onTutorialReset.Invoke();

		speedModifier = speedModifierObject.GetComponent<SpeedModifier>();
		columnsContainer = columnsContainerObject.GetComponent<ColumnsContainer>();
		playerMovementScript = playerObject.GetComponent<PlayerMovement>();
		// No pickup can appear during the first pickups.maximumTime seconds.
		pickUpAllowedSpawnTime = Time.time + pickups.maximumTime;
	}

	/// <summary>
	/// Each tick does one step. Tick 0 shows the movement hint; tick 1 spawns obstacles[4] in
	/// column 2; tick 3 shows the obstacle hint; tick 6 spawns pickups[0] in column 2; tick 8 shows
	/// the pickup hint; tick 14 says good luck; tick 19 finishes the tutorial. Every other value
	/// only counts up, starting from -1.
	/// </summary>
	private void DoTutorialUpdate () {
		GameObject tutObject = null;
		Vector3 tutPos = columnsContainer.GetColumnByIndex(2).transform.position;
		if (tutorialSteps == 0) {
			onTutorialReset.Invoke();
			onTutorialStepMovement.Invoke();
			tutorialSteps = 1;
		} else if (tutorialSteps == 1) {
			tutPos = new Vector2(tutPos.x, baseStartHeight + yOffsetPerColumn[2] + 0.8f);
			tutObject = Instantiate(obstacles.spawnableObjects[4], tutPos, Quaternion.identity);
			onTutorialReset.Invoke();
			tutorialSteps = 2;
		} else if (tutorialSteps == 3) {
			onTutorialStepObstacle.Invoke();
			onTutorialHighLight.Invoke();
			tutorialSteps = 4;
		} else if (tutorialSteps == 6) {
			tutPos = new Vector2(tutPos.x, baseStartHeight + yOffsetPerColumn[2] + 0.8f);
			tutObject = Instantiate(pickups.spawnableObjects[0], tutPos, Quaternion.identity);
			onTutorialReset.Invoke();
			tutorialSteps = 7;
		} else if (tutorialSteps == 8) {
			onTutorialStepPickup.Invoke();
			onTutorialHighLight.Invoke();
			tutorialSteps = 9;
		} else if (tutorialSteps == 14) {
			onTutorialReset.Invoke();
			onTutorialStepGoodLuck.Invoke();
			tutorialSteps = 15;
		} else if (tutorialSteps > 18) {
			onTutorialReset.Invoke();
			FinishTutorial();
		} else {
			tutorialSteps++;
		}

		// Tutorial objects get the same setup as normal spawns, so they scroll and collide.
		if (tutObject != null) {
			tutObject.transform.parent = transform;
			tutObject.transform.position = tutPos;
			tutObject.transform.localScale = Vector3.one;
			var tutObj = tutObject.GetComponent<Obstacle>();
			tutObj.InitPlayerObject(playerObject);
			tutObj.speedModifier = speedModifier;
		}
	}

	/// <summary>
	/// Saving playedTutorial sends later ticks down the normal spawning path.
	/// </summary>
	private void FinishTutorial () {
		LocalStorage.data.playedTutorial = true;
		debugTutorial = false;
		LocalStorage.SaveData(LocalStorage.data);
	}

	private void SpawnNormalObstacles () {
		List<int> obstacleList = new List<int>();

		// At a difficulty of 0 or below, no row is spawned.
		if (speedModifier.difficulty > 0.0f) {
			for (int i = 0; i < columnsContainer.columnAmount; i++) {
				// Each column is taken with a chance of about difficulty, and the player's target
				// column is always taken before trimming.
				if (Random.value > (1.0f - speedModifier.difficulty) || playerMovementScript.targetColumnIndex == i) {
					obstacleList.Add(i);
				}
			}

			// These trims run in order, each on the count left by the one before, so low
			// difficulty cascades. With 5 columns, difficulty 0.1 and all 5 chosen, the count goes
			// 5→4→3→2→1. At 0.7 only the full-row trim applies. Any trim may remove the player's
			// column.
			if (obstacleList.Count == columnsContainer.columnAmount) {
				obstacleList.RemoveAt(Random.Range(0, obstacleList.Count));
			}

			if (speedModifier.difficulty < 0.6f && obstacleList.Count == columnsContainer.columnAmount - 1) {
				obstacleList.RemoveAt(Random.Range(0, obstacleList.Count));
			}

			if ((speedModifier.difficulty < 0.4f || (speedModifier.difficulty < 0.6f && Random.value > 0.5f)) && obstacleList.Count == columnsContainer.columnAmount - 2) {
				obstacleList.RemoveAt(Random.Range(0, obstacleList.Count));
			}

			if (speedModifier.difficulty < 0.2f && obstacleList.Count == columnsContainer.columnAmount - 3) {
				obstacleList.RemoveAt(Random.Range(0, obstacleList.Count));
			}

			// When columns 1, 2 and 3 are all occupied, column 2 is marked so it gets a pickup or
			// nothing, never an obstacle.
			int noPickUpIndex = -1;
			int noPickUpTwo = 0;
			for (int i = 0; i < obstacleList.Count; i++) {
				if (obstacleList[i] == 1 || obstacleList[i] == 2 || obstacleList[i] == 3) {
					noPickUpTwo++;
					if (noPickUpTwo == 3) {
						noPickUpIndex = 2;
					}
				}
			}

			for (int i = 0; i < obstacleList.Count; i++) {
				Vector3 spawnPos = columnsContainer.GetColumnByIndex(obstacleList[i]).transform.position;
				spawnPos = new Vector2(spawnPos.x, baseStartHeight + yOffsetPerColumn[obstacleList[i]]);
				GameObject spawnObject = null;
				// The pickup cooldown gates both cases; while it runs, the marked column stays
				// empty.
				if ((Random.value > pickupSpawnAmountModifier || obstacleList[i] == noPickUpIndex) && pickUpAllowedSpawnTime < Time.time) {
					pickUpAllowedSpawnTime = Time.time + pickups.maximumTime;
					spawnObject = Instantiate(pickups.spawnableObjects[Random.Range(0, pickups.spawnableObjects.Length)], spawnPos, Quaternion.identity);
				} else if (obstacleList[i] != noPickUpIndex) {
					spawnObject = Instantiate(obstacles.spawnableObjects[Random.Range(0, obstacles.spawnableObjects.Length)], spawnPos, Quaternion.identity);
				}

				if (spawnObject != null) {
					spawnObject.transform.parent = transform;
					spawnObject.transform.position = spawnPos;
					spawnObject.transform.localScale = Vector3.one;
					Obstacle spawnObj = spawnObject.GetComponent<Obstacle>();
					if (spawnObj != null) {
						spawnObj.InitPlayerObject(playerObject);
						spawnObj.speedModifier = speedModifier;
					}
				}
			}
		}
	}

	private void SpawnBossObstacles () {
		List<int> obstacleList = new List<int>();
		for (int i = 0; i < columnsContainer.columnAmount; i++) {
			// Each column is taken with a chance of about difficulty + 0.1, plus the player's
			// column, and boss rows are not trimmed.
			if (Random.value > (1.0f - speedModifier.difficulty - 0.1f) || playerMovementScript.targetColumnIndex == i) {
				obstacleList.Add(i);
			}
		}

		// One chosen entry becomes the pickup slot. It stays empty except every fifth time, when
		// pickups[8] spawns there.
		int pickupIndex = Random.Range(0, obstacleList.Count);

		for (int i = 0; i < obstacleList.Count; i++) {
			Vector3 spawnPos = columnsContainer.GetColumnByIndex(obstacleList[i]).transform.position;
			// Heights follow the current boss's pattern; for example the second boss (index 1)
			// rises from 0.0 at column 0 to 2.0 at column 4.
			spawnPos = new Vector2(spawnPos.x, baseStartHeight + yOffsetPerColumnAndBossIndex[lastBossIndex % yOffsetPerColumnAndBossIndex.Count][obstacleList[i]]);
			
			GameObject spawnObject = null;
			if (i == pickupIndex) {
				bossItemSkipCounter++;
				
				if (bossItemSkipCounter > 4) {
					spawnObject = Instantiate(pickups.spawnableObjects[8], spawnPos, Quaternion.identity);
					bossItemSkipCounter = 0;
				}
			} else {
				spawnObject = Instantiate(obstacles.spawnableObjects[Random.Range(0, obstacles.spawnableObjects.Length)], spawnPos, Quaternion.identity);
			}

			if (spawnObject != null) {
				spawnObject.transform.parent = transform;
				spawnObject.transform.position = spawnPos;
				spawnObject.transform.localScale = Vector3.one;
				Obstacle spawnObj = spawnObject.GetComponent<Obstacle>();
				if (spawnObj != null) {
					spawnObj.InitPlayerObject(playerObject);
					spawnObj.speedModifier = speedModifier;
				}
			}
		}
	}

	/// <summary>
	/// Adds 500 straight to the score and clears currentBoss, so the next tick spawns normal rows
	/// again.
	/// </summary>
	public void ClearBoss () {
		currentBoss = null;
		scoreCounter.score += 500;
		scoreCounter.bossActive = false;
		scoreIndicator.FlashText("Boss Killed! +500", 2f);
	}

	private void CheckForNewBoss () {
		// Thresholds are taken in order, at most one per tick, including while a boss is active.
		// The boss object is taken from bosses.spawnableObjects and started in place, not
		// instantiated.
		if (lastBossIndex + 1 < bossSpawnScores.Length && bossSpawnScores[lastBossIndex + 1] <= scoreCounter.score) {
			lastBossIndex += 1;
			currentBoss = bosses.spawnableObjects[lastBossIndex];
			scoreCounter.bossActive = true;
			currentBoss.GetComponent<Boss>().StartBossSequence();
		}

	}

	private void Update () {
		if (speedModifier.paused || speedModifier.isTutorialPause) {
			return;
		}

		// All spawning and tutorial steps run only when the obstacles timer fires this callback.
		obstacles.UpdateTimer(Time.deltaTime, (SpawnTimer spawner) => {
			if (!LocalStorage.data.playedTutorial || debugTutorial) {
				DoTutorialUpdate();
				return;
			}
			
			CheckForNewBoss();
			
			if (currentBoss == null) {
				SpawnNormalObstacles();
			} else {
				SpawnBossObstacles();
			}
		});
	}
}
