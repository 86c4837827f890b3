/*
 * On wake, derives achievement progress from saved counters; the one-time achievements are set to
 * 100 once met and are never lowered here.
 */
using UnityEngine;

public class SetAchievementProgress : MonoBehaviour {
    private void Awake () {
        if (GameSave.Instance == null) { return;}

        if (GameSave.Instance.Data.PassengerSave.IsPassengerCreated) {
            GameSave.Instance.Data.AchievementSave.CreateAPassenger = 100;
        }
        // Requires at least one opened trunk of each of the three car types.
        if (GameSave.Instance.Data.PlayerSave.NumOfLowRiderTrunksOpened > 0 &&
            GameSave.Instance.Data.PlayerSave.NumOfConvertibleTrunksOpened > 0 &&
            GameSave.Instance.Data.PlayerSave.NumOfSportsCarTrunksOpened > 0) {
            GameSave.Instance.Data.AchievementSave.OpenEachCarTrunk = 100;
        }
        if (GameSave.Instance.Data.EndlessChallengeSave.TopScore >= 50) {
            GameSave.Instance.Data.AchievementSave.ReachEndlessGame50 = 100;
        }
        // Progress is a percentage of ten completed sets and is not capped; for example, 4 sets
        // gives 40 and 12 gives 120.
        GameSave.Instance.Data.AchievementSave.Complete10NormalChallenges 
            = (((float)GameSave.Instance.Data.ChallengeSetSave.TotalNumberOfChallengeSetsComplete/10f))*100f;
        if (GameSave.Instance.Data.MegaChallengeSetSave.TotalNumberOfMegaChallengeSetsComplete > 0) {
            GameSave.Instance.Data.AchievementSave.CompleteAMegaChallenge = 100;
        }
    }
}
