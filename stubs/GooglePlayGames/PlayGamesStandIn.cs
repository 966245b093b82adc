// Stand-in for Google Play Games (sign-in service and a server): the server side, kept in memory (achievement id ->
// progress 0 to 100, leaderboard id -> the player's best score), the phone's account, and Reset for a fresh sign-in
// and an empty server.
using System.Collections.Generic;

namespace GooglePlayGames
{
    public static class PlayGamesStandIn
    {
        internal static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        // The Play Games account on the phone.
        public static string playerId = "g1001";

        public static void Reset()
        {
            achievements.Clear();
            scores.Clear();
            PlayGamesPlatform.ResetState();
        }
    }
}
