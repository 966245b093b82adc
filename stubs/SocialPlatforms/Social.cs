// Stand-in for Unity's UnityEngine.Social (engine; not rebuilt): hands every call to the active social platform,
// which PlayGamesPlatform.Activate sets; with none active, nobody signs in and every report fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get
            {
                if (active == null)
                {
                    active = new NoPlatform();
                }
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return Active.CreateLeaderboard();
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        private sealed class NoPlatform : ISocialPlatform, ILocalUser, ILeaderboard
        {
            public ILocalUser localUser
            {
                get { return this; }
            }

            public string id
            {
                get { return "0"; }
                set { }
            }

            public IScore[] scores
            {
                get { return new IScore[0]; }
            }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("[Social] no social platform is active");
                if (callback != null)
                {
                    callback(false);
                }
            }

            public void ReportProgress(string achievementID, double progress, Action<bool> callback)
            {
                Authenticate(callback);
            }

            public void ReportScore(long score, string board, Action<bool> callback)
            {
                Authenticate(callback);
            }

            public ILeaderboard CreateLeaderboard()
            {
                return this;
            }

            public void LoadScores(Action<bool> callback)
            {
                Authenticate(callback);
            }

            public void ShowAchievementsUI()
            {
                Debug.Log("[Social] no social platform is active");
            }

            public void ShowLeaderboardUI()
            {
                Debug.Log("[Social] no social platform is active");
            }
        }
    }
}
