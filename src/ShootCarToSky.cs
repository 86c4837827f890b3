/*
 * Launches the player car into the sky phase when a collider on a selected layer enters. It
 * freezes player and truck control and chains timed camera and car moves as coroutines with
 * staggered delays. Player control is re-enabled after the last move, and a met crash condition
 * cancels the whole chain.
 */
using System.Collections;
using UnityEngine;

public class ShootCarToSky : MonoBehaviour, IMicrogameDisableable {

    public MicrogameCondition crashCondition;

    public AudioSource pageFlip2Sound;

    public AudioSource windSound;

    public float moveToCenterTime= 1.0f;

    public float upToSkyTime = 3.0f;

    public float carScaleLargerTime = 3.0f;

    public float carScaleSmallerTime = 1.0f;

    public GameObject triangleSign;

    public GameObject carAnim;

    public LayerMask collisionLayers;

    public FollowMouseToMoveLeftRight tapOfMyCar;

    public MoveForward truckMove;

    public TruckController truckController;

    public BoxCollider shootToSkyCollider; 

    public Transform playerCarTransform;

    public Transform mainCameraTransform;

    public Transform carSpriteTransform;

    float velocity;

    float distance;

    void OnEnable() {
        crashCondition.OnConditionMet += HandleOnConditionMet;
    }

    void OnDisable() {
        crashCondition.OnConditionMet -= HandleOnConditionMet;
    }

    void HandleOnConditionMet(MicrogameCondition mc) {
        StopAllCoroutines();
        // Stopping coroutines also cancels the pending enableTapOfMyCar, so control stays off
        // after a crash.
        tapOfMyCar.enabled = false;
        triangleSign.SetActive(false);
    }

    void OnTriggerEnter(Collider other) {
        int otherLayerMask = 1 << other.gameObject.layer;
        if ((collisionLayers.value & otherLayerMask) > 0) {
            tapOfMyCar.enabled = false;
            truckMove.enabled = false;
            shootToSkyCollider.enabled = false;
            truckController.enabled = false;
            triangleSign.SetActive(false);
            carAnim.SetActive(true);
            // With default times, the camera centres on the car sprite over 0–1 s, the car rises
            // 250 units while the camera zooms in over 1–4 s, the camera pulls back to z -60 over
            // 4–5 s, and control returns at 5.2 s.
            Vector3 centerPos = carSpriteTransform.localPosition + new Vector3(0, 0, -50.0f);
            StartCoroutine(DoMove(centerPos, mainCameraTransform, moveToCenterTime, 0f));
            StartCoroutine(playCarPassSound(moveToCenterTime));
            Vector3 skyPos = playerCarTransform.localPosition + new Vector3(0, 0, -250.0f);
            StartCoroutine(DoMove(skyPos, playerCarTransform, upToSkyTime, moveToCenterTime));
            Vector3 zoomInPos = carSpriteTransform.localPosition + new Vector3(0, 0, -8.0f);
            // Zoom-in and zoom-out both move the camera; they stay in sequence only while
            // carScaleLargerTime is no longer than upToSkyTime, or both add to its position in the
            // same frames.
            StartCoroutine(DoMove(zoomInPos, mainCameraTransform, carScaleLargerTime, moveToCenterTime));           
            Vector3 zoomOutPos = new Vector3(0, 0, -60.0f);
            StartCoroutine(DoMove(zoomOutPos, mainCameraTransform, carScaleSmallerTime, moveToCenterTime + upToSkyTime));
            // Sum of all phases plus 0.2 s, so control returns only after the last camera move has
            // snapped into place.
            StartCoroutine(enableTapOfMyCar(moveToCenterTime + upToSkyTime + carScaleSmallerTime + 0.2f));
        }
    }

    IEnumerator enableTapOfMyCar(float time) {
        yield return Yielders.Get(time);
        tapOfMyCar.enabled = true;
    }

    IEnumerator DoMove(Vector3 target, Transform movedTransform, float movetime, float time) {
        yield return Yielders.Get(time);
        // The start point is read after the delay, so each chained camera move begins where the
        // previous one ended.
        Vector3 moveDirection = (target - movedTransform.localPosition).normalized;
        float moveDistance = (target - movedTransform.localPosition).magnitude;
        float startTime = Time.time;
        while (Time.time - startTime < movetime) {
            movedTransform.localPosition += moveDirection * (moveDistance / movetime) * Time.deltaTime;
            yield return null;
        }
        movedTransform.localPosition = target;
    }

    IEnumerator playCarPassSound(float time) {
        yield return Yielders.Get(time);
        pageFlip2Sound.Play();
        windSound.Play();
    }

    public void EnableComponent(bool state) {
        enabled = state;
    }
}
