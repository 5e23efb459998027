using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a score server on a free port, an empty persistentDataPath and the example's host.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly ScoreServer server;
	protected readonly string url;
	protected Session session;
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest() {
		Application.persistentDataPath = folder;
		LocalStorage.data = new GameData();
		int port = FreePort();
		server = new ScoreServer(port, Path.Combine(AppContext.BaseDirectory, "users.json"));
		url = "http://127.0.0.1:" + port + "/";
	}

	public void Dispose() {
		server.Stop();
		if (Directory.Exists(folder)) {
			Directory.Delete(folder, true);
		}
	}

	protected static int FreePort() {
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	protected void Start(string scene = "LoginScene") {
		session = new Session(url, scene);
	}

	protected void Do(params string[] lines) {
		foreach (string line in lines) {
			session.Do(line);
		}
	}

	protected void LogIn(string email = "anna@example.com", string password = "rocks123") {
		Do("select Email", "type " + email, "key Tab", "type " + password, "key Return");
	}

	/// <summary>
	/// Logs in, then opens the game scene from the menu's Play button.
	/// </summary>
	protected void Play(bool playedTutorial = true) {
		Start();
		LogIn();
		LocalStorage.data.playedTutorial = playedTutorial;
		LocalStorage.SaveData(LocalStorage.data);
		Do("press Play");
	}

	/// <summary>
	/// Runs frames until the condition holds; frames spent waiting on a web call don't count.
	/// </summary>
	protected void Until(Func<bool> condition, float seconds = 30) {
		Stopwatch clock = Stopwatch.StartNew();
		for (int frame = 0; !condition(); frame++) {
			Assert.True(frame < seconds / Session.frameTime && clock.ElapsedMilliseconds < 20000, "timed out");
			if (PlayerLoop.waiting) {
				Thread.Sleep(2);
				frame--;
			}
			session.Frames(1);
		}
	}

	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

	protected static T Find<T>(string name) where T : Component {
		return Session.Find<T>(name);
	}

	protected static string Text(string name) {
		return Find<Text>(name).text;
	}

	protected static GameObject Player { get { return GameObject.Find("Player"); } }

	/// <summary>
	/// Drops a copy of one of the game scene's rock or pickup prefabs, as ObstacleManager spawns them.
	/// </summary>
	protected static GameObject Drop(string prefab, float x, float y) {
		ObstacleManager manager = Find<ObstacleManager>("ObstacleManager");
		GameObject original = manager.obstacles.spawnableObjects.Concat(manager.pickups.spawnableObjects).First(o => o.name == prefab);
		GameObject item = UnityEngine.Object.Instantiate(original, new Vector3(x, y, 0), Quaternion.identity);
		Obstacle obstacle = item.GetComponent<Obstacle>();
		obstacle.InitPlayerObject(manager.playerObject);
		obstacle.speedModifier = Find<SpeedModifier>("SpeedModifier");
		return item;
	}

	protected static T Field<T>(object target, string name) {
		return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
	}
}
