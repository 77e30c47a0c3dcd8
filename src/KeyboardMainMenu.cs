/*
 * Keys 1 and 2 start the game through GameMaster for P1 or P2.
 */
using UnityEngine;

public class KeyboardMainMenu : MonoBehaviour {
	void Update () {
		if (Input.GetKeyDown(KeyCode.Alpha1)){
			GameMaster.GM.StartGameP1 ();
		}else if (Input.GetKeyDown(KeyCode.Alpha2)){
			GameMaster.GM.StartGameP2 ();

		}
	}
}
