// Stands in for the Unity engine's Transform: a hierarchy with positions only (position = parent's
// position + localPosition); rotation and scale are kept but do not act on children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public void SetParent(Transform newParent) {
			Vector3 keep = position;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			position = keep;
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}

		public Vector3 forward {
			// Always world forward here, unlike Unity, whose forward turns with the rotation.
			get { return Vector3.forward; }
		}

		public Vector3 TransformPoint(Vector3 point) {
			// Only the position offset applies here; Unity's TransformPoint also applies rotation
			// and scale.
			return point + position;
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			return point - position;
		}
	}
}
