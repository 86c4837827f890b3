/*
 * Start button for a challenge set. On click it spends one of each selected powerup from the save,
 * records the use and saves, passes the selections to ChallengeManager, then plays a mega, endless
 * or normal set according to the flags. If the manager reports that how-to-play has not been shown
 * yet, the click instead copies the mode flags to the popup's own start button, shows the popup
 * and marks it as shown, so the set starts from that popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayChallengeSetOnClick : MonoBehaviour
{

    public bool isPowerCoinDoublerActive = false;

    public bool isPowerGameTrimmerActive = false;
    public bool isPowerExtraLifeActive = false;
    public bool isPowerSpeedDownActive = false;

    public bool isStartCoinDoubler = false;

    public bool isMegaChallenge = false;
    public bool isEndlessChallenge = false;

    private Button myButton;

    private HowToPlayPopup howToPlay;

    private void Start()
    {
        myButton = GetComponent<Button>();
        if (myButton)
        {
            myButton.onClick.AddListener(() =>
            {
                HandleOnClick();
            });
        }

        howToPlay = FindObjectOfType<HowToPlayPopup>();
    }


    private void HandleOnClick()
    {
        if (ChallengeManager.Instance != null)
        {
            if (GameSave.Instance != null)
            {
                if (isPowerGameTrimmerActive)
                {
                    // Counts are decremented with no floor, so these flags should be set only when
                    // the player owns the matching powerup.
                    GameSave.Instance.Data.PlayerSave.GameTrimmers--;
                    GameSave.Instance.Data.PlayerSave.GameTrimmersUsed++;
                }
                if (isPowerExtraLifeActive)
                {
                    GameSave.Instance.Data.PlayerSave.ExtraLives--;
                    GameSave.Instance.Data.PlayerSave.ExtraLivesUsed++;
                }
                if (isPowerSpeedDownActive)
                {
                    GameSave.Instance.Data.PlayerSave.SpeedDowns--;
                    GameSave.Instance.Data.PlayerSave.SpeedDownsUsed++;
                }
                // isStartCoinDoubler makes this instance charge and timestamp the coin doubler
                // only once. Later clicks still pass the active flag to the manager.
                if (isPowerCoinDoublerActive && !isStartCoinDoubler)
                {
                    isStartCoinDoubler = true;
                    GameSave.Instance.Data.PlayerSave.CoinDoublers--;
                    // The start time comes from UnbiasedTime, so this step needs
                    // UnbiasedTime.Instance to be present.
                    GameSave.Instance.Data.PlayerSave.CoinDoublerStartTime = UnbiasedTime.Instance.Now();
                    GameSave.Instance.Data.PlayerSave.CoinDoublersUsed++;
                }

                GameSave.Instance.Save();
            }

            // Powerups are registered before the branch, so they are set on both the play path and
            // the how-to-play path.
            ChallengeManager.Instance.SetPowerUpsActive(isPowerCoinDoublerActive, isPowerGameTrimmerActive, isPowerExtraLifeActive, isPowerSpeedDownActive);

            if (ChallengeManager.Instance.HasHowToPlayShown)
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
            else
            {
                // howToPlay is looked up once in Start, so this path needs a HowToPlayPopup in the
                // scene.
                howToPlay.startChallengeSetButton.isMegaChallenge = isMegaChallenge;
                howToPlay.startChallengeSetButton.isEndlessChallenge = isEndlessChallenge;
                howToPlay.Show(true);
                ChallengeManager.Instance.HasHowToPlayShown = true;
            }
        }
    }
}
