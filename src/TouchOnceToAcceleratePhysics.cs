using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
/// <summary>
/// Touch Once To Accelerate Physics.
/// If <c>touchToAccelerate</c> is true, touch once to accelerate forever, up to a maximum speed. 
/// Otherwise, the object moves forever, up to a maximum speed, until you touch it once and then it slows down.
/// 
/// Example usage: A baseball bat that swings when you tap it, a car that speeds up when you tap it,
/// a baseball bat that can be slowed to a stop once you tap it.
/// </summary>
public class TouchOnceToAcceleratePhysics : MonoBehaviour, IMicrogameDisableable {
	public float accelerationForce = 5f;
	public float maxSpeed = 20f;
    public Vector3 forwardDirection = Vector3.forward;

	public bool touchToAccelerate = true;
	#region private vars

	private Rigidbody myRigidbody;
	private bool wasTouched = false;

	#endregion

	#region ON_ENABLE

	/// <summary>
	/// In slow-down mode the object starts at full speed whenever enabled.
	/// </summary>
	void OnEnable () {
		myRigidbody = GetComponent<Rigidbody> ();
        if (!touchToAccelerate) {
            myRigidbody.velocity = forwardDirection.normalized * maxSpeed;
        }
	}

	#endregion

	#region Update

	void Update () {
		// wasTouched is latched and never cleared, so one tap switches behaviour for the rest of
		// the run.
		if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
			wasTouched = true;
		}
	}

	#endregion

	#region FixedUpdate

	void FixedUpdate () {
		if (touchToAccelerate) {
			// Accelerate mode clamps overspeed back to maxSpeed along forwardDirection.
			if (wasTouched && myRigidbody.velocity.magnitude < maxSpeed) {
					myRigidbody.AddForce (forwardDirection * accelerationForce);
			} else if (myRigidbody.velocity.magnitude > maxSpeed) {
				myRigidbody.velocity = forwardDirection.normalized * maxSpeed;
			}
		}else if (wasTouched && myRigidbody.velocity != Vector3.zero) {
            // Brake mode pushes against forwardDirection until the velocity stops pointing
            // forward, then zeroes it to avoid reversing.
            if (Vector3.Dot(forwardDirection, myRigidbody.velocity) > 0.0f) {
                myRigidbody.AddForce(-forwardDirection * accelerationForce);
            } else {
                myRigidbody.velocity = Vector3.zero;
            }
		}
	}

	#endregion
    public void EnableComponent(bool state) {
        this.enabled = state;
        if (!state) {
            myRigidbody.velocity = Vector3.zero;
        }
    }
}
