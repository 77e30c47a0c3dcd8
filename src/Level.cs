using UnityEngine;

/// <summary>
/// Per-level settings and decoration sets that vary on each load.
/// </summary>
public class Level : MonoBehaviour {

	public bool IsRareLevel;
	public GameObject[] OptionalObjectSet1; //Should be assigned only the OBjecs that all have the same Pos and Scale and Z 
	public GameObject[] OptionalObjectSet2; //Should be assigned only the OBjecs that all have the same Pos and Scale and Z 
	public GameObject[] OptionalObjectSet3; //Should be assigned only the OBjecs that all have the same Pos and Scale and Z 
	public GameObject[] OptionalObjectSet4; //Should be assigned only the OBjecs that all have the same Pos and Scale and Z 
	public GameObject[] OptionalObjectSet5; //Should be assigned only the OBjecs that all have the same Pos and Scale and Z 
	public float CliffPosFromCenter;

	/// <summary>
	/// Each set ends with exactly one object active, chosen uniformly at random.
	/// </summary>
	public void RandomizeLevelOptions(){
		RevealOneFromSet (OptionalObjectSet1);
		RevealOneFromSet (OptionalObjectSet2);
		RevealOneFromSet (OptionalObjectSet3);
		RevealOneFromSet (OptionalObjectSet4);
		RevealOneFromSet (OptionalObjectSet5);
	}

	public float GetCliffPosFromCenter(){
		return CliffPosFromCenter;
	}

	public bool GetIsRareLevel(){
		return IsRareLevel;
	}

	/// <summary>
	/// An empty set does nothing; a null set throws on Length.
	/// </summary>
	void RevealOneFromSet(GameObject[] goSet){
		// Max is exclusive for ints, so the index is always a valid element.
		int randomIndex = Random.Range (0, goSet.Length);
		for (int i = 0; i < goSet.Length; i++) {
			if (i == randomIndex) {
				goSet [i].SetActive (true);
			} else {
				goSet [i].SetActive (false);
			}
		}
	}
}
