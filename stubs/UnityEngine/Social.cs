// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and the game service behind it (not the real engine).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string userName { get; } string id { get; } }

    public interface ILocalUser : IUserProfile { void Authenticate(Action<bool> callback); bool authenticated { get; } }

    public interface IScore { string userID { get; } long value { get; } string formattedValue { get; } int rank { get; } }

    public interface ILeaderboard { string id { get; set; } TimeScope timeScope { get; set; } void SetUserFilter(string[] userIDs); void LoadScores(Action<bool> callback); IScore[] scores { get; } }

    public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }
}

namespace UnityEngine
{
    /// <summary>
    /// Answers at once, as the service does for a player who signs in. Leaderboards keep the best score
    /// reported per user (all time) and rank them, highest first.
    /// </summary>
    public static class Social
    {
        // Test switch: sign-in fails when false.
        public static bool AuthenticateSucceeds = true;
        // Calls made: "Authenticate", "ReportProgress:id", "ReportScore:board:score", "ShowAchievementsUI", "ShowLeaderboardUI".
        public static List<string> Calls = new List<string>();
        // Achievement ids unlocked (progress 100).
        public static HashSet<string> Achievements = new HashSet<string>();

        static Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        static LocalUser user = new LocalUser();

        public static ILocalUser localUser => user;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Calls.Add("ReportProgress:" + achievementID);
            if (user.authenticated && progress >= 100.0)
                Achievements.Add(achievementID);
            if (callback != null)
                callback(user.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Calls.Add("ReportScore:" + board + ":" + score);
            if (user.authenticated)
                AddScore(board, user.id, score);
            if (callback != null)
                callback(user.authenticated);
        }

        public static void ShowAchievementsUI() { Calls.Add("ShowAchievementsUI"); }
        public static void ShowLeaderboardUI() { Calls.Add("ShowLeaderboardUI"); }
        public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

        /// <summary>Stand-in extra: a score on a board (another player's too); only a user's best is kept.</summary>
        public static void AddScore(string board, string userId, long value)
        {
            Dictionary<string, long> scores;
            if (!boards.TryGetValue(board, out scores))
                boards[board] = scores = new Dictionary<string, long>();
            long best;
            if (!scores.TryGetValue(userId, out best) || value > best)
                scores[userId] = value;
        }

        /// <summary>Stand-in extra: signed out, no scores, achievements, calls; switches back to success.</summary>
        public static void Reset()
        {
            AuthenticateSucceeds = true;
            Calls.Clear();
            Achievements.Clear();
            boards.Clear();
            user = new LocalUser();
        }

        internal static void SignOut() { user.authenticated = false; }

        internal static IScore[] Ranked(string board)
        {
            Dictionary<string, long> scores;
            if (board == null || !boards.TryGetValue(board, out scores))
                return new IScore[0];
            return scores.OrderByDescending(s => s.Value).ThenBy(s => s.Key, StringComparer.Ordinal)
                .Select((s, i) => (IScore)new Score(s.Key, s.Value, i + 1)).ToArray();
        }

        class LocalUser : ILocalUser
        {
            public string userName => "Player";
            public string id => "player-1";
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                Calls.Add("Authenticate");
                authenticated = AuthenticateSucceeds;
                callback(authenticated);
            }
        }

        class Score : IScore
        {
            public Score(string userID, long value, int rank) { this.userID = userID; this.value = value; this.rank = rank; }
            public string userID { get; }
            public long value { get; }
            public string formattedValue => value.ToString();
            public int rank { get; }
        }

        /// <summary>Loads the top ten ranks (the default range), or only the filtered users' scores.</summary>
        class Leaderboard : ILeaderboard
        {
            string[] userFilter;
            public string id { get; set; }
            public TimeScope timeScope { get; set; } = TimeScope.AllTime;
            public IScore[] scores { get; private set; } = new IScore[0];

            public void SetUserFilter(string[] userIDs) { userFilter = userIDs; }

            public void LoadScores(Action<bool> callback)
            {
                if (user.authenticated)
                    scores = Ranked(id).Where(s => userFilter == null ? s.rank <= 10 : userFilter.Contains(s.userID)).ToArray();
                callback(user.authenticated);
            }
        }
    }
}
