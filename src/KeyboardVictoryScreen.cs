using UnityEngine;

public class KeyboardVictoryScreen : MonoBehaviour {
	float TimeOnEnabled;
	void OnEnable () {
		// Real time ignores Time.timeScale. It is restamped on every enable of the screen.
		TimeOnEnabled = Time.realtimeSinceStartup;
	}
	
	void Update () {
			
	}
}
