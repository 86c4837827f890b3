using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
/// <summary>
/// Tilt To Move Physics.
/// Tilt the phone to move in that direction.
/// 
/// Example usage: A spinner is balanced on a point, and you need to tilt 
/// the phone to move it towards the stars.
/// </summary>
public class TiltToMovePhysics : MonoBehaviour, IMicrogameDisableable {
    public Vector3 forceDirection { get; private set; }

	public float accelerationForce = 10f;
	public float maxSpeed = 20f;
    #region private vars

    /// <summary>
    /// Maps raw accelerometer readings into the frame of the pose the device held when calibrated.
    /// </summary>
    private Matrix4x4 calibrationMatrix;
	private Rigidbody myRigidbody;

	void Start () {
		myRigidbody = GetComponent<Rigidbody>();
		Calibrate ();
	}

	#endregion

	#region FixedUpdate

	void FixedUpdate()
	{
		Vector3 phoneInput = calibrationMatrix.MultiplyVector(Input.acceleration);		// convert accelerometer input to use iPhone's current orientation
        forceDirection = new Vector3(phoneInput.x, phoneInput.y, 0);

        // Force is added only below maxSpeed; above it the velocity is reset to maxSpeed along the
        // current tilt direction.
        if (myRigidbody.velocity.magnitude < maxSpeed) {
            myRigidbody.AddForce(forceDirection * accelerationForce);
        } else if (myRigidbody.velocity.magnitude > maxSpeed) {
            myRigidbody.velocity = forceDirection.normalized * maxSpeed;
        }
	}

	#endregion

	#region Calibrate

	void Calibrate()
	{
		// Treats the current gravity reading as the neutral pose, the rotation from straight down
		// the screen axis, so later tilt is measured relative to how the phone is held.
		Quaternion rot = Quaternion.FromToRotation(new Vector3(0, 0, -1), Input.acceleration);
		Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rot, Vector3.one);
		calibrationMatrix = matrix.inverse;
	}

	#endregion

    public void EnableComponent(bool state) {
        this.enabled = state;
        if (!state) {
            // Fetched here, as Start may not have run yet when the microgame switches this off.
            GetComponent<Rigidbody>().velocity = Vector3.zero;
        } else {
            // Re-enabling recalibrates so the neutral pose matches the current grip.
            Calibrate();
        }
    }
}
