/*
 * Finds the MicrogamePlayer and each IMicrogameDifficultyAdjustable on this object or its
 * children. Whenever the player raises OnDifficultySet, it forwards the player's difficulty to
 * each of them.
 */
using UnityEngine;

public class InitiateMicrogameDifficultyAdjustables : MonoBehaviour {

	private MicrogamePlayer mp;
	private IMicrogameDifficultyAdjustable[] objects;

	private void OnEnable() {

		if (!mp) {

			mp = FindObjectOfType<MicrogamePlayer>();

			objects = new IMicrogameDifficultyAdjustable[20];
		
			// Collected only on the first enable, because mp is set by then; components added
			// later are not included.
			objects = GetComponentsInChildren<IMicrogameDifficultyAdjustable>();
		}

		if (mp) {
			mp.OnDifficultySet += HandleOnDifficultySet;

		} else {
			Debug.Log ("No Microgame Player to read difficulty from.");
		}
	}

	private void OnDisable() {

		if (mp) {
			mp.OnDifficultySet -= HandleOnDifficultySet;
		}
	}

	private void HandleOnDifficultySet() {

		if (mp) {

			for (int i = 0; i < objects.Length ; i++) {

				objects[i].AdjustForDifficulty(mp.GameDifficulty);
			}

		}
	}

}
