// Stands in for the Unity engine (Unity can't be had here): objects, components and the script
// lifecycle, run by EngineHost. Not Unity's code; only the members the game and the example use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public static void Destroy(Object obj) {
			if (obj) EngineHost.toDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			// A child's call keeps its whole root here, unlike Unity, which only warns and acts on
			// root objects alone.
			go.transform.root.gameObject.keptOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject go in EngineHost.objects) {
				if (!go.activeInHierarchy) continue;
				T found = go.GetComponent<T>();
				if (found != null) return found;
			}
			return null;
		}

		static bool IsNull(Object o) {
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public override bool Equals(object other) {
			return other is Object o ? this == o : other == null && IsNull(this);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		bool active = true;
		public int layer;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			EngineHost.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (value == active) return;
			bool wasActive = activeInHierarchy;
			if (wasActive) EngineHost.Deactivate(this);
			active = value;
			if (!wasActive && activeInHierarchy) EngineHost.Activate(this);
		}

		void Attach(Component c) {
			c.owner = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			if (activeInHierarchy && !EngineHost.building) EngineHost.Wake(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T found) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) {
			if (!activeInHierarchy) return;
			foreach (Component c in components) {
				if (c is T t) found.Add(t);
			}
			foreach (Transform child in transform) child.gameObject.Collect(found);
		}

		public void SendMessage(string methodName, object value) {
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour) EngineHost.Call(c, methodName, value);
			}
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } }

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() {
			return owner.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return owner.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && owner != null && owner.activeInHierarchy && mb.awake) {
					EngineHost.Call(this, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}

		public bool isActiveAndEnabled {
			get { return isEnabled && owner != null && owner.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awake;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine(this, routine);
			c.Step();
			if (!c.done) EngineHost.coroutines.Add(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName) {
			MethodInfo m = EngineHost.Find(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		object waitingFor;
		float resumeAt;
		int steppedInFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready {
			get {
				switch (waitingFor) {
				case WaitForSeconds _: return Time.time >= resumeAt;
				case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= resumeAt;
				// Any other yielded value, a started Coroutine included, resumes on the next frame
				// in this stub, unlike Unity, which waits for a yielded coroutine to finish.
				default: return steppedInFrame < EngineHost.frameCount;
				}
			}
		}

		internal void Step() {
			steppedInFrame = EngineHost.frameCount;
			done = !routine.MoveNext();
			waitingFor = done ? null : routine.Current;
			if (waitingFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
			if (waitingFor is WaitForSecondsRealtime r) resumeAt = Time.realtimeSinceStartup + r.seconds;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction {
		internal readonly float seconds;

		public WaitForSecondsRealtime(float time) {
			seconds = time;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute {
		/// <summary>
		/// The limits are dropped in this stub, unlike Unity's RangeAttribute, which keeps them in
		/// its min and max fields.
		/// </summary>
		public RangeAttribute(float min, float max) {
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		/// <summary>
		/// The menu path is dropped here, unlike Unity's AddComponentMenu, which keeps it as
		/// componentMenu.
		/// </summary>
		public AddComponentMenu(string menuName) {
		}
	}
}
