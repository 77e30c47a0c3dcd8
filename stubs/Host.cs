// Stands in for the Unity engine's player loop, clock, input, layers and scene loading.
// EngineHost is not Unity API: it is the small host-side loop that the example and the tests drive
// (a frame, running N seconds, keys, registering a scene's build code, a reset for tests).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class EngineHost {
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressedSinceFrame = new HashSet<KeyCode>();
		internal static bool building;
		internal static bool inFixedStep;
		internal static int frameCount;
		internal static float time, fixedTime, realTime, deltaTime, timeScale = 1f;
		internal static string activeScene = "", sceneToLoad;

		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		public static void Press(KeyCode key) {
			held.Add(key);
			pressedSinceFrame.Add(key);
		}

		public static void Release(KeyCode key) {
			held.Remove(key);
		}

		public static void Run(float seconds) {
			int frames = (int)System.Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>
		/// One frame of 1/60 s of real time: Start, the fixed steps that scaled time calls for
		/// (FixedUpdate, then bodies move), Update, coroutines, then destroys and a scene load.
		/// </summary>
		public static void Frame() {
			frameCount++;
			realTime += FrameTime;
			deltaTime = FrameTime * timeScale;
			time += deltaTime;
			down = pressedSinceFrame;
			pressedSinceFrame = new HashSet<KeyCode>();
			ForEachBehaviour(mb => {
				if (mb.started) return;
				mb.started = true;
				Call(mb, "Start", null);
			});
			inFixedStep = true;
			while (fixedTime + Time.fixedDeltaTime <= time + 1e-5f) {
				fixedTime += Time.fixedDeltaTime;
				ForEachBehaviour(mb => Call(mb, "FixedUpdate", null));
				// Bodies here only move by their velocity, with drag applied each fixed step.
				// Unlike Unity's 2D physics, there is no gravity, rotation or collision.
				foreach (GameObject go in objects.ToArray()) {
					Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
					if (rb == null || !go.activeInHierarchy) continue;
					rb.velocity *= 1f / (1f + rb.drag * Time.fixedDeltaTime);
					go.transform.position += (Vector3)(rb.velocity * Time.fixedDeltaTime);
				}
			}
			inFixedStep = false;
			ForEachBehaviour(mb => { if (mb.started) Call(mb, "Update", null); });
			foreach (Coroutine c in coroutines.ToArray()) {
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) {
					coroutines.Remove(c);
				} else if (c.Ready) {
					c.Step();
					if (c.done) coroutines.Remove(c);
				}
			}
			EndOfFrame();
		}

		static void EndOfFrame() {
			DestroyPending();
			if (sceneToLoad == null) return;
			activeScene = sceneToLoad;
			sceneToLoad = null;
			foreach (GameObject go in objects.ToArray()) {
				if (!go.transform.root.gameObject.keptOnLoad) DestroyNow(go);
			}
			int first = objects.Count;
			building = true;
			scenes[activeScene]();
			building = false;
			foreach (GameObject go in objects.GetRange(first, objects.Count - first)) {
				if (go.activeInHierarchy) WakeOwn(go);
			}
			DestroyPending();
		}

		static void DestroyPending() {
			while (toDestroy.Count > 0) {
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				if (o is GameObject go) {
					DestroyNow(go);
				} else if (o is Component c && c) {
					if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Call(mb, "OnDisable", null);
					c.owner.components.Remove(c);
					c.destroyed = true;
				}
			}
		}

		static void DestroyNow(GameObject go) {
			if (!go) return;
			foreach (Transform child in go.transform) DestroyNow(child.gameObject);
			if (go.activeInHierarchy) Deactivate(go);
			foreach (Component c in go.components) c.destroyed = true;
			go.transform.SetParent(null);
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>
		/// Destroys everything, kept objects too, and starts the clock, input and the scripts'
		/// static fields anew, as a fresh start of the player would.
		/// </summary>
		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			held.Clear();
			down.Clear();
			pressedSinceFrame.Clear();
			frameCount = 0;
			time = fixedTime = realTime = deltaTime = 0f;
			timeScale = 1f;
			activeScene = "";
			sceneToLoad = null;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				if (!Array.Exists(assembly.GetReferencedAssemblies(), n => n.Name == typeof(EngineHost).Assembly.GetName().Name)) continue;
				foreach (Type type in assembly.GetTypes()) {
					if (!type.IsSubclassOf(typeof(MonoBehaviour))) continue;
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
					}
				}
			}
		}

		static void ForEachBehaviour(Action<MonoBehaviour> action) {
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && mb.awake && mb.isActiveAndEnabled && !mb.destroyed) action(mb);
				}
			}
		}

		internal static void Activate(GameObject go) {
			if (building) return;
			WakeOwn(go);
			foreach (Transform child in go.transform) {
				if (child.gameObject.activeSelf) Activate(child.gameObject);
			}
		}

		static void WakeOwn(GameObject go) {
			foreach (Component c in go.components.ToArray()) Wake(c);
		}

		internal static void Wake(Component c) {
			if (!(c is MonoBehaviour mb) || !c.owner.activeInHierarchy || c.destroyed) return;
			if (!mb.awake) {
				mb.awake = true;
				Call(mb, "Awake", null);
			}
			if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null);
		}

		internal static void Deactivate(GameObject go) {
			foreach (Transform child in go.transform) {
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
			}
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb && mb.awake && mb.enabled) Call(mb, "OnDisable", null);
			}
		}

		internal static MethodInfo Find(Type type, string name, int parameters) {
			if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length == parameters) found = m;
				}
			}
			methods[(type, name, parameters)] = found;
			return found;
		}

		/// <summary>
		/// Calls a script's method by name, with the value when it takes one, as Unity's messages do.
		/// </summary>
		internal static void Call(Component target, string name, object value) {
			MethodInfo m = Find(target.GetType(), name, 1) ?? Find(target.GetType(), name, 0);
			if (m == null) return;
			try {
				m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
	}

	public static class Time {
		public static float fixedDeltaTime = 0.02f;

		public static float time {
			get { return EngineHost.inFixedStep ? EngineHost.fixedTime : EngineHost.time; }
		}

		public static float deltaTime {
			get { return EngineHost.inFixedStep ? fixedDeltaTime : EngineHost.deltaTime; }
		}

		public static float unscaledDeltaTime {
			// Always exactly 1/60 s after the first frame, and 0 before it, whereas Unity reports
			// the measured real time of the last frame.
			get { return EngineHost.frameCount == 0 ? 0f : EngineHost.FrameTime; }
		}

		public static float realtimeSinceStartup {
			get { return EngineHost.realTime; }
		}

		public static float timeScale {
			get { return EngineHost.timeScale; }
			set { EngineHost.timeScale = value; }
		}
	}

	public enum KeyCode {
		/// <summary>
		/// Only these keys exist here, numbered from 0 in this order; Unity's KeyCode has many more
		/// keys, with other values.
		/// </summary>
		None, A, D, W, Alpha1, Alpha2, LeftArrow, RightArrow, UpArrow
	}

	public static class Input {
		public static bool GetKey(KeyCode key) {
			return EngineHost.held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key) {
			return EngineHost.down.Contains(key);
		}
	}

	public struct LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		/// <summary>
		/// Each layer name gets its own number, from 8 up in the order the names are first asked.
		/// </summary>
		public static int NameToLayer(string layerName) {
			// An unknown name gets a new number here instead of Unity's -1 for an undefined layer.
			// Because Default is already stored, the first new name gets 1 + 7 = 8.
			if (!layers.TryGetValue(layerName, out int layer)) {
				layer = layers.Count + 7;
				layers[layerName] = layer;
			}
			return layer;
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	public static class SceneManager {
		public static void LoadScene(string sceneName) {
			EngineHost.sceneToLoad = sceneName;
		}

		public static Scene GetActiveScene() {
			return new Scene { name = EngineHost.activeScene };
		}
	}
}
