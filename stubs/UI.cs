// Stands in for the Unity engine's UI, events and pointer input: texts and images keep their
// state, nothing is drawn; the host builds meshes and sends pointer presses.
using System.Collections.Generic;

namespace UnityEngine {
	public struct UIVertex {
		public Vector3 position;
		public Color32 color;
	}
}

namespace UnityEngine.UI {
	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class VertexHelper {
		readonly List<UIVertex> vertices = new List<UIVertex>();

		public int currentVertCount {
			get { return vertices.Count; }
		}

		public void AddVert(UIVertex v) {
			vertices.Add(v);
		}

		public void GetUIVertexStream(List<UIVertex> stream) {
			// This copies the vertex list as it stands, unlike Unity, which fills the stream three
			// vertices per triangle from its indices.
			stream.Clear();
			stream.AddRange(vertices);
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i) {
			vertex = vertices[i];
		}

		public void SetUIVertex(UIVertex vertex, int i) {
			vertices[i] = vertex;
		}
	}

	public abstract class BaseMeshEffect : MonoBehaviour {
		public virtual bool IsActive() {
			return isActiveAndEnabled;
		}

		public abstract void ModifyMesh(VertexHelper vh);
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		event UnityAction listeners;

		public void AddListener(UnityAction call) {
			listeners += call;
		}

		public void Invoke() {
			listeners?.Invoke();
		}
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
	}

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}
}
