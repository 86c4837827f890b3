/*
 * Runs in edit mode as well as play mode; ticking createDuplicates makes the next Update clone
 * toDuplicate numOfCopies times under the same parent, with each copy shifted further by the
 * offsets.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DuplicateGameObjectInEditor : MonoBehaviour {
	public bool createDuplicates;
	public GameObject toDuplicate;
	public int numOfCopies = 5;
	public float xOffset = 10f;
	public float yOffset = 10f;
	public float zOffset = 10f;
	// Update is called once per frame
	void Update () {		
		if (createDuplicates) {
			Duplicate();
		}
	}

	void Duplicate() {
		// The flag is cleared first, so one tick makes a single batch instead of a new batch every
		// frame.
		createDuplicates = false;
		for (int i = 0; i < numOfCopies; i++) {
			GameObject tempGameObject = Instantiate(toDuplicate);
			tempGameObject.name = toDuplicate.name + " Copy " + (i + 1);
			tempGameObject.transform.parent = toDuplicate.transform.parent;
			tempGameObject.transform.position = toDuplicate.transform.position;
			// Copy i (counting from zero) sits (i + 1) offsets from the source in local space;
			// with the default 10s, the third copy is 30 units away on each axis.
			tempGameObject.transform.localPosition = new Vector3(toDuplicate.transform.localPosition.x + (xOffset * (i + 1)), toDuplicate.transform.localPosition.y + (yOffset * (i + 1)), toDuplicate.transform.localPosition.z + (zOffset * (i + 1)));
		}
	}
}
