/*
 * Recolors the scene once at start with a random palette. Listed UI sprites get one hue. The
 * active level and both players get a hue shifted slightly from it, at low saturation, and listed
 * texts get the complementary hue. Later, either player's sprites can fade toward dull, dark,
 * transparent colors over many frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HueRandomizer : MonoBehaviour {
	public LevelsParent LevelsParentScript;
	SpriteRenderer[] SpritesInActiveLevel;
	public Transform Player1Parent;
	public Transform Player2Parent;
	SpriteRenderer[] SpritesPlayer1;
	SpriteRenderer[] SpritesPlayer2;
	public SpriteRenderer[] SRScriptsTocolor;
	public SpriteRenderer[] SRScriptsTocolor2;
	public Text[] UITextsWithComplementaryColor;
	void Start () {
		SpritesPlayer1 = Player1Parent.GetComponentsInChildren<SpriteRenderer>();
		SpritesPlayer2 = Player2Parent.GetComponentsInChildren<SpriteRenderer>();
		// 20% of the time the hue lies in 0 to 0.09, otherwise in 0.6 to 0.975; the level hue sits
		// 0.025 above it.
		float ActiveUI_Hue = Random.Range (0, 0.09f);
		float levelHue = ActiveUI_Hue + 0.025f;
		if (Random.Range (0f, 1f) < 0.8f) {
			ActiveUI_Hue = Random.Range (0.6f, 0.975f);
			levelHue = ActiveUI_Hue + 0.025f;
		}
		for (int i = 0; i < SRScriptsTocolor.Length; i++) {
			// Inactive objects keep their colors; active ones take the UI hue and lose 20% of
			// their saturation.
			if (SRScriptsTocolor [i].gameObject.activeInHierarchy) {
				HSBColor hsbColor = new HSBColor (SRScriptsTocolor [i].color);
				hsbColor.h = ActiveUI_Hue;
				hsbColor.s *= 0.8f;
				SRScriptsTocolor [i].color = hsbColor.ToColor ();

			}
		}

		for (int i = 0; i < SRScriptsTocolor2.Length; i++) {
			if (SRScriptsTocolor2 [i].gameObject.activeInHierarchy) {
				HSBColor hsbColor = new HSBColor (SRScriptsTocolor2 [i].color);
				hsbColor.h = ActiveUI_Hue;
				hsbColor.s *= 0.8f;
				SRScriptsTocolor2 [i].color = hsbColor.ToColor ();

			}
		}
		SpritesInActiveLevel = LevelsParentScript.GetSpritesInActiveLevel ();
		for (int i = 0; i < SpritesInActiveLevel.Length; i++) {
			HSBColor hsbColor = new HSBColor (SpritesInActiveLevel [i].color);
			hsbColor.h = levelHue;
			// Saturation is set to 0.15 rather than scaled, so level and player sprites share one
			// muted tint.
			hsbColor.s = 0.15f;
			SpritesInActiveLevel [i].color = hsbColor.ToColor ();
		}	
		for (int i = 0; i < SpritesPlayer1.Length; i++) {
			HSBColor hsbColor = new HSBColor (SpritesPlayer1 [i].color);
			hsbColor.h = levelHue;
			hsbColor.s = 0.15f;
			SpritesPlayer1 [i].color = hsbColor.ToColor ();
		}
		for (int i = 0; i < SpritesPlayer2.Length; i++) {
			HSBColor hsbColor = new HSBColor (SpritesPlayer2 [i].color);
			hsbColor.h = levelHue;
			hsbColor.s = 0.15f;
			SpritesPlayer2 [i].color = hsbColor.ToColor ();
		}	


		for (int i = 0; i < UITextsWithComplementaryColor.Length; i++) {
			HSBColor hsbColor = new HSBColor (UITextsWithComplementaryColor [i].color);
			// Takes the opposite hue: 0.7 gives 0.2, and 0.05 gives 0.55.
			if (ActiveUI_Hue > 0.5f) {
				hsbColor.h = ActiveUI_Hue - 0.5f;
			} else {
				hsbColor.h = ActiveUI_Hue + 0.5f;
			}
			UITextsWithComplementaryColor [i].color = hsbColor.ToColor ();

		}


	}

	/// <summary>
	/// Fades the arrays gathered in Start.
	/// </summary>
	public void SwitchP1LosingColors(){
			StartCoroutine(StartSwitchingToLosingColors(SpritesPlayer1));

	
	}
	public void SwitchP2LosingColors(){
		StartCoroutine(StartSwitchingToLosingColors(SpritesPlayer2));



	}
	public IEnumerator StartSwitchingToLosingColors(SpriteRenderer[] playerSprites){
		float percentage = 1;
		// The percentage drops by 0.001 per frame from 1 to 0.75, about 250 frames. It multiplies
		// the current color on each of those frames, so the fading compounds well past 25%.
		while (percentage > 0.75f) {
			percentage -= 0.001f;
			for (int i = 0; i < playerSprites.Length; i++) {
				HSBColor hsbCol1 = new HSBColor (playerSprites [i].color);
				hsbCol1.a *= percentage;
				hsbCol1.s *= percentage;
				hsbCol1.b *= percentage;
				playerSprites [i].color = hsbCol1.ToColor ();
			}
			yield return null;
		}
	}
}
