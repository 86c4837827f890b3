/*
 * Food-eating minigame: each button click takes a bite and moves the food image to the next sprite
 * for the current difficulty. Reaching the last sprite triggers the win.
 */
using UnityEngine;
using UnityEngine.UI;

public class EatFood : MonoBehaviour,IMicrogameDisableable,IMicrogameDifficultyAdjustable {
    public Button myButton;
    public Image myImage;
    public Sprite[] easySprites;
    public Sprite[] medSprites;
    public Sprite[] hardSprites;

    public ManuallyTriggeredCondition winCondition;

    /// <summary>
    /// Set in AdjustForDifficulty, which has to run before any click so that requiredBites is above
    /// zero and the right sprite array is used.
    /// </summary>
    Microgame.Difficulty currentDifficulty;
    int requiredBites;
    int totalBites;
	// Use this for initialization
	void Start () {
        myButton.onClick.AddListener(() => HandleOnClick());
    }

    void HandleOnClick()
    {
        totalBites++;
        // With four sprites requiredBites is 3, so the third click wins and shows sprite 3, the
        // last one. Later clicks return before indexing past the array.
        if (totalBites == requiredBites)
        {
            winCondition.TriggerConditionMet();
        }else if (totalBites> requiredBites)
        {
            return;
        }
        if (currentDifficulty == Microgame.Difficulty.Easy)
        {
            myImage.sprite = easySprites[totalBites];
        }
        else if (currentDifficulty == Microgame.Difficulty.Medium)
        {
            myImage.sprite = medSprites[totalBites];
        }
        else
        {
            myImage.sprite = hardSprites[totalBites];
        }


    }

    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
    {
        currentDifficulty = difficulty;
        // Any difficulty other than Medium or Hard uses the easy sprites.
        if (difficulty == Microgame.Difficulty.Medium)
        {
            myImage.sprite = medSprites[0];
            requiredBites = medSprites.Length - 1;
        }
        else if (difficulty == Microgame.Difficulty.Hard)
        {
            myImage.sprite = hardSprites[0];
            requiredBites = hardSprites.Length - 1;
        }
        else
        {
            myImage.sprite = easySprites[0];
            requiredBites = easySprites.Length - 1;
        }
        totalBites = 0;
    }

    public void EnableComponent(bool state)
    {
        enabled = state;
        // Also disables the button component itself, so it stops responding to clicks while off.
        myButton.enabled = state;
    }
}
