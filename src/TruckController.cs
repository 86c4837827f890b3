/*
 * Makes the truck change lanes on its own: Update flips a coin whenever a random interval has
 * passed and fires the matching animation trigger and input move. Entry of a collider on a
 * selected layer halts the changes, straightens the sprite and, 0.2 s later, releases the cars
 * beside the truck that are not already lined up with it. A met crash condition freezes input,
 * animation and forward movement.
 */
using System.Collections;
using UnityEngine;

public class TruckController : MonoBehaviour, IMicrogameDisableable {
    public MicrogameCondition crashCondition;

    public string triggerName1 = "IsLeft";

    public string triggerName2 = "IsRight";

    public AnimatedRectTransform animatedRectText;

    public TapToMoveLeftRight2 AIInputing;

    public LayerMask collisionLayers;

    public Animator truckAnim;

    public Transform truckSprite;

    public Transform carsBesideTruck;

    public float textDisplayTime = 2.0f;

    /// <summary>
    /// Set false by CloudDisappearAndTruckMove to start lane changes and true by the trigger below
    /// to stop them.
    /// </summary>
    public bool stopChanging;

    public float baseTime = 1f;

    public float randomTimeRange = 1f;

    public float carSpeed = 100;

    float spawnTime;

    /// <summary>
    /// spawnTime starts at 0, so the first lane change follows right after Start.
    /// </summary>
    float lastTime;

    bool isReady;

    Transform[] obstacleCars;

    void Start() {
        lastTime = Time.time;
        obstacleCars = new Transform[carsBesideTruck.childCount];
        for (int i = 0; i < carsBesideTruck.childCount; i++) {
            obstacleCars[i] = carsBesideTruck.GetChild(i).transform;
        }
        StartCoroutine(moveText(0.5f));
    }

    void OnEnable() {
        crashCondition.OnConditionMet += HandleOnConditionMet;
    }

    void OnDisable() {
        crashCondition.OnConditionMet -= HandleOnConditionMet;
    }

    void HandleOnConditionMet(MicrogameCondition mc) {
        StopAllCoroutines();
        AIInputing.enabled = false;
        AIInputing.moveAmount = new Vector3(0f, 0f, 0f);
        truckAnim.Stop();
        GetComponent<MoveForward>().enabled = false;
    }

    void Update() {
        checkIfReady();
        if (isReady && !stopChanging) {
            int coinFlip = Random.Range(0, 2);
            if (coinFlip == 0) {
                truckAnim.SetTrigger(triggerName1);
                AIInputing.MoveLeft();
            } else {
                truckAnim.SetTrigger(triggerName2);
                AIInputing.MoveRight();
            }
            isReady = false;
            lastTime = Time.time;
        }
    }

    void OnTriggerEnter(Collider other) {
        int otherLayerMask = 1 << other.gameObject.layer;
        if ((collisionLayers.value & otherLayerMask) > 0) {
            stopChanging = true;
            AIInputing.enabled = false;
            truckAnim.enabled = false;
            truckSprite.rotation = Quaternion.Euler(0, 0, 0);
            Invoke("alignCars", 0.2f);
        }
    }

    IEnumerator moveText(float time) {
        yield return Yielders.Get(time);
        animatedRectText.Restore(AnimatedRectTransform.AnimationDirection.Left,0.2f,0.0f, LeanTweenType.linear);
        yield return Yielders.Get(textDisplayTime);
        animatedRectText.Move(AnimatedRectTransform.AnimationDirection.Right, 0.1f, 0.0f, LeanTweenType.linear);
    }
    void alignCars() {
        for (int i = 0; i < obstacleCars.Length; i++) {
            float offsetX = obstacleCars[i].position.x - truckSprite.position.x;
            // Cars within 2 units of the truck's x on either side are left alone; e.g. a car at x
            // 5 with the truck at x 1 gives offset 4, so that car gets carSpeed and is activated.
            if (offsetX < 2.0f && offsetX > -2.0f) {//已经排好的可能
                continue;
            }
            GameObject car = obstacleCars[i].gameObject;
            car.GetComponent<MoveForward>().speed = carSpeed;
            car.SetActive(true);
        }
    }

    void checkIfReady() {
        if (Time.time - lastTime > spawnTime) {
            isReady = true;
            generateSpawnTime();
        }
    }

    void generateSpawnTime() {
        // Float range: with baseTime 1 and randomTimeRange 1, the next change comes 1 to 2 s
        // later.
        float randomSpawnTime = Random.Range(0f, randomTimeRange);
        spawnTime = baseTime + randomSpawnTime;
    }

    public void EnableComponent(bool state) {
        enabled = state;
    }
}
