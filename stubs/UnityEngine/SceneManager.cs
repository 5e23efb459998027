// Stands in for Unity's scene loading: a scene is what the host's builder for its name creates.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static string activeScene = string.Empty;
		static string pendingScene;

		public static void Register(string name, Action builder) {
			builders[name] = builder;
		}

		public static Scene GetActiveScene() {
			return new Scene { name = activeScene };
		}

		public static void LoadScene(string name) {
			pendingScene = name;
		}

		internal static void LoadPending() {
			if (pendingScene == null) {
				return;
			}
			string name = pendingScene;
			pendingScene = null;
			PlayerLoop.DestroyAll();
			activeScene = name;
			Time.LevelLoaded();
			Console.WriteLine("scene: " + name);
			builders[name]();
		}
	}
}
