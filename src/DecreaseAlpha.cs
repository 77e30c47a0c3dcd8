/*
 * Shows a set of UI images and texts only in round 0, where they stay fully visible for 2.5
 * seconds and then fade out; in any later round they are hidden at once. The fade runs as a
 * coroutine that lowers the alpha of every listed element together through ChangeAlphas.
 */
using UnityEngine;
using System.Collections;

public class DecreaseAlpha : MonoBehaviour {
    public UnityEngine.UI.Image[] UIImages;
    public UnityEngine.UI.Text[] UITexts;
    public tk2dTextMesh[] TextMeshes;

    private float TimeBeforeDisappear = 2.5f;

	void Start () 
    {
        if(GameMaster.GM.GetRoundNumber() == 0)
        {
            StartCoroutine("StartToDisappear");
        }
        else
        {
            for (int i = 0; i < UIImages.Length; i++)
            {
                UIImages[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < UITexts.Length; i++)
            {
                UITexts[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < TextMeshes.Length; i++)
            {
                TextMeshes[i].gameObject.SetActive(false);
            }
        }
	}

    private IEnumerator StartToDisappear()
    {
        ChangeAlphas(1f);

        // Alpha then drops by 0.05 per frame, so the fade takes about 20 frames and runs faster at
        // higher frame rates.
        yield return new WaitForSeconds(TimeBeforeDisappear);

        float alphaValue = 1f;

        while (alphaValue > 0f)
        {
            alphaValue -= 0.05f;
            ChangeAlphas(alphaValue);

            yield return null;
        }

        // The loop can stop slightly below zero after repeated float subtraction, so alpha is set
        // to exactly 0 here.
        ChangeAlphas(0f);
    }

    /// <summary>
    /// Keeps each element's own RGB and replaces only its alpha.
    /// </summary>
    private void ChangeAlphas(float NewAlpha)
    {
        for (int i = 0; i < UIImages.Length; i++)
        {
            UIImages[i].color = new Color(UIImages[i].color.r,UIImages[i].color.g,UIImages[i].color.b,NewAlpha);
        }

        for (int i = 0; i < UITexts.Length; i++)
        {
            UITexts[i].color = new Color(UITexts[i].color.r, UITexts[i].color.g, UITexts[i].color.b, NewAlpha);
        }

        for (int i = 0; i < TextMeshes.Length; i++)
        {
            TextMeshes[i].color = new Color(TextMeshes[i].color.r, TextMeshes[i].color.g, TextMeshes[i].color.b, NewAlpha);
        }    
    }
}
