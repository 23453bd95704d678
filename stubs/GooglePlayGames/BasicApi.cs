// Stand-in for the Google Play Games plugin (GooglePlayGames.BasicApi): configuration, leaderboard enums and results.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            /// <summary>
            /// Gives an empty default here, while the plugin's Builder returns a configuration
            /// holding the options set on it.
            /// </summary>
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public enum LeaderboardStart { PlayerCentered = 2 }

    public enum LeaderboardCollection { Public = 1 }

    public enum LeaderboardTimeSpan { AllTime = 3 }

    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(string id, bool valid, IScore playerScore)
        {
            Id = id;
            Valid = valid;
            PlayerScore = playerScore;
        }

        public bool Valid { get; private set; }
        public string Id { get; private set; }
        public IScore PlayerScore { get; private set; }
    }
}
