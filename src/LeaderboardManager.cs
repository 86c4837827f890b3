/*
 * Wraps Unity's Social API for one leaderboard and five achievements and keeps the local save in
 * step with them. Login authenticates at most once per instance; later calls raise
 * OnLoginSecondTime instead. A successful login loads the player's platform score, reconciles it
 * with the saved top score and resubmits all saved achievement progress. Scores and achievements
 * reach the platform only while the local user is authenticated, but achievement progress is
 * written to the save first whenever a save exists. The first instance becomes Instance, and any
 * later copy destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LeaderboardManager : MonoBehaviour {
    public static LeaderboardManager Instance;
    private ILeaderboard leaderboard;

    /// <summary>
    /// This flag is set on the first Login call whether or not authentication succeeds, so Login
    /// never retries a failed attempt.
    /// </summary>
    private bool triedToLoginOnce = false;
    private bool returnToShowLeaderboard = false;
    private bool returnToShowAchievements = false;

    public delegate void VoidDelegate();
    /// <summary>
    /// Raised by every Login call after the first, in place of another authentication attempt.
    /// </summary>
    public event VoidDelegate OnLoginSecondTime;

    /// <summary>
    /// Each value maps to one save field and one platform ID in SubmitAchievement. Adding a value
    /// means extending both if-chains and adding a call in HandleOnLeaderboardLoaded.
    /// </summary>
    public enum AchievementName {
        CreateAPassenger,
        OpenEachCarTrunk,
        ReachEndlessGame50,
        Complete10NormalChallenges,
        CompleteAMegaChallenge,
    }


    #region public accessor

    public bool IsUserLoggedIn {
        get {
            // Authentication state is read live from Social.localUser each time rather than
            // cached.
            return Social.localUser.authenticated;
        }
    }

    #endregion

    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
        else if (Instance != this) {
            Destroy(gameObject);
        }
    }

    public void Login() {
        if (triedToLoginOnce) {
            if (OnLoginSecondTime != null) {
                OnLoginSecondTime();
            }
            return;
        }
        triedToLoginOnce = true;
        Social.localUser.Authenticate(AuthenticationCallback);
    }

    private string LeaderboardID = "LEADERBOARD_ID_PLACEHOLDER";
    void AuthenticationCallback(bool wasSuccessful, string errorInfo) {
        if (wasSuccessful) {
            Debug.Log("Login Successful");

            leaderboard = Social.CreateLeaderboard();
            leaderboard.id = LeaderboardID;
            // LoadScores completes asynchronously, and the lambda forwards its success flag.
            leaderboard.LoadScores(result => HandleOnLeaderboardLoaded(result));
        }
        else {
            Debug.Log("Login Failed\n" + errorInfo);
        }

        // Both request flags are cleared whether the login succeeded or failed.
        returnToShowLeaderboard = false;
        returnToShowAchievements = false;
    }

    /// <summary>
    /// The higher score wins. If the platform has 60 and the save has 55, the save becomes 60. If
    /// the platform has 40, the saved 55 is submitted. Equal scores are submitted too, and so is
    /// the saved score when the platform's could not be loaded.
    /// </summary>
    void HandleOnLeaderboardLoaded(bool wasLoaded) {
        if (GameSave.Instance != null) {
            // When the platform score wins, only the save is updated and nothing is submitted. The
            // cast narrows the long score to int.
            if (wasLoaded && leaderboard.localUserScore.value > GameSave.Instance.Data.EndlessChallengeSave.TopScore) {
                GameSave.Instance.Data.EndlessChallengeSave.TopScore = (int)leaderboard.localUserScore.value;
            }
            else {
                SubmitScore(GameSave.Instance.Data.EndlessChallengeSave.TopScore);
            }

            // Every stored progress value is resubmitted, so progress recorded while logged out
            // reaches the platform. Each call also writes the same clamped value back into the
            // save.
            SubmitAchievement(AchievementName.CreateAPassenger, GameSave.Instance.Data.AchievementSave.CreateAPassenger);
            SubmitAchievement(AchievementName.OpenEachCarTrunk, GameSave.Instance.Data.AchievementSave.OpenEachCarTrunk);
            SubmitAchievement(AchievementName.ReachEndlessGame50, GameSave.Instance.Data.AchievementSave.ReachEndlessGame50);
            SubmitAchievement(AchievementName.Complete10NormalChallenges, GameSave.Instance.Data.AchievementSave.Complete10NormalChallenges);
            SubmitAchievement(AchievementName.CompleteAMegaChallenge, GameSave.Instance.Data.AchievementSave.CompleteAMegaChallenge);
        }
    }

    public void SubmitScore(int score) {
        // When the user is not logged in, the score is dropped here. The saved top score is
        // submitted again after the next successful login, unless the platform's score is higher.
        if (IsUserLoggedIn) {
            Social.ReportScore(score, LeaderboardID, ScoreReportCallback);
        }
    }

    void ScoreReportCallback(bool wasSuccessful) {
        if (wasSuccessful) {
            Debug.Log("Score Report Successful");
        }
        else {
            Debug.Log("Score Report Failed");
        }
    }

    public void SubmitAchievement(AchievementName name, float progress) {
        // Progress is clamped to the range 0 to 100: 130 becomes 100 and -5 becomes 0. The clamped
        // value is what gets saved and reported.
        progress = progress > 100f ? 100f : progress;
        progress = progress < 0.0f ? 0.0f : progress;

        if (GameSave.Instance != null) {
            if (name == AchievementName.CreateAPassenger) {
                GameSave.Instance.Data.AchievementSave.CreateAPassenger = progress;
            }
            else if (name == AchievementName.OpenEachCarTrunk) {
                GameSave.Instance.Data.AchievementSave.OpenEachCarTrunk = progress;
            }
            else if (name == AchievementName.ReachEndlessGame50) {
                GameSave.Instance.Data.AchievementSave.ReachEndlessGame50 = progress;
            }
            else if (name == AchievementName.Complete10NormalChallenges) {
                GameSave.Instance.Data.AchievementSave.Complete10NormalChallenges = progress;
            }
            else if (name == AchievementName.CompleteAMegaChallenge) {
                GameSave.Instance.Data.AchievementSave.CompleteAMegaChallenge = progress;
            }
        }

        if (IsUserLoggedIn) {
            string id = string.Empty;
            if (name == AchievementName.CreateAPassenger) {
                id = "ACHIEVEMENT_ID_PLACEHOLDER_1";
            }
            else if (name == AchievementName.OpenEachCarTrunk) {
                id = "ACHIEVEMENT_ID_PLACEHOLDER_2";
            }
            else if (name == AchievementName.ReachEndlessGame50) {
                id = "ACHIEVEMENT_ID_PLACEHOLDER_3";
            }
            else if (name == AchievementName.Complete10NormalChallenges) {
                id = "ACHIEVEMENT_ID_PLACEHOLDER_4";
            }
            else if (name == AchievementName.CompleteAMegaChallenge) {
                id = "ACHIEVEMENT_ID_PLACEHOLDER_5";
            }
            // A value of 100 marks the achievement complete on the platform; lower values report
            // partial progress.
            Social.ReportProgress(id, progress, AchievementReportCallback);
        }
    }

    void AchievementReportCallback(bool wasSuccessful) {
        if (wasSuccessful) {
            Debug.Log("Achievement Report Successful");
        }
        else {
            Debug.Log("Achievement Report Failed");
        }
    }

    /// <summary>
    /// When logged out, this marks the request and calls Login. AuthenticationCallback clears that
    /// mark without opening the UI. After the first attempt, Login only raises OnLoginSecondTime.
    /// </summary>
    public void ShowLeaderboardUI() {
        if (IsUserLoggedIn) {
            Social.ShowLeaderboardUI();
        }
        else {
            returnToShowLeaderboard = true;
            Login();
        }
    }

    public void ShowAchievementUI() {
        if (IsUserLoggedIn) {
            Social.ShowAchievementsUI();
        }
        else {
            returnToShowAchievements = true;
            Login();
        }
    }
}
