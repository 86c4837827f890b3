/*
 * Debug launcher that builds a challenge set through the ChallengeManager singleton and plays it
 * when a button is clicked, after a delay at start, or both. The flags pick the kind of set:
 * allMicrogames wins over isWebVersion. scenePaths and lives are used only when both flags are
 * false.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start a challenge set instantly or wait for the time to run out.
/// DO NOT USE IN PRODUCTION, USED FOR DEBUGGING.
/// </summary>
public class DebugChallengeSet : MonoBehaviour
{
    [Tooltip("Create a challenge set using all available microgames?")]
    public bool allMicrogames;

    [Tooltip("Create a challenge set of the Web build games.")]
    public bool isWebVersion;

    [Tooltip("Should this challenge set trigger immediately?")]
    public bool autoStart;

    [Tooltip("Should this challenge set trigger when this button is clicked?")]
    public Button startOnClick;

    [Tooltip("Create a challenge set using only these specified games.")]
    public string[] scenePaths;

    [Tooltip("The delay after start that would begin the set.")]
    public float autoStartDelay = 3;

    [Tooltip("The number of lives to complete the set.")]
    public int lives = 4;

    /// <summary>
    /// Start is a coroutine so the auto-start can yield on Yielders.Get(autoStartDelay) before
    /// calling Begin. The click listener is registered before that wait, so clicking works whether
    /// or not autoStart is on.
    /// </summary>
    IEnumerator Start()
    {

        if (startOnClick)
        {
            startOnClick.onClick.AddListener(() =>
            {
                Begin();
            });
        }

        if (autoStart)
        {
            yield return Yielders.Get(autoStartDelay);
            Begin();
        }
    }

    /// <summary>
    /// Begin rebuilds the set before every play, so repeated clicks each create a new set instead
    /// of reusing the last one.
    /// </summary>
    public void Begin()
    {
        CreateSet();
        ChallengeManager.Instance.PlayChallengeSet();
    }

    void CreateSet()
    {
        if (allMicrogames)
        {
            // The total count of MicrogameList is passed as the first argument, matching the
            // tooltip's use of every available microgame.
            ChallengeManager.Instance.CreateChallengeSet(ChallengeManager.Instance.MicrogameList.Count, false);
        }
        else if (isWebVersion)
        {
            ChallengeManager.Instance.CreateWebGLChallengeSet();
        }
        else
        {
            ChallengeManager.Instance.CreateChallengeSet(scenePaths, lives);
        }
    }
}
