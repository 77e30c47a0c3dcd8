/*
 * Starts the first text at a random hue, then each frame advances that hue and copies the
 * resulting color to every listed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomHueTint : MonoBehaviour {

    public Text[] TextsToUse;
    float Speed = 0.5f;



    void Start() {

        HSBColor TempColor = new HSBColor(TextsToUse[0].color);
        TempColor.h = Random.Range(.0f, 1f);

        TextsToUse[0].color = TempColor.ToColor();

    }

    void Update() {

        HSBColor TempColor = new HSBColor(TextsToUse[0].color);

        // Past 1 the hue wraps to one step above zero; unscaled time keeps it cycling while the
        // game is paused.
        if (TempColor.h < 1f - Speed * Time.unscaledDeltaTime) {
            TempColor.h += Speed * Time.unscaledDeltaTime;
        } else {
            TempColor.h = .0f + Speed * Time.unscaledDeltaTime;
        }

        for (int i = 0; i < TextsToUse.Length; i++) {
            TextsToUse[i].color = TempColor.ToColor();
        }
    }


}
