// Stand-in for Google Play Games' leaderboard types: LeaderboardScoreData, LeaderboardStart, LeaderboardTimeSpan, LeaderboardCollection.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// This keeps only Valid and Scores, while the plugin's class also holds status and page
    /// tokens.
    /// </summary>
    public class LeaderboardScoreData
    {
        internal LeaderboardScoreData(bool valid, IScore[] scores)
        {
            Valid = valid;
            Scores = scores;
        }

        public bool Valid { get; private set; }

        public IScore[] Scores { get; private set; }
    }

    public enum LeaderboardStart { PlayerCentered }

    public enum LeaderboardTimeSpan { AllTime }

    public enum LeaderboardCollection { Public }
}
