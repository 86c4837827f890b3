/*
 * Tracks in the GameSave mega challenge record how many regular challenge sets the player must
 * still win before the mega challenge unlocks. On start it seeds an unseeded save with a
 * requirement of 3. Each won set that is not mega, not endless and not in debug mode lowers the
 * remaining count and adds that set's game count to a running total. Winning a mega challenge
 * recomputes the next requirement from the previous one and that total, clamps it to the min and
 * max fields, and resets the total.
 */
using UnityEngine;

public class MegaChallengeSetLocking : MonoBehaviour
{
    public int minSetsToUnlock = 3;

    public int maxSetsToUnlock = 6;

    private void Start()
    {
        if (GameSave.Instance != null)
        {
            // A current requirement of 0 marks a save that has not been seeded yet. The seed uses
            // a literal 3 rather than minSetsToUnlock.
            if (GameSave.Instance.Data.MegaChallengeSetSave.CurrentTotalChallengeSetsToUnlock == 0)
            {
                GameSave.Instance.Data.MegaChallengeSetSave.CurrentTotalChallengeSetsToUnlock = 3;
                GameSave.Instance.Data.MegaChallengeSetSave.ChallengeSetsUntilUnlock = 3;
                GameSave.Instance.Data.MegaChallengeSetSave.LastTotalChallengeSetsToUnlock = 0;
                GameSave.Instance.Data.MegaChallengeSetSave.GamesPlayedToUnlockCurrentSet = 0;
            }
        }
    }

    private void OnEnable()
    {
        if (ChallengeManager.Instance != null)
        {
            ChallengeManager.Instance.OnChallengeSetComplete += HandleOnChallengeSetComplete;
        }
    }

    private void OnDisable()
    {
        if (ChallengeManager.Instance != null)
        {
            ChallengeManager.Instance.OnChallengeSetComplete -= HandleOnChallengeSetComplete;
        }
    }

    private void HandleOnChallengeSetComplete(bool wasSuccessful)
    {
        if (!ChallengeManager.Instance.IsDebugMode)
        {
            if (ChallengeManager.Instance.CurrentChallengeType != ChallengeManager.ChallengeType.Endless)
            {
                if (ChallengeManager.Instance.CurrentChallengeSet.IsMegaChallenge)
                {
                    if (wasSuccessful)
                    {
                        CalculateUnlockRequirement();
                    }
                }
                else
                {
                    if (wasSuccessful)
                    {
                        // Once the remaining count reaches 0, further wins are not counted, so
                        // neither this counter nor GamesPlayedToUnlockCurrentSet changes until a
                        // mega win resets them.
                        if (GameSave.Instance.Data.MegaChallengeSetSave.ChallengeSetsUntilUnlock > 0)
                        {
                            GameSave.Instance.Data.MegaChallengeSetSave.ChallengeSetsUntilUnlock--;
                            GameSave.Instance.Data.MegaChallengeSetSave.GamesPlayedToUnlockCurrentSet += ChallengeManager.Instance.CurrentChallengeSet.StartingMicrogameCount;
                            GameSave.Instance.Save();
                        }
                    }
                }
            }
        }
    }

    private void CalculateUnlockRequirement()
    {
        if (GameSave.Instance != null)
        {
            int progressPerGame = 3;
            int gamesPerChallengeSet = 24;
            int lastUnlockAmount = GameSave.Instance.Data.MegaChallengeSetSave.LastTotalChallengeSetsToUnlock;
            int totalGamesPlayed = GameSave.Instance.Data.MegaChallengeSetSave.GamesPlayedToUnlockCurrentSet;

            // The division is integer division, so CeilToInt already receives a whole number.
            // Example: with a last requirement of 3 and 50 games played, the result is 3 + (3 - 2)
            // = 4, which lies within the default 3 to 6 bounds. With 100 games played it is 3 + (3
            // - 4) = 2, which is raised to 3.
            int result = lastUnlockAmount + Mathf.CeilToInt(progressPerGame - (totalGamesPlayed / gamesPerChallengeSet));
            if (result < minSetsToUnlock)
                result = minSetsToUnlock;
            else if (result > maxSetsToUnlock)
                result = maxSetsToUnlock;

            GameSave.Instance.Data.MegaChallengeSetSave.ChallengeSetsUntilUnlock = result;
            // The old current requirement becomes the last one before the new result replaces it,
            // so the next calculation starts from this unlock's requirement.
            GameSave.Instance.Data.MegaChallengeSetSave.LastTotalChallengeSetsToUnlock = GameSave.Instance.Data.MegaChallengeSetSave.CurrentTotalChallengeSetsToUnlock;
            GameSave.Instance.Data.MegaChallengeSetSave.CurrentTotalChallengeSetsToUnlock = result;
            GameSave.Instance.Data.MegaChallengeSetSave.GamesPlayedToUnlockCurrentSet = 0;
            GameSave.Instance.Save();
        }
    }
}
