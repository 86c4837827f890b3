/*
 * Pump minigame where each new touch is one stomp on a foot pump. Each stomp adds footPumpAmount,
 * scrubs the tire through TireInflator.Inflate by the ratio to pumpsToWin, replays the Spine pump
 * animation and plays a sound. The win condition fires once the count reaches pumpsToWin, which
 * AdjustForDifficulty picks per difficulty.
 */
using Spine.Unity;
using UnityEngine;

[RequireComponent(typeof(SkeletonAnimation))]
public class FootPump : MonoBehaviour,IMicrogameDisableable,IMicrogameDifficultyAdjustable
{
    public MicrogameCondition winCondition;
    public TireInflator tireInflator;

    public AudioSource myAudioSource;

    [SpineAnimation]
    public string footPumpAnim;

    public int footPumpTrack;

    public float footPumpAmount = 1f;
    public float pumpsForEasy = 3f;
    public float pumpsForMed = 5f;
    public float pumpsForHard = 7f;
    public float animationTimeScale = 1f;

    float pumpsToWin = 3f;

    SkeletonAnimation skeletonAnim;

    bool gotDown;

    Spine.TrackEntry entry;

    float currentPumps;

    MicrogamePlayer mp;

    // Use this for initialization
    void Start ()
    {
        skeletonAnim = GetComponent<SkeletonAnimation>();

        mp = FindObjectOfType<MicrogamePlayer>();
        if (mp != null)
        {
            mp.OnMicrogameFail += HandleOnMicrogameFail;
        }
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
        if (Input.touchCount>0 && !gotDown)
        {
            gotDown = true;

            currentPumps += footPumpAmount;
            // With pumpsToWin 5 and footPumpAmount 1, each stomp moves the tire 0.2 of the way,
            // and the fifth reaches 1.
            tireInflator.Inflate( currentPumps / pumpsToWin );

            if (entry!=null)
            {
                // Rewinds the previous pump entry before SetAnimation replaces it, so repeated
                // stomps restart the animation from the beginning.
                entry.TrackTime = 0;
            }
            entry = skeletonAnim.state.SetAnimation(footPumpTrack, footPumpAnim, false);
            entry.TimeScale = animationTimeScale;
            myAudioSource.Play();
        }
        if (Input.touchCount == 0)
        {
            gotDown = false;
        }
        // Disabling stops Update, so the win fires only once. Without a winCondition the component
        // stays enabled.
        if (currentPumps >= pumpsToWin)
        {
            if (winCondition != null)
            {
                winCondition.ConditionMet();
                EnableComponent(false);
            }
        }
	}

    void HandleOnMicrogameFail()
    {
        EnableComponent(false);
    }

    /// <summary>
    /// Other difficulty values keep the current pumpsToWin, which starts at 3.
    /// </summary>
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
