/*
 * Runs a call-and-response rhythm round in one coroutine. The goose honks a randomly chosen
 * TapPattern, and then the player must tap the same rhythm. The measured gaps between taps decide
 * whether the win or the lose condition fires. AdjustForDifficulty stores the difficulty that
 * picks the pattern array. OnEnable restarts the round, so re-enabling through EnableComponent
 * starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HonkMaster : MonoBehaviour, IMicrogameDisableable, IMicrogameDifficultyAdjustable
{
    public TapPattern[] easyPatterns;
    public TapPattern[] mediumPatterns;
    public TapPattern[] hardPatterns;

    public Animator goose_A;
    public Button horn;

    public GameObject playerTouchIndicator;
    public GameObject hornPressedImage;
    public GameObject aiTouchIndicator;

    [Tooltip("How many seconds before and after a tap pattern's timing to still be considered okay.")]
    public float forgiveness = 0.1f;

    public ManuallyTriggeredCondition winCondition;
    public ManuallyTriggeredCondition loseCondition;

    public float timeBetweenAIandPlayerTurns = 1;

    private Microgame.Difficulty difficulty;

    void OnEnable()
    {
        // Unity keeps a behaviour's coroutines running while it is disabled, so this stop keeps an
        // earlier round from running alongside the new one.
        StopAllCoroutines();
        StartCoroutine(DoGame());
    }

    IEnumerator DoGame()
    {
        horn.interactable = false;
        playerTouchIndicator.SetActive(false);
        hornPressedImage.SetActive(false);
        aiTouchIndicator.SetActive(false);

        yield return Yielders.Get(1);

        // Difficulty is read only here, after the first yield. Anything other than Medium or Hard,
        // Easy included, uses easyPatterns. The chosen array must not be empty, or the indexing
        // throws.
        TapPattern pattern;
        if (difficulty == Microgame.Difficulty.Medium)
        {
            pattern = mediumPatterns[Random.Range(0, mediumPatterns.Length)];
        }
        else if (difficulty == Microgame.Difficulty.Hard)
        {
            pattern = hardPatterns[Random.Range(0, hardPatterns.Length)];
        }
        else
        {
            pattern = easyPatterns[Random.Range(0, easyPatterns.Length)];
        }

        // One honk plays at once and one more after each interval, so intervals {0.5, 0.5} give
        // three honks.
        aiTouchIndicator.SetActive(true);
        goose_A.SetTrigger("DoHonk");

        for (int i = 0, imax = pattern.intervals.Length; i < imax; i++)
        {
            yield return Yielders.Get(pattern.intervals[i]);
            aiTouchIndicator.SetActive(true);
            goose_A.SetTrigger("DoHonk");
        }

        yield return Yielders.Get(timeBetweenAIandPlayerTurns);

        horn.interactable = true;

        // The first tap only starts the clock, and each later tap adds its gap, so matching n
        // intervals takes n + 1 taps.
        List<float> tapIntervals = new List<float>();
        float lastTapTime = -1;
        bool haveEnoughTaps = false;

        // A new tap counts only after a frame with nothing pressed, so a held touch or button is
        // one tap.
        bool gotUp = true;

        while(!haveEnoughTaps)
        {
            if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
            {
                if (gotUp)
                {
                    if (lastTapTime > 0)
                    {
                        tapIntervals.Add(Time.time - lastTapTime);
                    }
                    lastTapTime = Time.time;
                    gotUp = false;
                }
            }
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                playerTouchIndicator.SetActive(true);
                hornPressedImage.SetActive(true);
            }
            else
            {
                playerTouchIndicator.SetActive(false);
                hornPressedImage.SetActive(false);
                gotUp = true;
            }
            // With an empty intervals array this is true at once, so the round is won without a
            // tap.
            if (tapIntervals.Count == pattern.intervals.Length)
            {
                haveEnoughTaps = true;
            }
            else
            {
                yield return null;
            }
        }

        bool isOnTime = true;
        // Each gap must lie within forgiveness of its interval. For 0.5 with the default 0.1 that
        // is 0.4 to 0.6 inclusive, and the first gap outside that range loses.
        for (int i = 0, imax = pattern.intervals.Length; i < imax; i++)
        {
            if (tapIntervals[i] >= pattern.intervals[i] - forgiveness && tapIntervals[i] <= pattern.intervals[i] + forgiveness)
            {
                continue;
            }
            isOnTime = false;
            break;
        }

        if (isOnTime)
        {
            winCondition.ConditionMet();
        }
        else
        {
            loseCondition.ConditionMet();
        }
    }

    public void AdjustForDifficulty(Microgame.Difficulty currentDifficulty)
    {
        difficulty = currentDifficulty;
    }

    public void EnableComponent(bool state)
    {
        enabled = state;
    }
}
