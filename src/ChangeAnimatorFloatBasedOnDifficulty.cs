/*
 * Each time AdjustForDifficulty is called, sets a float parameter on the assigned Animator to the
 * easy, medium or hard value.
 */
using UnityEngine;

public class ChangeAnimatorFloatBasedOnDifficulty : MonoBehaviour, IMicrogameDifficultyAdjustable {

    public Animator animator;

    public string parameterName = string.Empty;
    public float easyValue;
    public float mediumValue;
    public float hardValue;

    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
    {
        if (difficulty == Microgame.Difficulty.Medium)
        {
            animator.SetFloat(parameterName, mediumValue);
        }
        else if (difficulty == Microgame.Difficulty.Hard)
        {
            animator.SetFloat(parameterName, hardValue);
        }
        else
        {
            animator.SetFloat(parameterName, easyValue);
        }       
    }
}
