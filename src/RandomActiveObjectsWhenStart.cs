/*
 * Each time the component is enabled, deactivates every object in objectsPool and turns on
 * countOfSelection of them, picked at random with no object picked twice.
 */
using UnityEngine;
using System.Collections;

public class RandomActiveObjectsWhenStart : MonoBehaviour {	
	public GameObject[] objectsPool;	
	public int countOfSelection = 1;

	void OnEnable(){	
		// Too large a count logs a message and changes nothing, leaving every object as it was.
		if (countOfSelection>objectsPool.Length) {
			Debug.Log ("Selection's count cannot bigger than total number of objects");
			return;
		}	

		ArrayList remainingIndices = new ArrayList ();
		for (int i = 0; i < objectsPool.Length; i++) {
			remainingIndices.Add (i);
			objectsPool [i].SetActive (false);
		}
		for (int j = 0; j < countOfSelection; j++) {
			// Integer Random.Range excludes its upper bound, so pick is always a valid index into
			// the shrinking list.
			int pick = UnityEngine.Random.Range (0,remainingIndices.Count);
			objectsPool [(int)remainingIndices[pick]].SetActive (true);
			remainingIndices.RemoveAt (pick);
		}
	}
}
