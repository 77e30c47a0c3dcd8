/*
 * Keeps one instance alive across scene loads; the first one resets points to zero, and later
 * duplicates destroy themselves.
 */
using UnityEngine;

public class GoToFirstRoundOnFirstLoad : MonoBehaviour {
	static GoToFirstRoundOnFirstLoad gtfrofl;
	public static GoToFirstRoundOnFirstLoad GTFROFL {
		get {
			return gtfrofl;
		}
	}
	void Start () {
		if (gtfrofl != null && gtfrofl != this) {
			Destroy (gameObject);
		} else {
			gtfrofl = this;
			DontDestroyOnLoad (gameObject);
			GameMaster.GM.RestartWithZeroPoints ();
		}
	}
}
