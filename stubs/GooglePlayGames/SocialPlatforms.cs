// Stand-in for Unity's UnityEngine.SocialPlatforms interfaces: ISocialPlatform, IUserProfile, ILocalUser, IScore (only what the game calls).
using System;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's ISocialPlatform also declares loading users, achievements and leaderboards, which
    /// this stub leaves out.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }

    public interface IUserProfile
    {
        string userName { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IScore
    {
        long value { get; }
        int rank { get; }
    }
}
