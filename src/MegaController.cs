/*
 * Runs the dodging waves: after EnableComponent and a start delay, Update releases a wave whenever
 * the spawn interval has passed since lastTime. Ground waves are drawn from four car pools, and
 * once isAttackSky is set from outside, sky waves come from three pools. Each enemy is taken from
 * the head of its pool list, reparented under usingPool and given a speed, and a coroutine returns
 * it after a fixed time. Using up the ground count shows the truck, using up the sky count flags
 * the fall on carFalling, and a met crash condition stops all pending coroutines and sounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MegaController : MonoBehaviour, IMicrogameDisableable {

    public MicrogameCondition crashCondition;

    public float startDelayTime = 2.0f;

    public float attackTimeGround = 0.7f;

    public float attackTimeSky = 0.7f;

    public float restoreTimeGround = 2.0f;

    public float restoreTimeSky = 3.0f;

    public float attackSpeedGround = 42;

    public float attackSpeedSky = 30;

    public int minNumOfCarsOnceAttack = 2;

    public int attackTotalCountGround = 15;

    public int attackTotalCountSky = 20;

    public AudioSource carPassSound;

    public AudioSource birdFlySound;

    public AudioSource birdFlySound2;

    public AudioSource planeFlySound;

    public AudioSource parachuteFlappingSound;

    public GameObject truck;

    public GameObject carAnim;

    public Transform usingPool;

    public Transform[] objectsPoolsGround;

    public Transform[] objectsPoolsSky;

    public PlayerCarDownToGround carFalling;

    /// <summary>
    /// Waves released so far, compared with the totals to decide when each phase ends.
    /// </summary>
    private int attackNumGround = 0;

    private int attackNumSky = 0;

    /// <summary>
    /// Interval that must pass since lastTime before the next wave; it starts at 0, so the first
    /// readiness check passes at once and then sets the phase's attack time.
    /// </summary>
    private float spawnTime;

    /// <summary>
    /// Public so PlayerCarDownToGround can reset it when the sky phase starts, giving a full
    /// interval before the first sky wave.
    /// </summary>
    public float lastTime;

    private bool isGameStart = false;
    private bool isEnemyReady = false;
    public bool isAttackSky = false;

    /// <summary>
    /// Only its length, 4, is read, as the exclusive upper bound on how many cars a ground wave
    /// holds.
    /// </summary>
    private int[] initIndex;
    private int[] randomIndex;

    ArrayList enemyCars1;
    ArrayList enemyCars2;
    ArrayList enemyCars3;
    ArrayList enemyCars4;

    ArrayList enemyPlane1;
    ArrayList enemyPlane2;
    ArrayList enemyPlane3;

    void Start() {
        initArrayListGroup();
        initIndex = initIndexArray(4);
        generateNextEnemyGround();
    }

    void OnEnable() {
        crashCondition.OnConditionMet += HandleOnConditionMet;
    }

    void OnDisable() {
        crashCondition.OnConditionMet -= HandleOnConditionMet;
    }

    void HandleOnConditionMet(MicrogameCondition mc) {
        // This also cancels pending restoreEnemy and delayed-sound coroutines, so enemies already
        // out stay active and outside their pools.
        StopAllCoroutines();
        carPassSound.Stop();
        birdFlySound.Stop();
        birdFlySound2.Stop();
        planeFlySound.Stop();
        parachuteFlappingSound.Stop();
    }


    void Update() {
        // Nothing runs until setGameStart fires, startDelayTime seconds after
        // EnableComponent(true).
        if (!isGameStart) {
            return;
        }
        checkIfEnemyReady();
        if (!isAttackSky) {
            generateNextEnemyGround();
        } else if(isAttackSky) {
            if(carAnim.activeSelf) {
                carAnim.SetActive(false);
            }
            generateNextEnemySky();
        }
    }

    void generateNextEnemyGround() {
        // A wave needs readiness plus at least one idle enemy in every ground pool, since any of
        // the four may be picked.
        if (!isEnemyReady || enemyCars1.Count == 0 || enemyCars2.Count == 0 || enemyCars3.Count == 0 || enemyCars4.Count == 0) {
            return;
        }

        // Readiness is consumed even when the count is used up; that branch skips the lastTime
        // update, so the next check passes again and the truck is activated every frame.
        isEnemyReady = false;
        if (attackNumGround < attackTotalCountGround) {
            attackNumGround++;
            // Int Random.Range excludes its upper bound: with minimum 2 and an index length of 4,
            // a wave has 2 or 3 cars.
            int ranNum = Random.Range(minNumOfCarsOnceAttack, initIndex.Length);
            // Distinct pool indices, so no two cars in one wave come from the same pool.
            randomIndex = randomIndexArray(objectsPoolsGround.Length, ranNum);

            for (int i = 0; i < ranNum; i++) {
                int poolIndex = randomIndex[i];
                // Index 0–3 maps to enemyCars1–4; removing the enemy from the list keeps it from
                // being picked again until restoreEnemy adds it back.
                ArrayList pool = chooseArrayForNum(poolIndex);
                GameObject enemy = pool[0] as GameObject;
                enemy.transform.SetParent(usingPool);
                enemy.GetComponent<MoveForward>().speed = attackSpeedGround;
                enemy.SetActive(true);
                pool.RemoveAt(0);
                StartCoroutine(restoreEnemy(pool, objectsPoolsGround[poolIndex], enemy, restoreTimeGround));
            }
            // The sound delay shrinks as speed grows: 43 / 42 ≈ 1.02 s at the default ground
            // speed.
            float delayTime = 43f / attackSpeedGround;
            StartCoroutine(playOneSound(carPassSound, delayTime));
        } else {
            truck.SetActive(true);
            return;
        }
        lastTime = Time.time;
    }

    void generateNextEnemySky() {
        if (!isEnemyReady || enemyPlane1.Count == 0 || enemyPlane2.Count == 0 || enemyPlane3.Count == 0 ) {
            return;
        }

        isEnemyReady = false;
        if (attackNumSky < attackTotalCountSky) {
            attackNumSky++;
            // Full shuffle of the sky spawn points; its first one or two entries set where this
            // wave's enemies appear.
            int[] ranArray = randomIndexArray(objectsPoolsSky.Length, objectsPoolsSky.Length);

            // Picks the wave type 0, 1 or 2: one enemy from enemyPlane1, two from enemyPlane2 or
            // one from enemyPlane3, each with its own sound.
            int ranNum = Random.Range(0, 3);
            if(ranNum == 0) {
                GameObject enemy = enemyPlane1[0] as GameObject;
                enemy.transform.SetParent(usingPool);
                enemy.transform.position = objectsPoolsSky[ranArray[0]].position;
                enemy.GetComponent<MoveForward>().speed = attackSpeedSky;
                enemy.SetActive(true);
                enemyPlane1.RemoveAt(0);
                // The wave type doubles as the pool index, so the enemy returns under the same
                // parent it was taken from.
                StartCoroutine(restoreEnemy(enemyPlane1, objectsPoolsSky[ranNum], enemy, restoreTimeSky));
                float delayTime = 43f / attackSpeedSky;
                StartCoroutine(playOneSound(planeFlySound, delayTime));
            } else if (ranNum == 1) {
                // Takes two enemies at two different spawn points, so enemyPlane2 must hold at
                // least two idle enemies here; the check above guarantees only one.
                for(int i = 0; i < 2; i++) {
                    GameObject enemy = enemyPlane2[0] as GameObject;
                    enemy.transform.SetParent(usingPool);
                    enemy.transform.position = objectsPoolsSky[ranArray[i]].position;
                    enemy.GetComponent<MoveForward>().speed = attackSpeedSky;
                    enemy.SetActive(true);
                    enemyPlane2.RemoveAt(0);
                    StartCoroutine(restoreEnemy(enemyPlane2, objectsPoolsSky[ranNum], enemy, restoreTimeSky));
                }
                float delayTime = 43f / attackSpeedSky;
                StartCoroutine(playOneOfTwoSounds(birdFlySound,birdFlySound2,delayTime));
            } else if (ranNum == 2) {
                GameObject enemy = enemyPlane3[0] as GameObject;
                enemy.transform.SetParent(usingPool);
                enemy.transform.position = objectsPoolsSky[ranArray[0]].position;
                enemy.GetComponent<MoveForward>().speed = attackSpeedSky;
                enemy.SetActive(true);
                enemyPlane3.RemoveAt(0);
                StartCoroutine(restoreEnemy(enemyPlane3, objectsPoolsSky[ranNum], enemy, restoreTimeSky));
                float delayTime = 43f / attackSpeedSky;
                StartCoroutine(playOneSound(parachuteFlappingSound, delayTime));
            }
        } else {
            // Sky count used up: flags the fall, which PlayerCarDownToGround starts once from its
            // Update.
            carFalling.isFallingDown = true;
        }
        lastTime = Time.time;
    }


    /// <summary>
    /// Returns enemy to its pool after time seconds: hidden, reparented and reset to the pool origin
    /// before it can be reused.
    /// </summary>
    IEnumerator restoreEnemy(ArrayList pool, Transform poolParent, GameObject enemy, float time) {
        yield return Yielders.Get(time);
        enemy.SetActive(false);
        enemy.transform.SetParent(poolParent);
        enemy.transform.localPosition = Vector3.zero;
        // Appending at the tail while waves take from the head makes each pool cycle through its
        // members in rotation.
        pool.Add(enemy);
    }

    IEnumerator playOneSound(AudioSource audio, float time) {
        yield return Yielders.Get(time);
        audio.Play();
    }

    IEnumerator playOneOfTwoSounds(AudioSource audio1, AudioSource audio2, float time) {
        yield return Yielders.Get(time);
        // Int range 0–1, so each sound has an equal chance.
        int ranN =  Random.Range(0, 2);
        if(ranN == 0) {
            audio1.Play();
        } else if (ranN==1) {
            audio2.Play();
        }
    }

    void checkIfEnemyReady() {
        // With attackTimeGround 0.7, a wave is ready once more than 0.7 s has passed since
        // lastTime; the interval switches to attackTimeSky as soon as isAttackSky is set.
        if (Time.time - lastTime > spawnTime) {
            isEnemyReady = true;
            if (!isAttackSky) {
                spawnTime = attackTimeGround;
            } else if (isAttackSky) {
                spawnTime = attackTimeSky;
            }
        }
    }

    /// <summary>
    /// Returns count distinct values from 0..total-1 by swapping each slot with a random slot and
    /// taking the first count; count must not exceed total.
    /// </summary>
    private int[] randomIndexArray(int total, int count) {
        int[] shuffled = new int[total];
        for (int i = 0; i < total; i++) {
            shuffled[i] = i;
        }
        for (int i = 0; i < total; i++) {
            int randomIndex = Random.Range(0, total);
            int swapped = shuffled[i];
            shuffled[i] = shuffled[randomIndex];
            shuffled[randomIndex] = swapped;
        }
        int[] picked = new int[count];
        for (int j = 0; j < count; j++) {
            picked[j] = shuffled[j];
        }
        return picked;
    }

    private int[] initIndexArray(int total) {
        int[] index = new int[total];
        for (int i = 0; i < total; i++) {
            index[i] = i;
        }
        return index;
    }

    ArrayList chooseArrayForNum(int poolIndex) {
        if (poolIndex == 0) {
            return enemyCars1;
        } else if (poolIndex == 1) {
            return enemyCars2;
        } else if (poolIndex == 2) {
            return enemyCars3;
        }
        return enemyCars4;
    }


    void initArrayListGroup() {
        enemyCars1 = initEnemyCars(objectsPoolsGround[0]);
        enemyCars2 = initEnemyCars(objectsPoolsGround[1]);
        enemyCars3 = initEnemyCars(objectsPoolsGround[2]);
        enemyCars4 = initEnemyCars(objectsPoolsGround[3]);

        enemyPlane1 = initEnemyCars(objectsPoolsSky[0]);
        enemyPlane2 = initEnemyCars(objectsPoolsSky[1]);
        enemyPlane3 = initEnemyCars(objectsPoolsSky[2]);
    }

    /// <summary>
    /// Every child of the given parent becomes a hidden pool member, in child order; sky pools are
    /// built with it too.
    /// </summary>
    ArrayList initEnemyCars(Transform transform) {
        ArrayList enemies = new ArrayList();
        for (int i = 0; i < transform.childCount; i++) {
            GameObject enemy = transform.GetChild(i).gameObject;
            enemy.SetActive(false);
            enemies.Add(enemy);
        }
        return enemies;
    }

    void setGameStart() {
        isGameStart = true;
        lastTime = Time.time;
    }

    public void EnableComponent(bool state) {
        enabled = state;
        if (state) {
            // Scheduled by name; setGameStart also resets lastTime, so the first wave waits for
            // the spawn check.
            Invoke("setGameStart", startDelayTime);
        }
    }
}
