// Stands in for Unity's engine services and built-in components: screen, camera, log, application, audio, light, renderers and colliders.
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Screen {
		public static int width { get { return 540; } }
		public static int height { get { return 960; } }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }

		public Vector3 ViewportToWorldPoint(Vector3 viewport) {
			float halfHeight = orthographicSize;
			float halfWidth = halfHeight * Screen.width / Screen.height;
			return new Vector3(transform.position.x + (viewport.x * 2 - 1) * halfWidth, transform.position.y + (viewport.y * 2 - 1) * halfHeight, viewport.z);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine("log: " + message);
		}
	}

	public enum SystemLanguage { English, French, Unknown }

	public static class Application {
		static string dataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");

		public static int targetFrameRate;

		public static string persistentDataPath {
			get {
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static SystemLanguage systemLanguage {
			get {
				string language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
				return language == "fr" ? SystemLanguage.French : language == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
			}
		}

		public static void OpenURL(string url) {
			Console.WriteLine("open url: " + url);
		}
	}

	public static class QualitySettings {
		public static int vSyncCount = 1;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioSource : Behaviour {
		public bool playOnAwake;

		public void Play() {
			Console.WriteLine("sound: " + name);
		}

		public void Stop() {
		}
	}

	public class Light : Behaviour {
		public float intensity = 1;
	}

	public class Material {
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
	}

	public class Sprite : Object {
	}

	public class Texture : Object {
		public int width;
		public int height;
	}

	public class Renderer : Component {
		Material ownMaterial;
		Renderer materialOwner;
		public bool enabled = true;

		public Material material {
			get {
				if (materialOwner != this) {
					ownMaterial = new Material { color = ownMaterial?.color ?? Color.white, mainTextureOffset = ownMaterial?.mainTextureOffset ?? Vector2.zero };
					materialOwner = this;
				}
				return ownMaterial;
			}
		}

		public Bounds bounds { get { return Collider2D.WorldBox(transform); } }
	}

	public class SpriteRenderer : Renderer {
	}

	public class Collider2D : Behaviour {
		public Bounds bounds { get { return WorldBox(transform); } }

		internal static Bounds WorldBox(Transform transform) {
			Vector3 scale = transform.lossyScale;
			return new Bounds(transform.position, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)));
		}
	}

	public class BoxCollider2D : Collider2D {
	}

	public class MeshCollider : Component {
		public Bounds bounds { get { return Collider2D.WorldBox(transform); } }
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
