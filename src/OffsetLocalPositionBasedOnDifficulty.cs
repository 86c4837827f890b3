/*
 * Sets this object's local position to one of three inspector vectors chosen by difficulty; the
 * vector is assigned as the position, not added to the current one.
 */
using UnityEngine;

public class OffsetLocalPositionBasedOnDifficulty : MonoBehaviour, IMicrogameDifficultyAdjustable {

	public Vector3 easyOffset;
	public Vector3 mediumOffset;
    public Vector3 hardOffset;

	public void AdjustForDifficulty(Microgame.Difficulty difficulty)
	{
		if (difficulty == Microgame.Difficulty.Medium)
		{
            this.transform.localPosition = mediumOffset;

		} else if (difficulty == Microgame.Difficulty.Hard)
		{
            this.transform.localPosition = hardOffset;

		} else
		{
            this.transform.localPosition = easyOffset;
        }
    }
}
