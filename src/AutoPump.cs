/*
 * Runs a pump minigame where a tap turns an automatic pump on or off while it fills the tire at a
 * fixed rate, and the player must tap again within a short window once the tire is full. Update
 * reads touches, one per press, feeds the fill amount to TireInflator.Inflate and swaps the Spine
 * face and button attachments. A full tire starts FinalTiming, which pops the tire and loses when
 * the window runs out unless a winning tap cancels it first. AdjustForDifficulty sets that window,
 * and a microgame failure disables the component.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

[RequireComponent(typeof(SkeletonAnimation))]
public class AutoPump : MonoBehaviour,IMicrogameDisableable,IMicrogameDifficultyAdjustable
{
    public MicrogameCondition winCondition;
    public MicrogameCondition loseCondition;
    public TireInflator tireInflator;

    public SpineSlotAttachmentPair onButton;
    public SpineSlotAttachmentPair offButton;
    public SpineSlotAttachmentPair redFace;
    public SpineSlotAttachmentPair yellowFace;
    public SpineSlotAttachmentPair greenFace;

    /// <summary>
    /// Fill added per second while the pump is on; at 1, a pump left running fills the tire in one
    /// second.
    /// </summary>
    public float autoPumpRate = 1f;
    public float timeWindowForEasy = 1f;
    public float timeWindowForMed = 0.75f;
    public float timeWindowForHard = 0.5f;

    SkeletonAnimation skeletonAnim;

    /// <summary>
    /// The pump starts running, so the first tap switches it off.
    /// </summary>
    bool isPumpOn = true;
    /// <summary>
    /// Set on a new touch and cleared only when no finger is down, so holding a finger counts as
    /// one tap.
    /// </summary>
    bool gotDown;

    bool isFinalMoment;
    bool isGameOver;

    float currentTireFillAmount;

    /// <summary>
    /// Seconds allowed for the final tap; it stays 0 until AdjustForDifficulty assigns it.
    /// </summary>
    float timeWindow;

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

    /// <summary>
    /// The first OnEnable runs before Start has found mp, so Start subscribes itself. This handler
    /// covers later re-enables and pairs with the unsubscribe in OnDisable.
    /// </summary>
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
        if (!isFinalMoment)
        {
            if (Input.touchCount > 0 && !gotDown)
            {
                gotDown = true;
                isPumpOn = !isPumpOn;
                if (isPumpOn)
                {
                    skeletonAnim.skeleton.SetAttachment(onButton.slotName, onButton.attachmentName);
                    skeletonAnim.skeleton.SetAttachment(offButton.slotName, null);
                }
                else
                {
                    skeletonAnim.skeleton.SetAttachment(onButton.slotName, null);
                    skeletonAnim.skeleton.SetAttachment(offButton.slotName, offButton.attachmentName);
                }
            }

            if (isPumpOn)
            {
                currentTireFillAmount += autoPumpRate * Time.deltaTime;
                tireInflator.Inflate(currentTireFillAmount);
            }
        }
        else
        {
            // In the final window any new tap wins; isGameOver keeps a second result from firing.
            if (Input.touchCount > 0 && !gotDown)
            {
                if (!isGameOver)
                {
                    isGameOver = true;

                    // Stops FinalTiming so its lose branch cannot run after this win.
                    StopAllCoroutines();

                    skeletonAnim.skeleton.SetAttachment(onButton.slotName, null);
                    skeletonAnim.skeleton.SetAttachment(offButton.slotName, offButton.attachmentName);
                    tireInflator.TireFull();

                    if (winCondition != null)
                    {
                        winCondition.ConditionMet();
                    }
                }
            }
        }

        // FinalTiming sets isFinalMoment before its first yield, so the coroutine starts just
        // once. From 0.75 up to 1 the face changes from red to yellow as a warning.
        if (currentTireFillAmount >= 1 && !isFinalMoment)
        {
            StartCoroutine(FinalTiming());
        }
        else if (currentTireFillAmount >= 0.75f)
        {
            skeletonAnim.skeleton.SetAttachment(redFace.slotName, null);
            skeletonAnim.skeleton.SetAttachment(yellowFace.slotName, yellowFace.attachmentName);
        }

        if (Input.touchCount == 0)
        {
            gotDown = false;
        }
    }

    IEnumerator FinalTiming()
    {
        isFinalMoment = true;

        skeletonAnim.skeleton.SetAttachment(yellowFace.slotName, null);
        skeletonAnim.skeleton.SetAttachment(greenFace.slotName, greenFace.attachmentName);

        // After waiting timeWindow, the tire pops and the lose condition fires unless a tap has
        // already won.
        yield return Yielders.Get(timeWindow);

        if (!isGameOver)
        {
            isGameOver = true;

            skeletonAnim.skeleton.SetAttachment(greenFace.slotName, null);
            skeletonAnim.skeleton.SetAttachment(redFace.slotName, redFace.attachmentName);
            tireInflator.PopTire();

            if (loseCondition != null)
            {
                loseCondition.ConditionMet();
            }
        }
    }

    void HandleOnMicrogameFail()
    {
        EnableComponent(false);
    }

    /// <summary>
    /// A difficulty other than the three listed leaves timeWindow unchanged.
    /// </summary>
    public void AdjustForDifficulty(Microgame.Difficulty currentDifficulty)
    {
        if (currentDifficulty == Microgame.Difficulty.Easy)
        {
            timeWindow = timeWindowForEasy;
        }else if (currentDifficulty == Microgame.Difficulty.Medium)
        {
            timeWindow = timeWindowForMed;
        }else if (currentDifficulty == Microgame.Difficulty.Hard)
        {
            timeWindow = timeWindowForHard;
        }
    }

    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
