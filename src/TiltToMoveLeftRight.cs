/*
 * Each frame eases the object sideways toward its position shifted by the device's tilt, and
 * EnableComponent can switch this on or off.
 */
using UnityEngine;

public class TiltToMoveLeftRight : MonoBehaviour, IMicrogameDisableable
{
    public float xAxisBoundsLeft;
    /// <summary>
    /// Running velocity that SmoothDamp reads and updates, kept between frames.
    /// </summary>
    Vector3 curVel;
	public float xAxisBoundsRight;


    Transform myTransform;

    public float smoothTime = 1f;




    void Start()
    {
        myTransform = transform;
    }

    void Update()
    {
        moveBetweenLeftRight();
    }
    
    private void moveBetweenLeftRight()
    {
        Vector3 targetPos = myTransform.localPosition + new Vector3(Input.acceleration.x, 0, 0);
        // Outside the open bounds no step happens, so with bounds -3 and 3, x 2.5 and tilt 0.6,
        // the target 3.1 leaves it in place.
        if (targetPos.x > xAxisBoundsLeft && targetPos.x < xAxisBoundsRight)
            myTransform.localPosition = Vector3.SmoothDamp(myTransform.localPosition, targetPos, ref curVel, smoothTime);

    }


    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
