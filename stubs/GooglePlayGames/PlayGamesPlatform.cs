// Stand-in for Google Play Games' PlayGamesPlatform (sign-in service and a server): Activate makes
// UnityEngine.Social use it; sign-in succeeds; achievements and scores are kept in memory (PlayGamesStandIn)
// and printed, and the Show*UI calls print what is kept.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private readonly LocalPlayer player = new LocalPlayer();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Debug.Log("[Play Games] activated");
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return player; }
        }

        // progress runs 0 to 100; 100 unlocks. Progress never goes back.
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = player.authenticated;
            if (ok)
            {
                double kept;
                PlayGamesStandIn.achievements.TryGetValue(achievementID, out kept);
                PlayGamesStandIn.achievements[achievementID] = Math.Max(kept, Math.Min(progress, 100.0));
                Debug.Log("[Play Games] achievement " + achievementID + " at " + PlayGamesStandIn.achievements[achievementID] + "%");
            }
            else
            {
                Debug.Log("[Play Games] achievement " + achievementID + " not reported: not signed in");
            }
            if (callback != null)
            {
                callback(ok);
            }
        }

        // A leaderboard keeps the player's best score.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = player.authenticated;
            if (ok)
            {
                long kept;
                if (!PlayGamesStandIn.scores.TryGetValue(board, out kept) || score > kept)
                {
                    PlayGamesStandIn.scores[board] = score;
                }
                Debug.Log("[Play Games] score " + score + " reported to " + board + " (best " + PlayGamesStandIn.scores[board] + ")");
            }
            else
            {
                Debug.Log("[Play Games] score " + score + " not reported to " + board + ": not signed in");
            }
            if (callback != null)
            {
                callback(ok);
            }
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new Leaderboard(player);
        }

        /// <summary>
        /// The real platform opens Google's achievements screen here; this stub only prints the
        /// kept progress to the log.
        /// </summary>
        public void ShowAchievementsUI()
        {
            Debug.Log("[Play Games] achievements: " + (PlayGamesStandIn.achievements.Count == 0
                ? "none"
                : string.Join(", ", PlayGamesStandIn.achievements.Select(a => a.Key + " " + a.Value + "%"))));
        }

        /// <summary>
        /// The real platform opens Google's leaderboard screen here; this stub only prints the kept
        /// best scores to the log.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Debug.Log("[Play Games] leaderboards: " + (PlayGamesStandIn.scores.Count == 0
                ? "none"
                : string.Join(", ", PlayGamesStandIn.scores.Select(s => s.Key + " " + s.Value))));
        }

        internal static void ResetState()
        {
            if (instance != null)
            {
                instance.player.authenticated = false;
            }
        }

        private sealed class LocalPlayer : ILocalUser
        {
            public bool authenticated;

            public string id
            {
                get { return PlayGamesStandIn.playerId; }
            }

            /// <summary>
            /// Sign-in here always succeeds at once, with no sign-in screen, and calls back with
            /// true; the real Play Games sign-in can fail or be cancelled and then calls back with
            /// false.
            /// </summary>
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("[Play Games] signed in as " + id);
                if (callback != null)
                {
                    callback(true);
                }
            }
        }

        private sealed class Score : IScore
        {
            public string userID { get; set; }

            public long value { get; set; }
        }

        private sealed class Leaderboard : ILeaderboard
        {
            private readonly LocalPlayer player;

            public Leaderboard(LocalPlayer player)
            {
                this.player = player;
                scores = new IScore[0];
            }

            public string id { get; set; }

            public IScore[] scores { get; private set; }

            // The scores kept on the board: only the player reports here.
            public void LoadScores(Action<bool> callback)
            {
                long best;
                if (player.authenticated && id != null && PlayGamesStandIn.scores.TryGetValue(id, out best))
                {
                    scores = new IScore[] { new Score { userID = player.id, value = best } };
                }
                else
                {
                    scores = new IScore[0];
                }
                if (callback != null)
                {
                    callback(player.authenticated);
                }
            }
        }
    }
}
