/*
 * Ends the round on the first touch or left click: it switches off every listed component, then
 * tests whether every point in pointsToCheck lies on or inside targetCollider. It fires
 * winCondition if so and loseCondition otherwise. isGameOver makes this a one-shot check, and
 * EnableComponent switches the whole Update loop on or off.
 */
using UnityEngine;

public class BoundsChecker : MonoBehaviour, IMicrogameDisableable
{
    public MonoBehaviour[] disableables;

    public Transform[] pointsToCheck;
    public BoxCollider2D targetCollider;

    public ManuallyTriggeredCondition winCondition;
    public ManuallyTriggeredCondition loseCondition;

    private bool isGameOver;

    void Update()
    {
        if (!isGameOver)
        {
            // 在螢幕上觸碰 或 按滑鼠左鍵
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                // Listed behaviours are turned off before the test, so whatever they drive stops
                // updating from the next frame on.
                for (int i = 0, n = disableables.Length; i < n; i++)
                {
                    disableables[i].enabled = false;
                }

                CheckIfInBounds();

                isGameOver = true;
            }
        }
    }


    /*
     * CheckIfInBounds():    將四個邊界骰子前 設立為 Array型態為 Vector2 ;
     *                       碰到邊或在裡面就為true;
     *                       如果false， MicroGame失敗，反之可繼續
     */
    void CheckIfInBounds()
    {
        bool isInBounds = true;
        // One point outside the collider is enough to lose, and the loop stops at the first miss.
        // An empty array counts as inside and wins.
        for (int i = 0, n = pointsToCheck.Length; i < n; i++)
        {
            if (!targetCollider.OverlapPoint(pointsToCheck[i].position))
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
