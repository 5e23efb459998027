// Stands in for Unity's Transform and RectTransform: a parent chain of positions and scales, rotation kept as Euler angles.
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public void SetParent(Transform newParent) {
			Vector3 world = position;
			if (parentTransform != null) {
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
			position = world;
		}

		public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set {
				if (parent == null) {
					localPosition = value;
					return;
				}
				Vector3 scale = parent.lossyScale;
				Vector3 offset = value - parent.position;
				localPosition = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
			}
		}

		static float Divide(float value, float scale) {
			return scale == 0 ? 0 : value / scale;
		}

		public Quaternion rotation { get { return Quaternion.Euler(localEulerAngles); } set { localEulerAngles = value.eulerAngles; } }
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2(100, 100);
	}
}
