// Stand-in for the Google Play services Java bindings Com.Google.Android.Gms.* (compile-only): the types src's
// fragments in src/Com/Google/ name (Result.cs, Stats.cs); nothing in the game calls them.
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class GoogleApiClient
    {
    }

    public class PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
