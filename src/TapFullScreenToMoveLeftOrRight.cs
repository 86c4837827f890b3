/*
 * Shifts the object one step of moveAmount per tap, in the direction leftMove picks, gliding there
 * over moveTime seconds in a coroutine. reachedTarget blocks new taps until the glide ends, and
 * currentMoveableSpace counts steps from the start, kept within -1..1 by moveThreshold. Taps are
 * ignored when isAIControlled is set.
 */
using UnityEngine;
using System.Collections;

public class TapFullScreenToMoveLeftOrRight : MonoBehaviour, IMicrogameDisableable {
	private Transform myTransform;
	public Vector3 moveAmount;
	public float moveTime;
	public bool leftMove;
	public bool isAIControlled;
	int currentMoveableSpace;

	private bool reachedTarget = true;
	int moveThreshold = -1;

	// Use this for initialization
	void Start () {
		myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown (0) || Input.touchCount > 0) {
			if (reachedTarget) {
				if (isAIControlled == false) {
					reachedTarget = false;
					if (leftMove)
						moveToLeftLane ();
					else
						moveToRightLane ();
				}
			}
		}
	}

	void moveToLeftLane () {
		// With threshold -1, a left move happens only from step 0 or 1, so the lowest reachable
		// step is -1; when blocked, reachedTarget is reset so later taps are not locked out.
		if (currentMoveableSpace > moveThreshold) {
			StartCoroutine (DoMove (myTransform.localPosition - moveAmount));
			currentMoveableSpace--;
		} else {
			reachedTarget = true;
		}
	}

	void moveToRightLane () {
		if (currentMoveableSpace < -moveThreshold) {
			StartCoroutine (DoMove (myTransform.localPosition + moveAmount));
			currentMoveableSpace++;
		} else {
			reachedTarget = true;
		}

	}

	IEnumerator DoMove (Vector3 target) {
		Vector3 moveDirection = (target - myTransform.localPosition).normalized;
		float moveDistance = (target - myTransform.localPosition).magnitude;
		float startTime = Time.time;
		while (Time.time - startTime < moveTime) {
			myTransform.localPosition += moveDirection * (moveDistance / moveTime * Time.deltaTime);
			yield return null;
		}
		myTransform.localPosition = target;
		reachedTarget = true;
	}

	#region IMicrogameDisableable implementation

	public void EnableComponent (bool state) {
		this.enabled = state;
	}

	#endregion
}
