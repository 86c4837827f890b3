/*
 * Stops the car on the first touch or mouse click, and wins if any collider is inside this
 * object's trigger at that moment.
 */
using UnityEngine;

public class LineItUpController : MonoBehaviour,IMicrogameDisableable
{
    public ManuallyTriggeredCondition winCondition;
    public ManuallyTriggeredCondition loseCondition;

    public MoveForward car;
    public Animator armAnim;
    bool isGameOver;

    /// <summary>
    /// Number of colliders inside the trigger, raised on enter and lowered on exit.
    /// </summary>
    int count;
    void Update ()
    {
        // isGameOver makes only the first tap count.
        if (isGameOver)
        {
            return;
        }
        if (Input.touchCount>0 || Input.GetMouseButtonDown(0))
        {
            isGameOver = true;
            car.enabled = false;
            armAnim.SetTrigger("DoExtend");
            if (count>0)
                winCondition.ConditionMet();
            else
                loseCondition.ConditionMet();
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        count++;
    }

    private void OnTriggerExit(Collider col)
    {
        count--;
    }
    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
