/*
 * At Start, sets gameObj, or this GameObject when none is assigned, active or inactive according
 * to isActive.
 */
using UnityEngine;

public class SetActiveOnStart : MonoBehaviour {
	public GameObject gameObj;
	public bool isActive;

	void Start () {
		if (gameObj) {
			gameObj.SetActive (isActive);
		} else {
			gameObject.SetActive (isActive);
		}
	}
}
