// Stand-in for the Google Play Games plugin (GooglePlayGames): signs out of and reads the boards of the UnityEngine.Social stand-in.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        // Calls made: "InitializeInstance", "Activate", "SignOut", "LoadScores:boardId".
        public static List<string> Calls = new List<string>();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Calls.Add("InitializeInstance"); }

        public static PlayGamesPlatform Activate() { Calls.Add("Activate"); return Instance; }

        public void SignOut() { Calls.Add("SignOut"); Social.SignOut(); }

        /// <summary>Answers with the local player's all-time entry (null when they have none); invalid when signed out.</summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            Calls.Add("LoadScores:" + leaderboardId);
            bool valid = Social.localUser.authenticated;
            IScore mine = valid ? Array.Find(Social.Ranked(leaderboardId), s => s.userID == Social.localUser.id) : null;
            callback(new LeaderboardScoreData(leaderboardId, valid, mine));
        }
    }
}
