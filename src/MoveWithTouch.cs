/*
 * Each frame, while the first touch or, with no touches, the left mouse button is down, snaps the
 * object to the world point under it; EnableComponent turns this on or off.
 */
using UnityEngine;

public class MoveWithTouch : MonoBehaviour, IMicrogameDisableable {
	private Transform myTransform;
	private Vector3 target;

	// Use this for initialization
	void Start () {
		myTransform = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		//no touch -> mouse input
		if (Input.touchCount > 0) {
			target = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
			// Keeps the object's own z rather than the depth taken from the screen-to-world
			// conversion.
			target.z = myTransform.position.z;
			myTransform.position = target;
		} else if (Input.touchCount == 0 && Input.GetMouseButton(0)) {
			target = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			target.z = myTransform.position.z;
			myTransform.position = target;
		}
	}

	#region IMicrogameDisableable implementation

	public void EnableComponent (bool state) {
		this.enabled = state;
	}

	#endregion
}
