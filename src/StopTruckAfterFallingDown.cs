/*
 * Ends truck movement when a collider on a selected layer enters: lane input, animation and the
 * truck controller are switched off, the truck sprite is set to zero rotation, the warning sign is
 * hidden and the fail collider is activated.
 */
using UnityEngine;

public class StopTruckAfterFallingDown : MonoBehaviour, IMicrogameDisableable {
    public GameObject triangleSign;

    public GameObject failCollider;

    public LayerMask collisionLayers;

    public TapToMoveLeftRight2 AIInputing;

    public TruckController truckController;

    public Animator truckAnim;

    public Transform truckSprite;

    void OnTriggerEnter(Collider other) {
        int otherLayerMask = 1 << other.gameObject.layer;
        if ((collisionLayers.value & otherLayerMask) > 0) {
            AIInputing.enabled = false;
            truckAnim.enabled = false;
            truckController.enabled = false;
            triangleSign.SetActive(false);         
            truckSprite.rotation = Quaternion.Euler(0, 0, 0);
            failCollider.SetActive(true);
        }
    }

    public void EnableComponent(bool state) {
        enabled = state;
    }
}
