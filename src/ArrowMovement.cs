/*
 * Shows one of four arrow objects, pointed along the stronger axis of the tilt force read from
 * tiltToMove, and changes it at most once every moveTimeout seconds. All arrows start hidden and
 * are hidden again when the component is disabled.
 */
using UnityEngine;

public class ArrowMovement : MonoBehaviour,IMicrogameDisableable
{
    public TiltToMovePhysics tiltToMove;

    public GameObject upArrow;
    public GameObject downArrow;
    public GameObject leftArrow;
    public GameObject rightArrow;

    /// <summary>
    /// Minimum seconds between arrow changes; with 0.1 the arrow can change at most about ten times
    /// per second.
    /// </summary>
    public float moveTimeout = 0.1f;
    float lastMoveTime;

    private void Start()
    {
        upArrow.SetActive(false);
        downArrow.SetActive(false);
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
    }
    // Update is called once per frame
    void Update ()
    {
        Vector3 dir = tiltToMove.forceDirection;
        float valueX = Mathf.Abs(dir.x);
        float valueY = Mathf.Abs(dir.y);
        // Checking the time since the last change limits how often the arrow can change, so a
        // force hovering near a diagonal does not flicker between arrows every frame.
        if (Time.time - lastMoveTime > moveTimeout)
        {
            // Ties go to the horizontal axis and a zero x counts as positive, so a force of
            // exactly (0,0) shows the right arrow.
            if (valueX >= valueY)
            {
                if (dir.x >= 0)
                {
                    upArrow.SetActive(false);
                    downArrow.SetActive(false);
                    leftArrow.SetActive(false);
                    rightArrow.SetActive(true);
                }
                else
                {
                    upArrow.SetActive(false);
                    downArrow.SetActive(false);
                    leftArrow.SetActive(true);
                    rightArrow.SetActive(false);
                }
            }
            else
            {
                if (dir.y >= 0)
                {
                    upArrow.SetActive(true);
                    downArrow.SetActive(false);
                    leftArrow.SetActive(false);
                    rightArrow.SetActive(false);
                }
                else
                {
                    upArrow.SetActive(false);
                    downArrow.SetActive(true);
                    leftArrow.SetActive(false);
                    rightArrow.SetActive(false);
                }
            }
            lastMoveTime = Time.time;
        }
    }

    public void EnableComponent(bool state)
    {
        enabled = state;

        // Only disabling hides the arrows; enabling leaves them for the next Update to set.
        if (!state)
        {
            upArrow.SetActive(false);
            downArrow.SetActive(false);
            leftArrow.SetActive(false);
            rightArrow.SetActive(false);
        }
    }
}
