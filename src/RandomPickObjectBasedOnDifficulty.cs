/*
 * Keeps one randomly chosen object active from the group that matches the difficulty, after every
 * object in all three groups has been hidden.
 */
using UnityEngine;

public class RandomPickObjectBasedOnDifficulty : MonoBehaviour, IMicrogameDifficultyAdjustable {

	public GameObject[] GroupEasy;
	public GameObject[] GroupMid;
	public GameObject[] GroupHard;

	private int randomEasy;
	private int randomMid;
	private int randomHard;

	/// <summary>
	/// Hides all groups at start, so nothing from them shows before a difficulty is applied.
	/// </summary>
	void Start() {
		// default disable.
		initThreeGroups ();
	}


	public void AdjustForDifficulty(Microgame.Difficulty difficulty)
	{
		// default disable.
		initThreeGroups ();

		if (difficulty == Microgame.Difficulty.Medium)
		{
			// The integer Random.Range excludes its upper bound, so four objects give an index
			// from 0 to 3; an empty group makes this index fail.
			randomMid = Random.Range (0, GroupMid.Length);
			GroupMid [randomMid].SetActive (true);
		}
		else if (difficulty == Microgame.Difficulty.Hard)
		{
			randomHard = Random.Range (0, GroupHard.Length);
			GroupHard [randomHard].SetActive (true);
		}
		else
		{
			randomEasy = Random.Range (0, GroupEasy.Length);
			GroupEasy [randomEasy].SetActive (true);
		}
	}

	private void initThreeGroups() {
		for (int i = 0; i < GroupEasy.Length; i++) {
			GroupEasy [i].SetActive (false);
		}

		for (int j = 0; j < GroupMid.Length; j++) {
			GroupMid [j].SetActive (false);
		}

		for (int k = 0; k < GroupHard.Length; k++) {
			GroupHard [k].SetActive (false);
		}
	}

}
