using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
/// <summary>
/// Touch And Hold To Move Physics.
/// Press and hold to accelerate in the forward direction, up to a maximum speed.
/// When released, the object will decelerate back to a stop.
/// 
/// Example usage: A car that accelerates forwards and gradually stops, a runner.
/// </summary>
public class TouchAndHoldToMovePhysics : MonoBehaviour, IMicrogameDisableable {
	public float accelerationForce = 5f;
	public float decelerationForce = 5f;
	public float maxSpeed = 20f;

	public Vector3 forwardDirection = Vector3.forward;

	#region private vars

	private Rigidbody myRigidbody;

	void Start () {
		myRigidbody = GetComponent<Rigidbody>();
	}

	#endregion

	#region FixedUpdate

	void FixedUpdate () {
		// Holding accelerates along forwardDirection only while speed is under maxSpeed.
		if ((Input.touchCount > 0 || Input.GetMouseButton(0)) && myRigidbody.velocity.magnitude < maxSpeed) {
				myRigidbody.AddForce (forwardDirection * accelerationForce);
		} else {
            if (myRigidbody.velocity.magnitude > maxSpeed) {
                myRigidbody.velocity = forwardDirection.normalized * maxSpeed;
            } else if (Input.touchCount == 0 && myRigidbody.velocity != Vector3.zero) {
                if (Vector3.Dot(forwardDirection, myRigidbody.velocity) > 0.0f) {
                    myRigidbody.AddForce(-forwardDirection * decelerationForce);
                } else {
                    myRigidbody.velocity = Vector3.zero;
                }
            }
		}
	}

	#endregion
    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
