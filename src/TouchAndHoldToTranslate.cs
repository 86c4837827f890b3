using UnityEngine;

/// <summary>
/// Touch And Hold To Translate.
/// Press to push back an object and release to return.
/// 
/// Example usage: Push back a liquid in a cocktail
/// will be used mainly if moving a liquid in different directions it must be in ID since the direction will be written dependly
/// </summary>
public class TouchAndHoldToTranslate : MonoBehaviour, IMicrogameDisableable {
    /// <summary>
    /// Velocity is in units per frame, reset to initVelocity whenever the hold is released.
    /// </summary>
    public float initVelocity = 1;
    public float acceleration = 0.1f;
    public Vector3 direction = Vector3.zero;

    private float velocity;
    private float distance;
    private Vector3 initialPosition;

    private Transform myTransform;

    void Start() {
        myTransform = transform;
        initialPosition = myTransform.localPosition;
    }
    void Update() {
        if (Input.touchCount > 0 || Input.GetMouseButton(0)) {
            holdToTranslate();
        } else if (Input.touchCount == 0) {
            velocity = initVelocity;
        }
    }

    void holdToTranslate() {
        velocity += acceleration * Time.deltaTime;
        // Distance only accumulates while held; releasing freezes the object in place.
        distance += velocity;
        // Offsets are measured from the position captured at Start, scaled along direction.
        myTransform.localPosition = initialPosition + direction * distance;
        
    }

    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
