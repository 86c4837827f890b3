/*
 * Hands the scene from the falling phase to the truck phase when a collider on a selected layer
 * enters the trigger. It halts the falling behaviour, turns on the truck's lane changes and
 * animations, starts the cloud animation, glides the player car to a fixed local point and runs a
 * timed banner. DoMove and moveText run as independent coroutines started from that one trigger.
 */
using System.Collections;
using UnityEngine;

public class CloudDisappearAndTruckMove : MonoBehaviour, IMicrogameDisableable {

    public AnimatedRectTransform animatedRectText;

    public LayerMask collisionLayers;

    public GameObject triangleSign;

    public PlayerCarDownToGround playerCarFallingDown;

    public TruckController truckController;

    public TapToMoveLeftRight2 truckChangeLane;

    public Animator truckAnim;

    public Animator cloudDisappearAnim; 

    public float fallingDownTime = 8.0f;

    public float textShowTime = 0.5f;

    public float textDisplayTime = 2.0f;

    public Transform playerCarTransform;

    void OnTriggerEnter(Collider other) {
        // Layer test: shifting 1 by the layer index gives that layer's bit, e.g. layer 8 gives
        // 256, and a nonzero AND with the mask means the layer is selected.
        int otherLayerMask = 1 << other.gameObject.layer;
        if ((collisionLayers.value & otherLayerMask) > 0) {
            triangleSign.SetActive(true);
            // Stopping the falling component's coroutines first keeps its own DoMove from moving
            // the same car transform alongside the one started below.
            playerCarFallingDown.StopAllCoroutines();
            playerCarFallingDown.enabled = false;
            truckController.enabled = true;
            truckController.stopChanging = false;
            truckChangeLane.enabled = true;
            truckAnim.enabled = true;
            cloudDisappearAnim.enabled = true;
            Vector3 targetPos = new Vector3(0, 0, 1f);
            StartCoroutine(DoMove(targetPos, playerCarTransform, fallingDownTime));
            StartCoroutine(moveText(textShowTime));
        }
    }

    IEnumerator moveText(float time) {
        yield return Yielders.Get(time);
        animatedRectText.Restore(AnimatedRectTransform.AnimationDirection.Left, 0.2f, 0.0f, LeanTweenType.linear);
        yield return Yielders.Get(textDisplayTime);
        animatedRectText.Move(AnimatedRectTransform.AnimationDirection.Right, 0.1f, 0.0f, LeanTweenType.linear);
    }

    IEnumerator DoMove(Vector3 target, Transform movedTransform, float movetime) {
        Vector3 moveDirection = (target - movedTransform.localPosition).normalized;
        float moveDistance = (target - movedTransform.localPosition).magnitude;
        float startTime = Time.time;
        while (Time.time - startTime < movetime) {
            // Constant speed of distance/movetime scaled by frame time, e.g. 8 units over 8 s
            // moves 1 unit per second; the assignment after the loop removes any frame-rounding
            // overshoot.
            movedTransform.localPosition += moveDirection * (moveDistance / movetime) * Time.deltaTime;
            yield return null;
        }
        movedTransform.localPosition = target;
    }

    public void EnableComponent(bool state) {
        enabled = state;
    }
}
