/*
 * Swaps this object's sprite to match the microgame difficulty, writing to a UI Image when isUI is
 * set and to a SpriteRenderer otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSpriteBasdedOnDifficulty : MonoBehaviour, IMicrogameDifficultyAdjustable
{
    public bool isUI;
    /// <summary>
    /// Medium reads index 1, Hard reads index 2 and any other difficulty reads index 0, so all
    /// three slots must be filled.
    /// </summary>
    public Sprite[] spritesGroup;

    Transform myTransform;

    void Start()
    {
        myTransform = transform;
    }

    /// <summary>
    /// Uses the transform cached in Start, so calling this before Start has run throws a
    /// NullReferenceException.
    /// </summary>
    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
    {
        if(difficulty == Microgame.Difficulty.Medium)
        {
            if(isUI)
            {
                myTransform.GetComponent<Image>().sprite = spritesGroup[1];
            }
            else
            {
                myTransform.GetComponent<SpriteRenderer>().sprite = spritesGroup[1];
            }
            
        }
        else if(difficulty == Microgame.Difficulty.Hard)
        {
            if(isUI)
            {
                myTransform.GetComponent<Image>().sprite = spritesGroup[2];
            }
            else
            {
                myTransform.GetComponent<SpriteRenderer>().sprite = spritesGroup[2];
            }
           
        }
        else
        {
            // Reached for every difficulty that is not Medium or Hard.
            if(isUI)
            {
                myTransform.GetComponent<Image>().sprite = spritesGroup[0];
            }
            else
            {
                myTransform.GetComponent<SpriteRenderer>().sprite = spritesGroup[0];
            }
        }
    }
}
