/*
 * Moves a bulb along x in equal steps, one per SlideDownCondition firing. The number of steps set
 * for the difficulty adds up to the x distance between startPosition and endPosition. Slides that
 * arrive during a move are queued as a count and played one step after another. The win condition
 * disables this component.
 */
using UnityEngine;
using System.Collections;

public class ScrewInputBasedOnDifficulty : MonoBehaviour, IMicrogameDisableable, IMicrogameDifficultyAdjustable
{
    public SlideDownCondition slideDown;
    public ChangeSlideInputNumberBasedOnDifficulty totalInputNum;

    public MicrogameCondition win;

    public Transform startPosition;
    public Transform endPosition;
    public Transform bulbPosition;

    public float moveTime = 0.5f;

    /// <summary>
    /// currentInputCount counts slides received and lastInputCount counts steps finished. The gap
    /// between them is the number of steps still to play.
    /// </summary>
    private int currentInputCount;

    private int lastInputCount;

    private float initialDistance;

    private float stepDistance;

    private bool isMoving;

    private int inputNumberEasy = 2;
    private int inputNumberMid = 3;
    private int inputNumberHard = 4;

    // Use this for initialization
    void Start () {
        // These values are set in Start, so AdjustForDifficulty yields a nonzero step only if it
        // runs after Start.
        initialDistance = endPosition.position.x - startPosition.position.x;
        inputNumberEasy = totalInputNum.inputNumberEasy;
        inputNumberMid = totalInputNum.inputNumberMid;
        inputNumberHard = totalInputNum.inputNumberHard;
    }
	
	void OnEnable()
    {
        slideDown.OnConditionMet += HandleOnSlide;
        win.OnConditionMet += HandleOnSuccess;
    }

    void OnDisable()
    {
        slideDown.OnConditionMet -= HandleOnSlide;
        win.OnConditionMet -= HandleOnSuccess;
    }

    void HandleOnSuccess(MicrogameCondition mc)
    {
        enabled = false;
    }

    void HandleOnSlide(MicrogameCondition mc)
    {
        currentInputCount++;
        MoveToTarget();
    }

    void MoveToTarget()
    {
         // A slide during a move only raises the count, and DoMove picks it up when it finishes.
         // The target is one step beyond the bulb's current x.
         if(lastInputCount < currentInputCount)
        {
            Vector3 target = new Vector3(bulbPosition.position.x + stepDistance, bulbPosition.position.y, bulbPosition.position.z );
            if( !isMoving )
            {
                StartCoroutine(DoMove(target, moveTime));
                isMoving = true;
            }
        }
    }

    IEnumerator DoMove(Vector3 target, float moveTime)
    {
        // Direction and distance are measured in world space, like the target.
        Vector3 moveDirection  = (target - bulbPosition.position).normalized;
        float moveDistance  = (target - bulbPosition.position).magnitude;

        float startTime = Time.time;

        while(Time.time - startTime < moveTime)
        {
            // The bulb moves at constant speed: a 1.5 step over the default 0.5 seconds is 3 units
            // per second. The final assignment removes any overshoot or shortfall from frame
            // timing.
            bulbPosition.position += moveDirection * (moveDistance/moveTime * Time.deltaTime);
            yield return null;
        }

        bulbPosition.position = target;

        isMoving = false;

        lastInputCount++;

        if(lastInputCount < currentInputCount)
        {
            MoveToTarget();
        }
    }

    public void AdjustForDifficulty(Microgame.Difficulty difficulty)
    {
        // With endPosition 6 units right of startPosition and 4 inputs on Hard, each step is 1.5.
        if(difficulty == Microgame.Difficulty.Medium)
        {
            stepDistance = initialDistance / inputNumberMid;
        }
        else if(difficulty == Microgame.Difficulty.Hard )
        {
            stepDistance = initialDistance / inputNumberHard;
        }
        else
        {
            stepDistance = initialDistance / inputNumberEasy;
        }
    }

    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
