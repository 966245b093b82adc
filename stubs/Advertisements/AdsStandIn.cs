// Stand-in for Unity Ads (ad service): the ad network behind the placements. Every placement has an ad to show
// unless a test's own call says the network has none for it (no fill), and Reset gives every placement one again.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class AdsStandIn
    {
        internal static readonly HashSet<string> unfilled = new HashSet<string>();

        // The network has no ad for the placement, so it is not ready.
        public static void NoFill(string placementId)
        {
            unfilled.Add(placementId);
        }

        public static void Reset()
        {
            unfilled.Clear();
        }
    }
}
