// Stands in for the Unity engine: PlayerPrefs, kept in memory only.
using System.Collections.Generic;

namespace UnityEngine {
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		public static int GetInt(string key) {
			int v;
			return ints.TryGetValue(key, out v) ? v : 0;
		}
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}
}

// Stands in for the outside script PlayerPrefsX: bools stored as PlayerPrefs ints (1 or 0).
public static class PlayerPrefsX {
	public static void SetBool(string name, bool value) { UnityEngine.PlayerPrefs.SetInt(name, value ? 1 : 0); }
	public static bool GetBool(string name) { return UnityEngine.PlayerPrefs.GetInt(name) == 1; }
}
