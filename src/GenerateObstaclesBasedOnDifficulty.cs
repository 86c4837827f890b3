/*
 * Sends pooled obstacle cars out one at a time at random intervals. The children of
 * obstacleTransform form a queue of stopped cars. Each frame checks whether the current interval
 * has passed, and if it has, the car at the head of the queue gets enemySpeed. After
 * restoreObjectTime that car is stopped, moved back to its local origin and queued again at the
 * back. Each interval is baseTime plus a random extra, and AdjustForDifficulty supplies baseTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GenerateObstaclesBasedOnDifficulty : MonoBehaviour, IMicrogameDisableable, IMicrogameDifficultyAdjustable {
    public float baseTimeEasy = 1.0f;
    public float baseTimeMid = 1.0f;
    public float baseTimeHard = 1.0f;
    public float randomTimeRange = 0.5f;

    private float baseTime;
    private float spawnTime;
    private float lastTime;

    public Transform obstacleTransform;
    public float enemySpeed;
    public float restoreObjectTime = 2.0f;

    private bool isEnemyReady = false;
    private ArrayList enemyCars;
	// Use this for initialization
	void Start () {
        initEnemyCars();
        // The first interval uses whatever baseTime holds when Start runs.
        generateSpawnTime();
        lastTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
        checkIfEnemyReady();
        generateNextEnemy();
	}

    public void AdjustForDifficulty(Microgame.Difficulty difficulty) {
        if (difficulty == Microgame.Difficulty.Medium) {
            baseTime = baseTimeMid;
        } else if (difficulty == Microgame.Difficulty.Hard) {
            baseTime = baseTimeHard;
        } else { // if (difficulty == Microgame.Difficulty.Easy)
            baseTime = baseTimeEasy;
        }
    }

    private void generateNextEnemy() {
        // With the queue empty, the ready flag stays set, so the next returned car launches at
        // once.
        if (!isEnemyReady || enemyCars.Count == 0) return;
        isEnemyReady = false;
        GameObject car = enemyCars[0] as GameObject;
        car.GetComponent<MoveForward>().speed = enemySpeed;
        enemyCars.RemoveAt(0);
        StartCoroutine(restoreEnemy(car, restoreObjectTime));
        // Resetting lastTime here times the next interval from the actual launch, not from when
        // readiness was detected.
        lastTime = Time.time;
    }

    private IEnumerator restoreEnemy(GameObject car, float time) {
        yield return Yielders.Get(time);
        car.GetComponent<MoveForward>().speed = 0;
        car.transform.localPosition = Vector3.zero;
        enemyCars.Add(car);
    }
    private void checkIfEnemyReady() {
        if (Time.time-lastTime > spawnTime) {
            isEnemyReady = true;
            generateSpawnTime();
        }
    }

    private void generateSpawnTime() {
        // Float Random.Range includes both ends, so with baseTime 1 and range 0.5 each interval
        // lies between 1 and 1.5 s.
        float randomTime = Random.Range(0, randomTimeRange);
        spawnTime = baseTime + randomTime;
    }

    private void initEnemyCars() {
        enemyCars = new ArrayList();
        for (int i = 0; i < obstacleTransform.childCount; i++) {
            GameObject enemyCar = obstacleTransform.GetChild(i).gameObject;
            enemyCar.GetComponent<MoveForward>().speed = 0;
            enemyCars.Add(enemyCar);
        }
    }
    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
