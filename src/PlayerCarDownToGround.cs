/*
 * Drives the shift from the ground phase to the sky phase and later the fall. Entry of a collider
 * on a selected layer rearranges colliders, clears the cars beside the truck, shows the banner
 * and, after a delay, switches MegaController to sky waves. Once MegaController sets
 * isFallingDown, Update starts a single delayed glide of the player car to target, and the wind
 * sound stops on arrival.
 */
using System.Collections;
using UnityEngine;

public class PlayerCarDownToGround : MonoBehaviour, IMicrogameDisableable {
    public AudioSource windSound;

    public AudioSource fallingSound;

    public LayerMask collisionLayers;

    public AnimatedRectTransform animatedRectText;

    public MegaController gameController;

    public CloudDisappearAndTruckMove cloudDisappear;

    public GameObject colliderForLanding;

    public Transform playerCarTransform;

    public Vector3 target = new Vector3(0, 0, 1f);

    public Transform carsBesideTruck;

    public Collider cloudCollider;

    public Collider truckStopCollider1;

    public Collider truckStopCollider2;

    public float moveTime = 2.0f;

    public float moveDelayTime = 1.0f;

    public float startDelayTimeSky = 1.0f;

    public float textDisplayTime = 2.0f;

    public bool isFallingDown = false;

    /// <summary>
    /// Guards Update so the fall starts only once, even though isFallingDown stays true.
    /// </summary>
    private bool hasStartedFalling = false;

    /// <summary>
    /// Filled in Start from the children of carsBesideTruck, in child order.
    /// </summary>
    Transform[] obstacleCars;

    void Start () {
        obstacleCars = new Transform[carsBesideTruck.childCount];
        for(int i=0; i<carsBesideTruck.childCount;i++) {
            obstacleCars[i] = carsBesideTruck.GetChild(i).transform;
        }
    }

    void Update () {
        if(!hasStartedFalling && isFallingDown) {
            hasStartedFalling = true;
            fallingSound.Play();
            StartCoroutine(DoMove(target, playerCarTransform, moveTime, moveDelayTime));
        }
	}

    void OnTriggerEnter(Collider other) {
        int otherLayerMask = 1 << other.gameObject.layer;
        if((collisionLayers.value & otherLayerMask) > 0) {
            truckStopCollider1.enabled = false;
            cloudCollider.enabled = true;
            truckStopCollider2.enabled = true;
            cloudDisappear.enabled = true;
            colliderForLanding.SetActive(true);
            for (int i = 0; i < obstacleCars.Length; i++) {
                if (obstacleCars[i].gameObject.activeSelf ) {
                    // Active cars keep their local x but have y and z reset to 0 before being
                    // hidden, so they start from that spot when activated again.
                    obstacleCars[i].localPosition = new Vector3(obstacleCars[i].localPosition.x, 0, 0);
                    obstacleCars[i].gameObject.SetActive(false);
                }
            }
            animatedRectText.Restore(AnimatedRectTransform.AnimationDirection.Left, 0.2f, 0.0f, LeanTweenType.linear);
            // Invoked by name: after startDelayTimeSky, 1 s by default, sky waves begin with a
            // fresh lastTime; the banner slides out after textDisplayTime.
            base.Invoke("setAttackSkyStart", startDelayTimeSky);
            base.Invoke("moveTextToRight", textDisplayTime);
        }
    }

    void OnTriggerExit(Collider other) {
        int otherLayerMask = 1 << other.gameObject.layer;
        if ((collisionLayers.value & otherLayerMask) > 0) {
            // Turns off this object's BoxCollider once the matching object leaves, so the entry
            // logic above cannot run again through that collider.
            GetComponent<BoxCollider>().enabled = false;
        }
    }

    void setAttackSkyStart() {
        gameController.isAttackSky = true;
        gameController.lastTime = Time.time;
    }

    void moveTextToRight() {
        animatedRectText.Move(AnimatedRectTransform.AnimationDirection.Right, 0.1f, 0.0f, LeanTweenType.linear);
    }

    IEnumerator DoMove(Vector3 target, Transform movedTransform, float movetime, float time) {
        yield return Yielders.Get(time);
        // Direction and distance are taken after the delay, from wherever the car is at that
        // moment.
        Vector3 moveDirection = (target - movedTransform.localPosition).normalized;
        float moveDistance = (target - movedTransform.localPosition).magnitude;
        float startTime = Time.time;
        while (Time.time - startTime < movetime) {
            movedTransform.localPosition += moveDirection * (moveDistance / movetime) * Time.deltaTime;
            yield return null;
        }
        windSound.Stop();
        movedTransform.localPosition = target;
    }

    public void EnableComponent(bool state) {
        enabled = state;
    }
}
