/*
 * Hides every listed object, then a coroutine picks distinct random indices up to the difficulty's
 * count and activates those objects. When the count reaches the list length, it activates all of
 * them instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ToggleGroupBasedOnDifficulty : MonoBehaviour, IMicrogameDifficultyAdjustable {

	public int activeObjectsOnEasy = 0;
	public int activeObjectsOnMedium = 1;
	public int activeObjectsOnHard = 2;

	public GameObject[] gameObjects;

	private List<int> randIndices = new List<int>();
	private int randNum;

	public void AdjustForDifficulty(Microgame.Difficulty difficulty)
	{
		randIndices.Clear ();
		for (int i = 0, count = gameObjects.Length; i < count; i++) {
			gameObjects[i].SetActive(false);
		}

		if (difficulty == Microgame.Difficulty.Medium)
		{
			StartCoroutine (FillRandomList (activeObjectsOnMedium));
		}
		else if (difficulty == Microgame.Difficulty.Hard)
		{
			StartCoroutine (FillRandomList (activeObjectsOnHard));
		}
		else
		{
			StartCoroutine (FillRandomList (activeObjectsOnEasy));
		}
	}

	private IEnumerator FillRandomList(int numOfObjects) {

		if (numOfObjects >= gameObjects.Length) {

			for (int i = 0, count = gameObjects.Length; i < count; i++) {
				gameObjects [i].SetActive (true);
			}

			yield break;
		}

		// Draws one index per frame and discards repeats, so choosing 2 of 3 takes at least two
		// frames and the objects appear only after the loop ends; a count of 0, the easy default,
		// activates nothing.
		while (randIndices.Count < numOfObjects) {

			randNum = Random.Range (0, gameObjects.Length);

			if (!randIndices.Contains (randNum)) {
				randIndices.Add (randNum);
			}
			yield return null;
		}

		for (int i = 0, count = randIndices.Count; i < count; i++) {
			gameObjects[randIndices[i]].SetActive(true);
		}
	}
}
