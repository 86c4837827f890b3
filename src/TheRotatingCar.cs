/*
 * Runs a parking round. After a 0.1 second wait, Start begins the movement and rotation
 * behaviours. The first touch or left click stops the movement and checks whether every car corner
 * lies on or inside the parking space collider, firing winCondition if so and loseCondition
 * otherwise. isGameOver limits this to one check.
 */
using System.Collections;
using UnityEngine;

public class TheRotatingCar : MonoBehaviour, IMicrogameDisableable
{
    public MoveForwardThroughPoint move;
    public RotateTowardsObject rotate;

    public Transform[] carCorners;
    public BoxCollider2D parkingSpaceCollider;

    public ManuallyTriggeredCondition winCondition;
    public ManuallyTriggeredCondition loseCondition;

    private bool isGameOver;

    IEnumerator Start()
    {
        // Declaring Start as a coroutine lets this short wait happen before move and rotate begin.
        yield return Yielders.Get(0.1f);

        move.Begin();
        rotate.Begin();
    }

    void Update()
    {
        if (!isGameOver)
        {
            // 在螢幕上觸碰 或 按滑鼠左鍵
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                // Only movement is switched off here; rotate stays enabled.
                move.enabled = false;

                CheckIfInBounds();

                isGameOver = true;
            }
        }
    }


    /*
     * CheckIfInBounds():    將四個角的碰撞器設如為一個Array(陣列), 
     *                       碰撞器型態為: Vector2
     *                       碰到角的位置或在裡面就為true
     *                       如果false， MicroGame失敗，反之可繼續
     */
    void CheckIfInBounds()
    {
        bool isInBounds = true;
        for (int i = 0, n = carCorners.Length; i < n; i++)
        {
            // One corner outside the parking space is enough to lose.
            if (!parkingSpaceCollider.OverlapPoint(carCorners[i].position))
            {
                isInBounds = false;
                break;
            }
        }

        if (isInBounds)
        {
            winCondition.ConditionMet();
           
        }
        else
        {
            loseCondition.ConditionMet();
           
        }
    }

    public void EnableComponent(bool state)
    {
        this.enabled = state;
    }
}
