/*
 * Counts the wrench's entries into the left, right and top trigger colliders. It fires the win
 * condition when each has been entered at least the difficulty's loop count times while the wrench
 * is inside the down collider, its start position.
 */
using UnityEngine;

public class WrenchMovementBasedOnDifficulty : MonoBehaviour, IMicrogameDifficultyAdjustable, IMicrogameDisableable {
    public ManuallyTriggeredCondition winCondition;
    public ManuallyTriggeredCondition loseCondition;

    public float checkTime = 0.5f;

    public Transform wrenchPivot;

    public Collider leftCollider;
    public Collider rightCollider;
    public Collider topCollider;
    public Collider downCollider;

    public int LoopsOnEasy = 1;
    public int LoopsOnMedium = 2;
    public int LoopsOnHard = 3;

    /// <summary>
    /// totalCount is 0 until AdjustForDifficulty runs, so until then any trigger entry made at the
    /// start position meets the win test.
    /// </summary>
    private int totalCount;

    private int winCheckCountLeft;
    private int winCheckCountRight;
    private int winCheckCountTop;

        private bool isOnInitialPosition = true;
    
    // Use this for initialization
    void Start () {
        clearLoopCount();
    }

    public void AdjustForDifficulty(Microgame.Difficulty difficulty)    {
        if(difficulty == Microgame.Difficulty.Medium)
        {
            totalCount = LoopsOnMedium;
            clearLoopCount();
        }
        else if(difficulty == Microgame.Difficulty.Hard)
        {
            totalCount = LoopsOnHard;
            clearLoopCount();
        }
        else
        {
            totalCount = LoopsOnEasy;
            clearLoopCount();
        }
    }

    /// <summary>
    /// Entries count in any order. On Medium, once left, right and top have each been entered twice
    /// and the wrench is in down, the next entry checked wins.
    /// </summary>
    void OnTriggerEnter(Collider col)  {
        if(col == (leftCollider))
        {
            winCheckCountLeft++;
        }
        else if(col == (rightCollider))
        {
            winCheckCountRight++;
        }
        else if(col == (topCollider))
        {
            winCheckCountTop++;
        }
        else if(col == (downCollider))
        {
            // Entering down snaps the pivot back to zero rotation.
            wrenchPivot.rotation = Quaternion.Euler(0,0,0);
            isOnInitialPosition = true;
        }


        if(winCheckCountLeft >= totalCount && winCheckCountRight >= totalCount && winCheckCountTop >= totalCount && isOnInitialPosition)
        {
            winCondition.ConditionMet();
        }
    }

     void OnTriggerExit(Collider col)
     {
        if(col == (downCollider))
        {
            isOnInitialPosition = false;
        }
     }

    /// <summary>
    /// Resets the counts and the rotation but not isOnInitialPosition.
    /// </summary>
    void clearLoopCount()
    {
        winCheckCountLeft = 0;
        winCheckCountRight = 0;
        winCheckCountTop = 0;
        wrenchPivot.rotation = Quaternion.Euler(0,0,0);
    }

    public void EnableComponent(bool state)
    {
        enabled = state;
    }

}
