/*
 * Picks one sprite out of a set of alternative costume sprites, either at random or by index,
 * enables only that renderer, copies its sprite to the listed UI images and, for heads, to the
 * victory particle material's main texture.
 */
using UnityEngine;

public class EnableOnlyOneSpriteRenderer : MonoBehaviour 
{
    public SpriteRenderer[] OptionalSprites;
    public UnityEngine.UI.Image[] UIImagesToReplace;
    private int SpriteIndex;

    public Material VictoryParticleHeads;
    public bool IsHead;
   
    private void EnableTheRightSprite()
    {
        for(int i = 0; i < OptionalSprites.Length; i++)
        {
            if(i == SpriteIndex)
            {
                OptionalSprites[i].enabled = true;
            }
            else
            {
                OptionalSprites[i].enabled = false;
            }
        }

        for(int i = 0; i < UIImagesToReplace.Length; i++)
        {
            // Expects SpriteIndex to be a valid index into OptionalSprites, so the array needs at
            // least one entry.
            UIImagesToReplace[i].sprite = OptionalSprites[SpriteIndex].sprite;
        }

        if(IsHead)
        {
            // Changes the material asset itself, so every particle system using it shows this
            // head.
            VictoryParticleHeads.SetTexture("_MainTex", OptionalSprites[SpriteIndex].sprite.texture);
        }
     
    }

    // Randomize costumes to spice up the game
    public void RandomizeSprite()
    {
        // The integer overload excludes the upper bound, so every sprite can be chosen and the
        // index stays in range.
        SpriteIndex = Random.Range(0,OptionalSprites.Length);
        EnableTheRightSprite();
    }

    public void SetSpriteByIndex(int i)
    {
        SpriteIndex = i;
        EnableTheRightSprite();
    }

    public int GetIndex()
    {
        return SpriteIndex;
    }
}
