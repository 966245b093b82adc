// Stand-in for Unity's UnityEngine.SocialPlatforms (engine; not rebuilt): the interfaces a social platform
// (here Google Play Games) offers through UnityEngine.Social.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }

        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }

        IScore[] scores { get; }

        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void ReportScore(long score, string board, Action<bool> callback);

        ILeaderboard CreateLeaderboard();

        void ShowAchievementsUI();

        void ShowLeaderboardUI();
    }
}
