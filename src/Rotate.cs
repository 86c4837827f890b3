/*
 * Each frame, spins the transform by rotateDirection scaled by speed, in degrees per second;
 * EnableComponent lets outside code pause or resume this by toggling the component.
 */
using UnityEngine;

public class Rotate : MonoBehaviour, IMicrogameDisableable {
    public float speed;
    public Vector3 rotateDirection;
    private Transform myTransform;
    private void Start() {
        myTransform = transform;
    }

    private void Update() {
        myTransform.Rotate(rotateDirection * speed * Time.deltaTime);
    }

    public void EnableComponent(bool state) {
        enabled = state;
    }
}
