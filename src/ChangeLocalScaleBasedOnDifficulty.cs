/*
 * Replaces this object's local scale with one of three inspector vectors chosen by the difficulty
 * passed in; an unset field yields scale (1,1,1).
 */
using UnityEngine;

public class ChangeLocalScaleBasedOnDifficulty : MonoBehaviour, IMicrogameDifficultyAdjustable {

	public Vector3 scaleOnEasy = Vector3.one;
	public Vector3 scaleOnMedium = Vector3.one;
	public Vector3 scaleOnHard = Vector3.one;

	public void AdjustForDifficulty(Microgame.Difficulty difficulty)
	{
		if (difficulty == Microgame.Difficulty.Medium)
		{
			this.transform.localScale = scaleOnMedium;
		}
		else if (difficulty == Microgame.Difficulty.Hard)
		{
			this.transform.localScale = scaleOnHard;
		}
		else
		{
			this.transform.localScale = scaleOnEasy;
		}
	}
}
