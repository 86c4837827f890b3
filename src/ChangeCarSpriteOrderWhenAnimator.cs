/*
 * Raises the carBack sprite to sorting order 2 when ChangeSpriteOrder runs.
 */
using UnityEngine;

public class ChangeCarSpriteOrderWhenAnimator : MonoBehaviour
{
    public SpriteRenderer carBack;

    public void ChangeSpriteOrder()
    {
        carBack.sortingOrder = 2;
    }
}
