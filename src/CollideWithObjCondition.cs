/*
 * Counts 3D trigger entries from layers in collisionLayers, using the same shift-and-mask layer
 * test. It fires the condition when the count reaches numberOfCollisions and on each matching
 * entry after that.
 */
using UnityEngine;

public class CollideWithObjCondition : MicrogameCondition
{
    public LayerMask collisionLayers;
    public int numberOfCollisions = 1;

    private int collisionCount = 0;

    void OnTriggerEnter(Collider other)
    {
        int colliderLayerMask = 1 << other.gameObject.layer;

        if ((collisionLayers.value & colliderLayerMask) > 0)
        {
            collisionCount++;

            if (collisionCount >= numberOfCollisions)
            {
                ConditionMet();
            }
        }
    }

    public override void ConditionMet()
    {
        TriggerConditionMet();
    }
}
