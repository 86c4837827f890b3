/*
 * Moves an object between numbered lanes by sliding it moveAmount left or right over moveTime. A
 * tap picks the side by screen half, or, when boundary is set, by comparing the tap's world x to
 * the boundary with a dead zone of touchOffset on each side. reachedTarget blocks input while a
 * slide runs and is released when DoMove ends or an edge refuses the move. For touches,
 * gotFingerUp also requires the finger to be lifted between moves. MoveLeft and MoveRight make the
 * same moves without input and ignore isAIControlled.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Tap To Move Left Right
/// Touch the screen on either side to move left or right.
/// Example usage: A runner moves right whenever you tap the screen.
/// </summary>
public class TapToMoveLeftRight2 : MonoBehaviour, IMicrogameDisableable {
	public float moveTime = 0.2f;
	public int totalNumOfLanes = 1;
	/// <summary>
	/// Lanes are counted from 1; with the default single lane, every move is refused.
	/// </summary>
	public int startingLane = 1;
	public Vector3 moveAmount;

    public Transform boundary;
    public float touchOffset = 0.8f;

    public bool isAIControlled;

	#region private vars

	private Transform myTransform;
	private int currentLane;
    private bool reachedTarget = true;
    /// <summary>
    /// Set only when no touch and no mouse button is held, so a held finger triggers one move
    /// rather than one per slide.
    /// </summary>
    private bool gotFingerUp = true;

	void Start () {
		myTransform = transform;
		currentLane = startingLane;
	}

	#endregion

	#region Update

	void Update () {
        if (Input.touchCount > 0) {
            Touch screenTouch = Input.touches[0];
            // Only the first touch is read, and it counts on every frame it is held, so touches
            // need gotFingerUp while the mouse relies on GetMouseButtonDown being true for one
            // frame.
            if (reachedTarget && gotFingerUp && !isAIControlled) {
                reachedTarget = false;
                gotFingerUp = false;
                    if (boundary == null) {
                        if (screenTouch.position.x < Screen.width / 2f) {
                            moveToLeftLane();
                        } else {
                            moveToRightLane();
                        }
                    } else {
                        // A depth of minus the camera's z projects the screen point onto the world
                        // plane z = 0 for a camera looking down +z.
                        Vector3 screenPoint = new Vector3(screenTouch.position.x, screenTouch.position.y, -Camera.main.transform.position.z);
                        float touchLocation = Camera.main.ScreenToWorldPoint(screenPoint).x;
                        if (touchLocation < boundary.position.x - touchOffset) {
                            moveToLeftLane();
                        } else if (touchLocation > boundary.position.x + touchOffset) {
                            moveToRightLane();
                        } else {
                            // A tap inside the dead zone moves nothing, so the lock is released at
                            // once; gotFingerUp stays false until the finger lifts.
                            reachedTarget = true;
                        }
                    }
            }
        } else if (Input.touchCount == 0) {
            if (Input.GetMouseButtonDown(0)) {
                // The mouse path neither checks nor clears gotFingerUp.
                if (reachedTarget && !isAIControlled) {
                    reachedTarget = false;
                    if (boundary == null) {
                        if (Input.mousePosition.x < Screen.width / 2f) {
                            moveToLeftLane();
                        } else {
                            moveToRightLane();
                        }
                    } else {
                        Vector3 screenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z);
                        float touchLocation = Camera.main.ScreenToWorldPoint(screenPoint).x;
                        if (touchLocation < boundary.position.x - touchOffset) {
                            moveToLeftLane();
                        } else if (touchLocation > boundary.position.x + touchOffset) {
                            moveToRightLane();
                        } else {
                            reachedTarget = true;
                        }
                    }
                }
            } else if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0)) {
                // Only the finger is freed here; a slide still running unlocks input when it ends.
                gotFingerUp = true;
            }
        }
	}

    public void MoveLeft() {
        if (reachedTarget) {
            reachedTarget = false;
            moveToLeftLane();
        }
    }

    public void MoveRight() {
        if (reachedTarget) {
            reachedTarget = false;
            moveToRightLane();
        }
    }

	#endregion

	#region Move To Lane

	void moveToLeftLane() {
		// At the edge no slide starts, so the lock has to be released here, or input would stay
		// blocked.
		if (currentLane > 1) {
			DoLeftMove ();
		} else {
            reachedTarget = true;
        }
	}

	void moveToRightLane() {
		if (currentLane < totalNumOfLanes) {
			DoRightMove ();
		} else {
            reachedTarget = true;
        }
	}

	#endregion

	#region Movement

	void DoLeftMove() {
		// The target is taken from the current position, which is the previous target because
		// input stays locked during a slide.
		StartCoroutine (DoMove (myTransform.localPosition - moveAmount));
		// The lane number changes when the slide starts, not when it ends.
		currentLane--;
		if (currentLane < 1) {
			currentLane = 1;
		}
	}

	void DoRightMove() {
		StartCoroutine (DoMove (myTransform.localPosition + moveAmount));
		currentLane++;
		if (currentLane > totalNumOfLanes) {
			currentLane = totalNumOfLanes;
		}
	}

	IEnumerator DoMove(Vector3 target) {
        // Direction and distance are measured once, so each frame moves distance / moveTime ×
        // deltaTime; for example, a moveAmount of length 2 over 0.2 s moves 10 units per second.
        Vector3 moveDirection = (target - myTransform.localPosition).normalized;
        float moveDistance = (target - myTransform.localPosition).magnitude;
        float startTime = Time.time;
        while (Time.time - startTime < moveTime) {
            myTransform.localPosition += moveDirection * (moveDistance / moveTime * Time.deltaTime);
            yield return null;
        }
        
        // Frame steps can overshoot or fall short, so the position is snapped to the target before
        // the lock is released.
        myTransform.localPosition = target;
        reachedTarget = true;
	}

	#endregion

    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
