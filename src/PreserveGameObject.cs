/*
 * As soon as it wakes, marks its GameObject so that it survives scene loads.
 */
using UnityEngine;

public class PreserveGameObject : MonoBehaviour {	
	void Awake () {
		DontDestroyOnLoad (gameObject);
	}
}
