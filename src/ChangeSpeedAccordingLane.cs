/*
 * Sets the car's MoveForward speed to changedLanesSpeed while its first child is at a negative
 * world x, and restores the speed read at Start otherwise.
 */
using UnityEngine;

public class ChangeSpeedAccordingLane : MonoBehaviour,IMicrogameDisableable
{
    public Transform carTransform;
    MoveForward speedController;
    Transform carSprite;
    float origSpeed;
    public float changedLanesSpeed = 1f;
    // Use this for initialization
    void Start ()
    {
        speedController = carTransform.GetComponent<MoveForward>();
        // Tracks the first child's world position, not the car root's.
        carSprite = carTransform.GetChild(0).transform;
        origSpeed = speedController.speed;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (carSprite.position.x <0)
        {
            speedController.speed = changedLanesSpeed;
        }
        else
        {
            speedController.speed = origSpeed;
        }
	}

    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
