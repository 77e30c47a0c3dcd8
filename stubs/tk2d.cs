// Stands in for two scripts of 2D Toolkit, a paid engine plug-in, written from their callers:
// the camera's zoom (acting on the Camera's orthographic size) and a text mesh's text and colour.
using UnityEngine;

public class tk2dCamera : MonoBehaviour {
	public bool forceResolutionInEditor;
	float zoomFactor = 1f;
	float nativeOrthographicSize;
	Camera cam;

	void Awake() {
		cam = GetComponent<Camera>();
		nativeOrthographicSize = cam.orthographicSize;
	}

	public float ZoomFactor {
		get { return zoomFactor; }
		set {
			zoomFactor = value;
			if (cam) cam.orthographicSize = nativeOrthographicSize / value;
		}
	}
}

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
}
