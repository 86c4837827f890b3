/*
 * Loads the saved game into GameSave when its object wakes.
 */
using UnityEngine;

public class LoadSaveDataOnStart : MonoBehaviour {

	private void Awake () {
		if (GameSave.Instance != null) {
			GameSave.Instance.Load();
		}
	}

}
