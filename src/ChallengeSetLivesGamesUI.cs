/*
 * Shows the starting lives and game count of the current normal or mega challenge set. It
 * refreshes on enable and whenever ChallengeManager raises OnChallengeSetsRefreshed. If the
 * current set is null, the texts keep their previous values.
 */
using UnityEngine;
using TMPro;

public class ChallengeSetLivesGamesUI : MonoBehaviour {
  public TextMeshProUGUI livesCount;
  public TextMeshProUGUI gamesCount;
  public bool isMegaChallenge;

  void OnEnable() {
    if (ChallengeManager.Instance != null) {
      // If ChallengeManager does not exist yet at enable time, no subscription is made, and only
      // the single UpdateText below runs.
      ChallengeManager.Instance.OnChallengeSetsRefreshed += UpdateText;
    }
    UpdateText();
  }

  void OnDisable() {
    if (ChallengeManager.Instance != null) {
      ChallengeManager.Instance.OnChallengeSetsRefreshed -= UpdateText;
    }
  }

  void UpdateText() {
    if(GameSave.Instance != null) {
      if (isMegaChallenge) {
        if (GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet != null) {
          livesCount.text = GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet.PlayerStartingLives.ToString();
          // The mega count is shown one higher than stored; for example, a StartingMicrogameCount
          // of 4 displays "5".
          gamesCount.text = (GameSave.Instance.Data.MegaChallengeSetSave.CurrentMegaChallengeSet.StartingMicrogameCount + 1).ToString();
        }
      } else {
        if (GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet != null) {
          livesCount.text = GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet.PlayerStartingLives.ToString();
          gamesCount.text = GameSave.Instance.Data.ChallengeSetSave.CurrentChallengeSet.StartingMicrogameCount.ToString();
        }
      }
    }
  }
}
