// Stand-in for Google Play Games' PlayGamesPlatform, PlayGamesLocalUser and PlayGamesScore: a local user; scores and achievement progress kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform sInstance = new PlayGamesPlatform();

        // Stand-in only: a new start of the program is signed out, with the empty memory of a new process.
        internal static void Reset() { sInstance = new PlayGamesPlatform(); }

        readonly PlayGamesLocalUser mLocalUser = new PlayGamesLocalUser();
        readonly Dictionary<string, long> mScores = new Dictionary<string, long>();
        readonly Dictionary<string, double> mAchievements = new Dictionary<string, double>();
        readonly ISavedGameClient mSavedGame = new LocalSavedGameClient();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance { get { return sInstance; } }

        // The configuration asks for nothing that this stand-in does not do already.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        public static PlayGamesPlatform Activate()
        {
            return sInstance;
        }

        public ILocalUser localUser { get { return mLocalUser; } }

        public ISavedGameClient SavedGame { get { return mSavedGame; } }

        public void SignOut()
        {
            mLocalUser.authenticated = false;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            KeepHighest(mScores, board, score, callback);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            KeepHighest(mAchievements, achievementID, progress, callback);
        }

        // Only a signed-in user reports; the service keeps the best value and answers on a later frame.
        void KeepHighest<T>(Dictionary<string, T> kept, string id, T value, Action<bool> callback) where T : IComparable<T>
        {
            bool ok = mLocalUser.authenticated;
            T old;
            if (ok && (!kept.TryGetValue(id, out old) || value.CompareTo(old) > 0))
                kept[id] = value;
            EngineLoop.Post(() => callback(ok));
        }

        // The local user is the only player here, so a kept score ranks first.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            long score;
            IScore[] scores = mScores.TryGetValue(leaderboardId, out score) ? new IScore[] { new PlayGamesScore(score, 1) } : new IScore[0];
            LeaderboardScoreData data = new LeaderboardScoreData(mLocalUser.authenticated, scores);
            EngineLoop.Post(() => callback(data));
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[Play Games] achievements screen: " + string.Join(", ", mAchievements));
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("[Play Games] leaderboard screen: " + string.Join(", ", mScores));
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        public string userName { get { return "Player"; } }

        // No profile picture is ever loaded here.
        public Texture2D image { get { return null; } }

        // Signing in always succeeds, on a later frame as the service answers.
        public void Authenticate(Action<bool> callback)
        {
            EngineLoop.Post(() =>
            {
                authenticated = true;
                callback(true);
            });
        }
    }

    public class PlayGamesScore : IScore
    {
        public PlayGamesScore(long value, int rank)
        {
            this.value = value;
            this.rank = rank;
        }

        public long value { get; private set; }

        public int rank { get; private set; }
    }
}
