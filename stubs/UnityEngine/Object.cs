// Stands in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			if (!a || !b) {
				return !a && !b;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return other is Object o ? this == o : other == null && !this;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		internal Object Copy() {
			return (Object)MemberwiseClone();
		}

		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject;
			return Instantiate(original, source.transform.position, source.transform.rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return Instantiate(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
			GameObject copy = PlayerLoop.Clone(original as GameObject, parent);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy as T;
		}

		public static void Destroy(Object obj) {
			PlayerLoop.Destroy(obj);
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return PlayerLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name, params Type[] types) {
			this.name = name;
			AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (Type type in types.Where(t => t != typeof(RectTransform))) {
				AddComponent(type);
			}
			PlayerLoop.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			SerializedFields.Fill(component);
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T GetComponentInChildren<T>() {
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>() {
			return Hierarchy().Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
		}

		internal IEnumerable<GameObject> Hierarchy() {
			return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy()));
		}

		public static GameObject Find(string name) {
			return PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return gameObject.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return PlayerLoop.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines() {
			PlayerLoop.StopCoroutines(this);
		}
	}

	public class ScriptableObject : Object {
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal IEnumerator waitingOn;
	}

	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenuAttribute : Attribute {
		public string fileName;
		public string menuName;
		public int order;
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}
}
