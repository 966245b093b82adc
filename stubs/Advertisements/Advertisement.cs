// Stand-in for Unity Ads (ad service): the service starts itself with the app; a placement is ready when the network
// has an ad for it (AdsStandIn); an ad that is shown plays to its end and reports Finished through the options'
// resultCallback on a later frame.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static readonly List<ShowOptions> playing = new List<ShowOptions>();
        private static AdvertisementRunner runner;
        private static float shownAt;

        // The Ads service is switched on in the project's settings, so it is up from app start.
        public static bool isInitialized
        {
            get { return true; }
        }

        // Ready when the network has an ad for the placement and no ad is on screen already.
        public static bool IsReady(string placementId)
        {
            return !AdsStandIn.unfilled.Contains(placementId) && (playing.Count == 0 || runner == null);
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            // A reset engine has dropped the runner and the ad that was playing.
            if (runner == null)
            {
                playing.Clear();
                GameObject holder = new GameObject("~UnityAds");
                Object.DontDestroyOnLoad(holder);
                runner = holder.AddComponent<AdvertisementRunner>();
            }
            Debug.Log("[Unity Ads] showing an ad: " + placementId);
            shownAt = Time.time;
            playing.Add(showOptions);
        }

        // Called each frame by the runner: ads shown on an earlier frame end now.
        internal static void Advance()
        {
            if (playing.Count == 0 || Time.time <= shownAt)
            {
                return;
            }
            ShowOptions[] ended = playing.ToArray();
            playing.Clear();
            foreach (ShowOptions options in ended)
            {
                Debug.Log("[Unity Ads] ad finished");
                if (options != null && options.resultCallback != null)
                {
                    options.resultCallback(ShowResult.Finished);
                }
            }
        }
    }

    internal sealed class AdvertisementRunner : MonoBehaviour
    {
        private void Update()
        {
            Advertisement.Advance();
        }
    }
}
