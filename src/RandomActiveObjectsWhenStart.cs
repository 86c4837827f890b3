using UnityEngine;
using System.Collections;

public class RandomActiveObjectsWhenStart : MonoBehaviour {	
	public GameObject[] objectsPool;	
	public int countOfSelection = 1;

	/// <summary>
	/// This runs on every enable, so each activation picks a new set.
	/// </summary>
	void OnEnable(){	
		// When too many are asked for, nothing is hidden or shown.
		if (countOfSelection>objectsPool.Length) {
			Debug.Log ("Selection's count cannot bigger than total number of objects");
			return;
		}	

		ArrayList alreadyChoose = new ArrayList ();
		for (int i = 0; i < objectsPool.Length; i++) {
			alreadyChoose.Add (i);
			objectsPool [i].SetActive (false);
		}
		for (int j = 0; j < countOfSelection; j++) {
			int choose = UnityEngine.Random.Range (0,alreadyChoose.Count);
			objectsPool [(int)alreadyChoose[choose]].SetActive (true);
			// Removing the used index keeps the picks distinct.
			alreadyChoose.RemoveAt (choose);
		}
	}
}
