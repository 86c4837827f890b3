/*
 * Plays tilt animations from the x axis of the device accelerometer, with the allowed moves set by
 * difficulty. Tilting past -threshold or +threshold sets the matching Animator trigger, but only
 * while the isLeft or isRight flag is on. On Easy both flags are off and nothing plays. On Hard,
 * tilting back the other way after a first tilt also sets the LeftAfter or RightAfter trigger.
 */
using UnityEngine;

public class PassGameController : MonoBehaviour, IMicrogameDisableable, IMicrogameDifficultyAdjustable {
    
    private bool isLeft;
    private bool isRight;
    private bool afterLeft;
    private bool afterRight;
    private bool leftDown;
    private bool rightDown;

    public string towardsLeft = "TowardsLeft";
    public string towardsRight = "TowardsRight";
    public string leftAfter = "LeftAfter";
    public string rightAfter = "RightAfter";
    public float threshold = 0.2f;

    public Animator animator;

    void Update () {
        // With threshold 0.2, an x of -0.3 counts as a left tilt, and anything between -0.2 and
        // 0.2 does nothing. Triggers are set again on each frame the tilt is held.
        if (Input.acceleration.x < -threshold)
        {
            if (isLeft)
            {
                animator.SetTrigger(towardsLeft);
                leftDown = true;
                // A left tilt turns isRight off, so after it a right tilt no longer plays
                // TowardsRight; only the LeftAfter follow-up can fire then.
                isRight = false;
            }

            if (rightDown && afterRight)
            {
                animator.SetTrigger(rightAfter); //Extension
            }
        }
        else if (Input.acceleration.x > threshold)
        {
            if (isRight)
            {
                animator.SetTrigger(towardsRight);
                rightDown = true;
                isLeft = false;
            }

            if (leftDown && afterLeft)
            {
                animator.SetTrigger(leftAfter); //Extension
            }
        }
    }

    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
    {
        if(difficulty == Microgame.Difficulty.Medium)
        {
            isLeft = true;
            isRight = true;
            afterLeft = false;
            afterRight = false;
        }
        else if(difficulty == Microgame.Difficulty.Hard)
        {
            isLeft = true;
            isRight = true;
            afterLeft = true;
            afterRight = true;
        }
        else
        {
            isLeft = false;
            isRight = false;
            afterLeft = false;
            afterRight = false;
        }
    }

    public void EnableComponent(bool state)
    {
        this.enabled = state;
    }
}
