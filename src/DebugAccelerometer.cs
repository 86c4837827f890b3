/*
 * Reports acceleration relative to a captured pose: Calibrate runs at Start and again on each C
 * key press, and AdjustedAccelerometer rotates every new reading by the stored matrix.
 */
using UnityEngine;

public class DebugAccelerometer:MonoBehaviour
{
	
	public float moveSpeed = 1.0f;

    public Vector3 AdjustedAccelerometer
    { 
        get{ return baseMatrix.MultiplyVector(Input.acceleration); }
    }

	Quaternion center;
    Matrix4x4 baseMatrix = Matrix4x4.identity;
	
	
	// Use this for initialization
	void Start ()
	{
		Calibrate();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.C))
		{
			Calibrate();
		}
	}

	void Calibrate()
	{
		center = Quaternion.FromToRotation( new Vector3( 0f, 0f, -1f ), Input.acceleration );
		// Inverted so that a reading equal to the calibration sample maps onto (0, 0, -1).
		center = Quaternion.Inverse( center );
		baseMatrix = Matrix4x4.TRS( Vector3.zero, center, Vector3.one );
	}
}
