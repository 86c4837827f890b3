/*
 * Pump minigame where the player drags the handle up and down. The handle follows the vertical
 * movement of the first touch, held between minPos and maxPos, and only downward movement adds to
 * the pump count. That count divided by pumpsToWin scrubs the tire through TireInflator.Inflate,
 * and crossing the middle of the stroke switches between the pull-up and pull-down sounds.
 * Reaching pumpsToWin fires the win condition and disables the component, and a microgame failure
 * disables it too.
 */
using UnityEngine;

public class HandPump : MonoBehaviour,IMicrogameDisableable,IMicrogameDifficultyAdjustable
{
    public Camera myCam;
    public Transform maxPos;
    public Transform minPos;
    public MicrogameCondition winCondition;
    public TireInflator tireInflator;

    public AudioSource myAudioSource;
    public AudioClip pumpPullUp;
    public AudioClip pumpPullDown;

    public float pumpsForEasy = 3f;
    public float pumpsForMed = 5f;
    public float pumpsForHard = 7f;

    Transform myTransform;

    bool pumpingDown = true;

    Vector3 currentTouchPos;
    Vector3 lastTouchPos;
    Vector3 midPos;

    bool gotDown;

    /// <summary>
    /// Measured in world units of downward handle travel. With a stroke length of 1.5 units and
    /// pumpsToWin 3, two full strokes win.
    /// </summary>
    float pumpsToWin = 3f;
    float currentPumps;

    MicrogamePlayer mp;
    // Use this for initialization
    void Start () {
        myTransform = transform;

        mp = FindObjectOfType<MicrogamePlayer>();
        if (mp != null)
        {
            mp.OnMicrogameFail += HandleOnMicrogameFail;
        }

        midPos = new Vector3((maxPos.position.x+minPos.position.x)/2, (maxPos.position.y + minPos.position.y) / 2, (maxPos.position.z + minPos.position.z) / 2);
    }


    private void OnEnable()
    {
        if (mp != null)
        {
            mp.OnMicrogameFail += HandleOnMicrogameFail;
        }
    }

    private void OnDisable()
    {
        if (mp != null)
        {
            mp.OnMicrogameFail -= HandleOnMicrogameFail;
        }
    }

    // Update is called once per frame
    void Update () {

        // On a new touch both blocks run in the same frame and the current position equals the
        // last one, so the handle moves by zero on that first frame.
        if (Input.touchCount > 0 && !gotDown)
        {
            gotDown = true;
            lastTouchPos = myCam.ScreenToWorldPoint(Input.GetTouch(0).position);
        }
        
        if (Input.touchCount > 0 && gotDown)
        {
            currentTouchPos = myCam.ScreenToWorldPoint(Input.GetTouch(0).position);
            // Only the vertical change of the touch in world space counts; x is ignored.
            float y = (currentTouchPos - lastTouchPos).y;

            // Limits the step so the handle stops exactly at the end of its travel instead of
            // passing it. For example, 0.2 below maxPos, a 0.5 step becomes 0.2.
            if (myTransform.position.y + y>maxPos.position.y)
            {
                y = maxPos.position.y - myTransform.position.y;
            } else if (myTransform.position.y + y < minPos.position.y)
            {
                y = minPos.position.y - myTransform.position.y;
            }
            myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y + y, myTransform.position.z);

            // Upward motion adds nothing, so pumping takes repeated down strokes.
            if (y<0)
            {
                currentPumps += Mathf.Abs(y);
            }
            tireInflator.Inflate(currentPumps / pumpsToWin);

            lastTouchPos = currentTouchPos;

            // pumpingDown records which half of the stroke the handle last entered, so each clip
            // starts once per crossing instead of restarting every frame.
            if (pumpingDown && myTransform.position.y <= midPos.y)
            {
                myAudioSource.clip = pumpPullDown;
                myAudioSource.Play();
                pumpingDown = false;
            }
            else if (!pumpingDown && myTransform.position.y > midPos.y)
            {
                myAudioSource.clip = pumpPullUp;
                myAudioSource.Play();
                pumpingDown = true;
            }
        }
        if (Input.touchCount == 0)
        {
            gotDown = false;
            // Lifting the finger pauses the current clip.
            myAudioSource.Pause();
        }
        
        if (currentPumps>= pumpsToWin)
        {
            winCondition.ConditionMet();
            EnableComponent(false);
        }
    }

    void HandleOnMicrogameFail()
    {
        EnableComponent(false);
    }

    public void AdjustForDifficulty(Microgame.Difficulty currentDifficulty)
    {
        if (currentDifficulty == Microgame.Difficulty.Easy)
        {
            pumpsToWin = pumpsForEasy;
        }else if (currentDifficulty == Microgame.Difficulty.Medium)
        {
            pumpsToWin = pumpsForMed;
        }else if (currentDifficulty == Microgame.Difficulty.Hard)
        {
            pumpsToWin = pumpsForHard;
        }
    }

    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
