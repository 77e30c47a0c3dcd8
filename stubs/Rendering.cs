// Stands in for the Unity engine's particles, sprites, textures, materials and the orthographic
// camera's maths. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public bool enableEmission;
		public float time;

		public void Play() {
			// Only Stop clears the flag here, unlike Unity, where isPlaying also turns false once
			// a non-looping system has finished.
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}

		public void Simulate(float t, bool withChildren, bool restart) {
			time = restart ? t : time + t;
		}
	}

	public class SpriteRenderer : Component {
		public bool enabled = true;
		public Sprite sprite;
		public Color color = Color.white;
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
		}
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			// The rect and pivot are dropped here, unlike Unity's Sprite, which keeps them.
			return new Sprite { texture = texture };
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public void SetTexture(string name, Texture value) {
			textures[name] = value;
		}

		public Texture GetTexture(string name) {
			return textures.TryGetValue(name, out Texture t) ? t : null;
		}
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public int pixelWidth = 1280;
		public int pixelHeight = 720;

		public static Camera main {
			get {
				foreach (GameObject go in EngineHost.objects) {
					if (go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c && c.isActiveAndEnabled) return c;
				}
				return null;
			}
		}

		float HalfWidth {
			get { return orthographicSize * pixelWidth / pixelHeight; }
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 d = position - transform.position;
			return new Vector3(d.x / (2f * HalfWidth) + 0.5f, d.y / (2f * orthographicSize) + 0.5f, d.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - 0.5f) * 2f * HalfWidth, c.y + (position.y - 0.5f) * 2f * orthographicSize, c.z + position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}
	}
}
