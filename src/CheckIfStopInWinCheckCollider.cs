    /*
     * Decides a stop-the-car microgame from a single tap. Each collider entering this object's
     * trigger is recorded in winCheck and starts a delayed coroutine. After showTime, which
     * AdjustForDifficulty picks, that coroutine marks the check as ready and switches the friend
     * to the OK gesture. The first tap or click disables the car's MoveForward. A tap once ready
     * with fewer than two recorded colliders wins, and a tap before ready loses and shows the
     * puzzled gesture after delayTimeForGuyWhat. showTime stays 0 unless AdjustForDifficulty has
     * run, in which case the OK gesture follows the first entry at once.
     */
    using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CheckIfStopInWinCheckCollider : MonoBehaviour, IMicrogameDisableable, IMicrogameDifficultyAdjustable {
    public ManuallyTriggeredCondition winCondition;
    public ManuallyTriggeredCondition loseCondition;
    public MoveForward car;
    public float delayTimeForGuyWhat = 0.5f;
    public GameObject friendWavingHand;
    public GameObject friendOKGesture;
    public GameObject friendWhatGesture;

    public float friendOKTimeEasy = 1.0f;
    public float friendOKTimeMid = 1.0f;
    public float friendOKTimeHard = 1.0f;
    private float showTime;

    private bool hasTapped;
    private bool isReadyForCheck = false;
    private bool isGameOver;
    /// <summary>
    /// Colliders that have entered the trigger, in arrival order; nothing removes entries, so the
    /// count only grows.
    /// </summary>
    private ArrayList winCheck;

	// Use this for initialization
	void Start () {
        winCheck = new ArrayList();
	}
	
	// Update is called once per frame
	void Update () {

        if (isGameOver) {
            return;
        }

        if (!hasTapped) {
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
                hasTapped = true;
                car.enabled = false;
                // Being ready with two or more colliders recorded matches neither branch: no
                // condition fires, but hasTapped is already set, so later taps decide nothing.
                if (winCheck.Count < 2 && isReadyForCheck) {
                    winCondition.ConditionMet();
                } else if (!isReadyForCheck){
                    loseCondition.ConditionMet();
                    // Cancels any pending showFriendOK so the OK gesture can't replace the puzzled
                    // one after a losing tap.
                    StopAllCoroutines();
                    Invoke("showGuyWhatGesture", delayTimeForGuyWhat);
                }
            }

        }

	}

    void showGuyWhatGesture() {
        friendWavingHand.SetActive(false);
        friendOKGesture.SetActive(false);
        friendWhatGesture.SetActive(true);
    }
    
    public void AdjustForDifficulty(Microgame.Difficulty difficulty) {
        if (difficulty == Microgame.Difficulty.Medium) {
            showTime = friendOKTimeMid;
        } else if (difficulty == Microgame.Difficulty.Hard) {
            showTime = friendOKTimeHard;
        } else { // if (difficulty == Microgame.Difficulty.Easy)
            showTime = friendOKTimeEasy;
        }
    }

    void OnTriggerEnter(Collider col) {
        winCheck.Add(col);
        StartCoroutine(showFriendOK(showTime));
    }

    private IEnumerator showFriendOK(float time) {
        yield return Yielders.Get(time);
        // Several trigger entries start several coroutines; this flag lets only the first to
        // finish change the gestures.
        if (!isReadyForCheck) {
            isReadyForCheck = true;
            friendWavingHand.SetActive(false);
            friendOKGesture.SetActive(true);
            friendWhatGesture.SetActive(false);
        }
    }
    public void EnableComponent(bool state) {
        this.enabled = state;
    }
}
