using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host: starts LoginScene, runs the frames, feeds the user's input and prints what a player would see.
/// </summary>
public class Session {
	public const float frameTime = 1f / 60;
	readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();

	public static void Main(string[] args) {
		string url = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("SCORE_SERVER_URL") ?? "http://127.0.0.1:5080/";
		Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		Console.WriteLine("Actions: key NAME, click X Y, swipe X1 Y1 X2 Y2, select FIELD, type TEXT, press BUTTON, slide SLIDER VALUE, wait SECONDS, look");
		Session session = new Session(url);
		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine()) {
			Console.WriteLine("> " + line);
			session.Do(line);
		}
	}

	public Session(string scoreServerUrl, string scene = "LoginScene") {
		Scenes.Register(scoreServerUrl);
		SceneManager.LoadScene(scene);
		Frames(1);
		Settle();
	}

	public void Do(string line) {
		string[] words = line.Trim().Split(' ', 2);
		string[] args = words.Length > 1 ? words[1].Split(' ') : new string[0];
		try {
			switch (words[0]) {
				case "key": Tap(Enum.Parse<KeyCode>(args[0], true)); break;
				case "click": HostInput.MoveMouse(Number(args[0]), Number(args[1])); Tap(KeyCode.Mouse0); break;
				case "swipe":
					HostInput.MoveMouse(Number(args[0]), Number(args[1]));
					HostInput.Press(KeyCode.Mouse0);
					Frames(6);
					HostInput.MoveMouse(Number(args[2]), Number(args[3]));
					Tap(KeyCode.Mouse0, false);
					break;
				case "select": Find<InputField>(args[0]).OnPointerClick(new PointerEventData(EventSystem.current)); Frames(1); break;
				case "type": EventSystem.current.currentSelectedGameObject.GetComponent<InputField>().text += words[1]; Frames(1); break;
				case "press": Find<Button>(args[0]).onClick.Invoke(); Frames(1); break;
				case "slide":
					Slider slider = Find<Slider>(args[0]);
					slider.value = Number(args[1]);
					slider.onValueChanged.Invoke();
					Frames(1);
					break;
				case "wait": Frames((int)Math.Round(Number(args[0]) / frameTime)); break;
				case "look": Look(); break;
				default: Console.WriteLine("can't read: " + line); return;
			}
		} catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException) {
			Console.WriteLine("can't do: " + line);
		}
		Settle();
	}

	/// <summary>
	/// Runs frames until no web call is waiting and no scene is opening, then prints.
	/// </summary>
	void Settle() {
		Stopwatch clock = Stopwatch.StartNew();
		string scene;
		do {
			scene = SceneManager.GetActiveScene().name;
			Frames(1);
			while (PlayerLoop.waiting && clock.ElapsedMilliseconds < 10000) {
				Thread.Sleep(5);
				Frames(1);
			}
		} while (scene != SceneManager.GetActiveScene().name && clock.ElapsedMilliseconds < 10000);
		Print();
	}

	public void Frames(int count) {
		for (int i = 0; i < count; i++) {
			PlayerLoop.Frame(frameTime);
		}
	}

	void Tap(KeyCode key, bool press = true) {
		if (press) {
			HostInput.Press(key);
			Frames(1);
		}
		HostInput.Release(key);
		Frames(1);
	}

	static float Number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	public static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Prints each text and input field that changed since the last print, and the texts that went out of view.
	/// </summary>
	void Print() {
		Dictionary<Component, string> now = Object.FindObjectsOfType<Text>().Where(t => t.enabled).ToDictionary(t => (Component)t, t => t.text + (t.fontStyle == FontStyle.Normal ? "" : " (" + t.fontStyle + ")"));
		foreach (InputField field in Object.FindObjectsOfType<InputField>()) {
			now[field] = field.name == "Password" ? new string('*', field.text.Length) : field.text;
		}
		foreach (KeyValuePair<Component, string> text in now.Where(t => !shown.TryGetValue(t.Key, out string before) || before != t.Value)) {
			Console.WriteLine("  " + text.Key.name + ": " + text.Value);
		}
		foreach (Component gone in shown.Keys.Where(k => k && !now.ContainsKey(k))) {
			Console.WriteLine("  " + gone.name + ": (hidden)");
		}
		shown.Clear();
		foreach (KeyValuePair<Component, string> text in now) {
			shown[text.Key] = text.Value;
		}
	}

	static void Look() {
		foreach (Renderer renderer in Object.FindObjectsOfType<Renderer>().Where(r => r.enabled)) {
			Bounds bounds = renderer.bounds;
			Console.WriteLine($"  {renderer.name} at {(Vector2)bounds.center} size {(Vector2)bounds.size} alpha {renderer.material.color.a:0.00}");
		}
		foreach (Graphic graphic in Object.FindObjectsOfType<Graphic>().Where(g => g.enabled && !(g is Text))) {
			Console.WriteLine($"  {graphic.name} (screen) at {(Vector2)graphic.transform.position} alpha {graphic.color.a:0.00}");
		}
		foreach (Light light in Object.FindObjectsOfType<Light>().Where(l => l.enabled)) {
			Console.WriteLine($"  {light.name} intensity {light.intensity:0.00}");
		}
		foreach (Slider slider in Object.FindObjectsOfType<Slider>().Where(s => s.enabled)) {
			Console.WriteLine($"  {slider.name} (screen) at {(Vector2)slider.transform.position} value {slider.value:0.00} volume {AudioListener.volume:0.00}");
		}
	}
}
