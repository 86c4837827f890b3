/*
 * At Start, deactivates every direct child, then turns on countOfSelection of them, chosen at
 * random with no child picked twice.
 */
using UnityEngine;
using System.Collections;

public class RandomActiveChildObjectWhenStart : MonoBehaviour {

	private GameObject[] objectsPool;

	public int countOfSelection = 1;

	void Start () {
		objectsPool = new GameObject[transform.childCount];
		for (int i = 0; i < objectsPool.Length; i++) {
			objectsPool [i] = transform.GetChild (i).gameObject;
		}

		// Holds the indices not yet picked; removing each pick keeps the choices distinct.
		ArrayList remainingIndices = new ArrayList ();
		for (int i = 0; i < objectsPool.Length; i++) {
			remainingIndices.Add (i);
			objectsPool [i].SetActive (false);
		}

		// Needs countOfSelection to be no larger than the child count, since each pass removes one
		// index from the list.
		for (int j = 0; j < countOfSelection; j++) {
			int pick = UnityEngine.Random.Range (0,remainingIndices.Count);
			objectsPool [(int)remainingIndices[pick]].SetActive (true);
			remainingIndices.RemoveAt (pick);
		}
	}
}
