/*
 * Contract for loading player statistics; the call hands back a pending result rather than the
 * stats themselves.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
        public interface Stats
        {
            PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
        }

}
