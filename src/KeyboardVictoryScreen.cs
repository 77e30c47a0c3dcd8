using UnityEngine;

public class KeyboardVictoryScreen : MonoBehaviour {
	float TimeOnEnabled;
	float TimeBeforeKeysWork = 1f;
	void OnEnable () {
		// Real time ignores Time.timeScale. It is restamped on every enable of the screen.
		TimeOnEnabled = Time.realtimeSinceStartup;
	}
	
	void Update () {
		// Keys work only a second after the screen shows, so the result is seen first.
		if (Time.realtimeSinceStartup > TimeOnEnabled + TimeBeforeKeysWork) {
			if (Input.GetKeyDown(KeyCode.Alpha1)){
				GameMaster.GM.StartGameP1 ();
			}else if (Input.GetKeyDown(KeyCode.Alpha2)){
				GameMaster.GM.StartGameP2 ();
			}
		}
	}
}
