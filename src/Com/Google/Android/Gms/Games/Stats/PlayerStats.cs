/*
 * Read-only contract for per-player statistics: session counts and lengths, days since last play,
 * purchases, and several probability, percentile and spend figures, all exposed through getters.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface PlayerStats
    {
        float getAverageSessionLength();
        float getChurnProbability();
        int getDaysSinceLastPlayed();
        int getNumberOfPurchases();
        int getNumberOfSessions();
        float getSessionPercentile();
        float getSpendPercentile();
        float getSpendProbability();
        
        float getHighSpenderProbability();
        float getTotalSpendNext28Days();
    }
}
