// Stand-in for the engine's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): a plain in-memory
// stand-in. The local user signs in at once, the leaderboard keeps the best score per id, achievements keep
// their progress (clamped 0-100), and the Show*UI calls print a line (the achievements with their progress).
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IScore
    {
        string leaderboardID { get; set; }
        long value { get; set; }
        string userID { get; }
        DateTime date { get; }
        string formattedValue { get; }
        int rank { get; }
        void ReportScore(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        DateTime lastReportedDate { get; }
        void ReportProgress(Action<bool> callback);
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        bool loading { get; }
        IScore localUserScore { get; }
        IScore[] scores { get; }
        string title { get; }
        void LoadScores(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        private static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        private static readonly LocalUser user = new LocalUser();

        /// <summary>Whether signing in succeeds (a host may set false to try the failure path).</summary>
        public static bool SignInSucceeds { get; set; } = true;

        /// <summary>Best score per leaderboard id.</summary>
        public static IReadOnlyDictionary<string, long> Scores => scores;
        /// <summary>Progress (0-100) per achievement id.</summary>
        public static IReadOnlyDictionary<string, double> Achievements => achievements;

        public static ILocalUser localUser => user;

        /// <summary>Signs the user out and forgets every score and achievement.</summary>
        public static void Reset()
        {
            user.authenticated = false;
            scores.Clear();
            achievements.Clear();
            SignInSucceeds = true;
        }

        /// <summary>
        /// Every callback in this stub runs before the call returns. With a real platform service,
        /// Unity calls back later, once the service has answered.
        /// </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated || string.IsNullOrEmpty(board)) { callback?.Invoke(false); return; }
            if (!scores.TryGetValue(board, out var best) || score > best) scores[board] = score;
            Debug.Log("Social: score " + score + " reported to " + board);
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated || string.IsNullOrEmpty(achievementID)) { callback?.Invoke(false); return; }
            progress = progress < 0.0 ? 0.0 : progress > 100.0 ? 100.0 : progress;
            achievements[achievementID] = progress;
            Debug.Log("Social: achievement " + achievementID + " at " + progress + "%");
            callback?.Invoke(true);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            var list = new List<IAchievement>();
            if (user.authenticated)
                foreach (var kv in achievements) list.Add(new Achievement { id = kv.Key, percentCompleted = kv.Value });
            callback?.Invoke(list.ToArray());
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            var lb = new Leaderboard { id = leaderboardID };
            lb.LoadScores(null);
            callback?.Invoke(lb.scores);
        }

        public static ILeaderboard CreateLeaderboard() => new Leaderboard();
        public static IAchievement CreateAchievement() => new Achievement();

        public static void ShowLeaderboardUI() => Debug.Log("Social: showing the leaderboard" + (user.authenticated ? "" : " (not signed in)"));
        /// <summary>
        /// This only logs a line. On a platform that has a social service, Unity opens that
        /// service's own achievements view instead.
        /// </summary>
        public static void ShowAchievementsUI() => Debug.Log("Social: showing the achievements" + (user.authenticated ? ": " + string.Join(", ", achievements.Select(a => a.Key + " " + a.Value + "%")) : " (not signed in)"));

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public bool underage => false;
            public string userName => authenticated ? "LocalUser" : "Uninitialized";
            public string id => authenticated ? "local-user" : "0";
            public bool isFriend => false;
            public UserState state => authenticated ? UserState.Online : UserState.Offline;

            public void Authenticate(Action<bool> callback) => Authenticate((ok, error) => callback?.Invoke(ok));

            public void Authenticate(Action<bool, string> callback)
            {
                authenticated = SignInSucceeds;
                Debug.Log(authenticated ? "Social: local user signed in" : "Social: sign-in failed");
                callback?.Invoke(authenticated, authenticated ? null : "Sign-in failed");
            }
        }

        private sealed class Score : IScore
        {
            public string leaderboardID { get; set; }
            public long value { get; set; }
            public string userID => user.id;
            public DateTime date { get; set; } = DateTime.Now;
            public string formattedValue => value.ToString();
            public int rank { get; set; }
            public void ReportScore(Action<bool> callback) => Social.ReportScore(value, leaderboardID, callback);
        }

        private sealed class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed => percentCompleted >= 100.0;
            public DateTime lastReportedDate { get; set; } = DateTime.Now;
            public void ReportProgress(Action<bool> callback) => Social.ReportProgress(id, percentCompleted, callback);
        }

        private sealed class Leaderboard : ILeaderboard
        {
            private Score local = new Score { value = 0 };
            public string id { get; set; }
            public bool loading => false;
            public string title => id;
            /// <summary>The signed-in user's best score after LoadScores (value 0 when there is none).</summary>
            public IScore localUserScore => local;
            public IScore[] scores { get; private set; } = new IScore[0];

            public void LoadScores(Action<bool> callback)
            {
                bool ok = user.authenticated && !string.IsNullOrEmpty(id);
                local = new Score { leaderboardID = id, value = 0 };
                scores = new IScore[0];
                if (ok && Social.scores.TryGetValue(id, out var best))
                {
                    local = new Score { leaderboardID = id, value = best, rank = 1 };
                    scores = new IScore[] { local };
                }
                callback?.Invoke(ok);
            }
        }
    }
}
