/*
 * Plays a challenge set through ChallengeManager when the Button on this object is clicked, with
 * no powerup spending and no how-to-play step. isMegaChallenge takes priority over
 * isEndlessChallenge, and a normal set plays when neither is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayChallengeSetOnClickSimple : MonoBehaviour
{
    public bool isMegaChallenge = false;
    public bool isEndlessChallenge = false;

    private Button myButton;

    private void Start()
    {
        myButton = GetComponent<Button>();
        if (myButton != null)
        {
            myButton.onClick.AddListener(() =>
            {
                HandleOnClick();
            });
        }
    }

    private void HandleOnClick()
    {
        if (ChallengeManager.Instance != null)
        {
            if (isMegaChallenge)
            {
                ChallengeManager.Instance.PlayMegaChallengeSet();
            }
            else if (isEndlessChallenge)
            {
                ChallengeManager.Instance.PlayEndlessChallengeSet();
            }
            else
            {
                ChallengeManager.Instance.PlayChallengeSet();
            }
        }
    }
}
