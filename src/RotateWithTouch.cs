/*
 * Turns the object about its z axis so it faces the point where the pointer ray hits its own
 * collider, easing toward that angle with Slerp. A touch counts only on the frame it begins, while
 * the mouse counts on each held frame after the first. With no touch and no button, the object
 * eases back to zero rotation at releaseSpeed instead.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class RotateWithTouch : MonoBehaviour, IMicrogameDisableable {

	public LayerMask layerMask;
	public float raycastLength = 20;
	public float rotateSpeed = 10;
	public float releaseSpeed = 10;

	private Ray myRay;
	private RaycastHit myHit;
	private Vector3 lastTouchPosition;
	private Transform myTransform;

	void Start() {
		myTransform = transform;
	}

	void Update() {

		// No touch --> mouse input
		if (Input.touchCount > 0) {
			var touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began) {
				myRay = Camera.main.ScreenPointToRay (touch.position);
				if (Physics.Raycast (myRay, out myHit, raycastLength, layerMask)) {
					if (myHit.transform.gameObject == gameObject) {
						calculateRotateAngle (myHit.point);
					}
				}
			}
		} else if (Input.touchCount == 0) {
			if (Input.GetMouseButtonDown (0)) {
				//do nothing
			} else if (Input.GetMouseButton (0)) {
				myRay = Camera.main.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (myRay, out myHit, raycastLength, layerMask)) {
					if (myHit.transform.gameObject == gameObject) {
						calculateRotateAngle (myHit.point);
					}
				}
			} else {
				releaseRotate (0.0f);
			}
		}
	}

	void calculateRotateAngle (Vector3 touchPos) {
		float mX = touchPos.x - myTransform.position.x;
		float mY = touchPos.y - myTransform.position.y;
		// Atan2 gives the pointer's angle from the x axis in radians; converting to degrees and
		// adding 90 makes a point straight below map to 0, e.g. offset (0,-1) gives -90+90 = 0.
		float angle = Mathf.Atan2 (mY, mX) / Mathf.PI * 180 + 90;
		rotateWrench (angle);
	}

	void rotateWrench (float angle) {
		// rotateSpeed times deltaTime is the fraction of the remaining gap closed this frame; at
		// 10 and 0.02 s that is 0.2.
		myTransform.rotation = Quaternion.Slerp (myTransform.rotation, Quaternion.Euler (0, 0, angle), rotateSpeed * Time.deltaTime);
	}

	void releaseRotate (float angle) {
		myTransform.rotation = Quaternion.Slerp (myTransform.rotation, Quaternion.Euler (0, 0, angle), releaseSpeed * Time.deltaTime);
	}

	#region IMicrogameDisableable implementation

	public void EnableComponent (bool state) {
		this.enabled = state;
	}

	#endregion
}
