// Stands in for Unity's UI, UnityEvents and EventSystem: the components the scripts and their scenes use.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	[System.Serializable]
	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			listeners.Add(call);
		}

		public void Invoke() {
			foreach (UnityAction call in listeners.ToList()) {
				call();
			}
		}
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		public static EventSystem current { get; private set; }
		public GameObject currentSelectedGameObject { get; private set; }

		void Awake() {
			current = this;
		}

		public void SetSelectedGameObject(GameObject selected, BaseEventData eventData = null) {
			currentSelectedGameObject = selected;
		}
	}

	public class BaseEventData {
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData {
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text;
		public FontStyle fontStyle;
	}

	public class Image : Graphic {
		public Sprite sprite;
		public Sprite overrideSprite;
	}

	public class RawImage : Graphic {
		public Texture texture;
	}

	public class AspectRatioFitter : MonoBehaviour {
		public float aspectRatio = 1;
	}

	public class Selectable : MonoBehaviour {
		public Selectable FindSelectableOnDown() {
			Vector3 here = transform.position;
			return FindObjectsOfType<Selectable>().Where(s => s.transform.position.y < here.y)
				.OrderByDescending(s => s.transform.position.y).ThenBy(s => Mathf.Abs(s.transform.position.x - here.x)).FirstOrDefault();
		}
	}

	public class Button : Selectable {
		public UnityEvent onClick;
	}

	public class Slider : Selectable {
		public float value;
		public UnityEvent onValueChanged;
	}

	public class InputField : Selectable {
		public string text;

		public void OnPointerClick(PointerEventData eventData) {
			EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}
}
