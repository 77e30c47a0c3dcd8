using UnityEngine;
using System.Collections;

/// <summary>
/// Round-robin pool of child texts for strike and celebration messages, as in PlaceParticles.
/// </summary>
public class BonusMessageHandler : MonoBehaviour {
	static BonusMessageHandler bmh;
	public static BonusMessageHandler BMH {
		get {
			return bmh;
		}
	}

	public Color P1Color;
	public Color P2Color;
	public Color CelebrationColor;

	private tk2dTextMesh[] BonusTexts;
	/// <summary>
	/// Messages placed so far on each text, so an older message's timer does not hide a newer one.
	/// </summary>
	private int[] MessageCounts;
	private int TextIndex;

	void Awake () {
		bmh = this;
		BonusTexts = new tk2dTextMesh[transform.childCount];
		MessageCounts = new int[transform.childCount];
		int i = 0;
		foreach (Transform child in transform) {
			BonusTexts [i] = child.GetComponent<tk2dTextMesh> ();
			child.gameObject.SetActive (false);
			i++;
		}
	}

	public void PlaceNewBonusMessage (string message, Vector3 position, bool isPlayer2, bool isCelebration, float timeOnScreen) {
		tk2dTextMesh bonusText = BonusTexts [TextIndex];
		bonusText.gameObject.SetActive (true);
		bonusText.text = message;
		bonusText.transform.position = position;
		if (isCelebration) {
			bonusText.color = CelebrationColor;
		} else if (isPlayer2) {
			bonusText.color = P2Color;
		} else {
			bonusText.color = P1Color;
		}

		MessageCounts [TextIndex]++;
		StartCoroutine (HideBonusMessage (TextIndex, MessageCounts [TextIndex], timeOnScreen));
		SetNextIndex ();
	}

	IEnumerator HideBonusMessage (int index, int messageCount, float timeOnScreen) {
		yield return new WaitForSecondsRealtime (timeOnScreen);
		if (MessageCounts [index] == messageCount) {
			BonusTexts [index].gameObject.SetActive (false);
		}
	}

	void SetNextIndex () {
		if (TextIndex < BonusTexts.Length - 1) {
			TextIndex++;
		} else {
			TextIndex = 0;
		}
	}
}
