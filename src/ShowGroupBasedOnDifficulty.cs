/*
 * Hides all three groups and then activates every object in the group that matches the difficulty,
 * so only that group is visible; Start hides everything as well.
 */
using UnityEngine;

public class ShowGroupBasedOnDifficulty : MonoBehaviour, IMicrogameDifficultyAdjustable {

	public GameObject[] GroupEasy;
	public GameObject[] GroupMid;
	public GameObject[] GroupHard;

	void Start() {
		// default disable.
		initThreeGroups ();
	}


	public void AdjustForDifficulty(Microgame.Difficulty difficulty)
	{
		// default disable.
		initThreeGroups ();

		// Hiding happens before showing, so an object listed in several groups ends up active if
		// it is in the chosen group.
		if (difficulty == Microgame.Difficulty.Medium)
		{
			for (int i = 0; i < GroupMid.Length; i++) {
				GroupMid [i].SetActive (true);
			}
		}
		else if (difficulty == Microgame.Difficulty.Hard)
		{
			for (int i = 0; i < GroupHard.Length; i++) {
				GroupHard [i].SetActive (true);
			}
		}
		else
		{
			for (int i = 0; i < GroupEasy.Length; i++) {
				GroupEasy [i].SetActive (true);
			}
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
