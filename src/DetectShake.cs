using UnityEngine;

public class DetectShake : MonoBehaviour
{

    private float accelerometerUpdateInterval = 1.0f / 60.0f;
    // The greater the value of LowPassKernelWidthInSeconds, the slower the
    // filtered value will converge towards current input sample (and vice versa).
    private float lowPassKernelWidthInSeconds = 1.0f;

    public float shakeDetectionThreshold = 2.0f;

    private float lowPassFilterFactor;
    private Vector3 lowPassValue = Vector3.zero;

    private Vector3 acceleration;
    private Vector3 deltaAcceleration;

    public delegate void VoidDelegate();
    public event VoidDelegate OnShake;
	// Use this for initialization
	void Start () {
        lowPassValue = Input.acceleration;
        // With 1/60 s updates and a 1 s kernel the factor is about 0.0167, so each frame moves the
        // average under 2% toward the new sample.
        lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
	}
	
	// Update is called once per frame
	void Update () {
        acceleration = Input.acceleration;
        lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);
        // Raw sample minus its smoothed average: steady tilt and gravity cancel, leaving only
        // sudden change to test against the threshold.
        deltaAcceleration = acceleration - lowPassValue;

        // If the squared change in acceleration reaches the threshold, shake
        if (deltaAcceleration.sqrMagnitude >= shakeDetectionThreshold)
        {
            if (OnShake != null)
            {
                OnShake();
            }
        }
	}
}
