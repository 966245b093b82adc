// Stand-in for the Facebook SDK for Unity (sign-in service and a server): the server side, kept in memory, and the
// test-facing switches: the phone's Facebook account, the stored scores, and Reset for a fresh app and server.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class FacebookScore
    {
        public string userId;
        public string name;
        public int score;
    }

    public static class FacebookStandIn
    {
        internal static readonly List<FacebookScore> scores = new List<FacebookScore>();

        // The account signed in on the phone.
        public static string playerId = "1001";
        public static string playerName = "Player";

        // Stores a user's score, as posting /me/scores does for the signed-in player (a test adds friends this way).
        public static void SetScore(string userId, string name, int score)
        {
            foreach (FacebookScore s in scores)
            {
                if (s.userId == userId)
                {
                    s.name = name;
                    s.score = score;
                    return;
                }
            }
            scores.Add(new FacebookScore { userId = userId, name = name, score = score });
        }

        // A fresh app (not initialized, nobody signed in, nothing pending) and an empty server.
        public static void Reset()
        {
            scores.Clear();
            FB.ResetState();
        }
    }
}
