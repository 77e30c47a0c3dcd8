using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Activates one level from the list and passes its cliff distance to the CPU player.
/// </summary>
public class LevelsParent : MonoBehaviour {

	//Have all Levels attached in inspector! To add new one place at end of list
	public GameObject[] LevelsArray;
	private Level[] LevelScriptsArray;

	private int ChosenLevelIndex;
	//White background sprites level
	private SpriteRenderer[] SpritesInActiveLevel;

	public CPUPlayer CPUPlayerScript;

	//Commons
	private int FirstEverLevelIndex = 0; //Index for HOME level as debut level
	/// <summary>
	/// Default used when the chosen level has no Level component.
	/// </summary>
	private float CliffPosFromCenter = 10f;



	void Awake () 
	{
		//Asign LevelScripts array
		LevelScriptsArray = new Level[LevelsArray.Length];
		for (int i = 0; i < LevelsArray.Length; i++) {
			LevelScriptsArray [i] = LevelsArray [i].GetComponent<Level> ();
		}

		//Pick next level + SetActive chosen level
		if (PlayerPrefs.HasKey ("OneRoundHasBeenPlayed")) {
			// Every later launch picks uniformly from all levels, including rare ones.
			ChosenLevelIndex = Random.Range (0, LevelsArray.Length);

		} else {
			//If first time player launches game
			ChosenLevelIndex = FirstEverLevelIndex; //To always play HOME level as debut
			// Key is written right away, so the debut level is shown only on the very first
			// launch.
			PlayerPrefs.SetInt ("OneRoundHasBeenPlayed", 1);
		}
		for (int i = 0; i < LevelsArray.Length; i++) {
			if (i == ChosenLevelIndex) {
				LevelsArray [i].SetActive (true);
				// Sprites are taken from the active level only, after it is activated.
				SpritesInActiveLevel = LevelsArray [i].GetComponentsInChildren<SpriteRenderer> ();
				//Level Custom vars
				if (LevelsArray [i].GetComponent<Level> ()) {
					LevelsArray [i].GetComponent<Level> ().RandomizeLevelOptions ();
					CliffPosFromCenter = LevelsArray [i].GetComponent<Level> ().GetCliffPosFromCenter ();
					//Set NPC
					CPUPlayerScript.SetCliffPositions(CliffPosFromCenter);
				}

			} else {
				LevelsArray [i].SetActive (false);
			}
		}

	}

	public float GetCliffPosFromCenter(){
		return CliffPosFromCenter;
	}

	public SpriteRenderer[] GetSpritesInActiveLevel(){
		return SpritesInActiveLevel;
	}

}
