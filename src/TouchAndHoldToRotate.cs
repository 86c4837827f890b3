using UnityEngine;
/// <summary>
/// Touch And Hold To Rotate.
/// Press and hold to rotate an object differently than just letting go.
/// 
/// Example usage: Rotating a fighting robots weapons or the distance between a vaulting blue and greeen flag letting go and holding 
/// </summary>
public class TouchAndHoldToRotate : MonoBehaviour, IMicrogameDisableable {
    public float initRotVelocity = -1;
    public float rotAcceleration = -0.1f;

    public float initReleaseVelocity = 1.5f;
    public float startingAngle;
    public float angleLimit;
    public float releaseAcceleration;

    private float rotVelocity;
    private float releaseVelocity;
    private float angle;
    private Transform myTransform;

    void Start() {
        myTransform = transform;
        angle = startingAngle;
        myTransform.localRotation = Quaternion.Euler(0, 0, angle);
    }
    void Update() {

        // Holding rotates toward angleLimit and resets the release speed; releasing swings back
        // and resets the hold speed, so each press starts fresh.
        if (Input.touchCount > 0 || Input.GetMouseButton(0)) {
            holdToRotate();
            releaseVelocity = initReleaseVelocity;
        } else if (Input.touchCount == 0) {
            autoReleaseAngle();
            rotVelocity = initRotVelocity;
        }
    }

    void holdToRotate() {
        // rotVelocity is added per frame in degrees, so the turn rate depends on frame rate.
        rotVelocity += rotAcceleration * Time.deltaTime;
        angle += rotVelocity;
        // angleLimit is treated as the lower bound and startingAngle as the upper, so angleLimit
        // must be less than or equal to startingAngle.
        if (angle < angleLimit) {
            angle = angleLimit;
        } else if (angle > startingAngle) {
            angle = startingAngle;
        }
        myTransform.localRotation = Quaternion.Euler(0, 0, angle);
    }

    void autoReleaseAngle() {
        releaseVelocity += releaseAcceleration * Time.deltaTime;
        angle += releaseVelocity;

        if (angle < angleLimit) {
            angle = angleLimit;
        } else if (angle > startingAngle) {
            angle = startingAngle;
        }

        myTransform.localRotation = Quaternion.Euler(0, 0, angle);
    }
    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
