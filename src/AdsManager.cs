using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    //Instance
    public static AdsManager instance;

    //Constant Ad ID's
    public const string AD_ID_WHEEL = "rewardedVideo";
    public const string AD_ID_REVIVE = "revive";
    public const string AD_ID_RENTAL = "rental";


    /// <summary>
    /// Functions which perform task upon creation of this object instance.
    /// </summary>
    private void Awake()
    {
        //Instancing
        if (!instance)
        {
            // The first instance survives scene loads; any later copy destroys itself, so only one
            // handles ads.
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        //Destroying extras
        else
        {
            Destroy(gameObject);
        }
    }


    /// <summary>
    /// Functions which are called at initialization.
    /// </summary>
    void Start()
    {
        //Start Delayed
        StartCoroutine(StartRoutine());
    }


    /// <summary>
    /// Performs the actual starting
    /// </summary>
    /// <returns>The routine.</returns>
    System.Collections.IEnumerator StartRoutine()
    {
        yield return null;
    }


    /// <summary>
    /// Returns true if the ad placement option is available.
    /// </summary>
    /// <param name="placementID">Placement i.</param>
    public bool CheckAvailability(string placementID)
    {
        //Checking ad enabled
        return Advertisement.isInitialized && Advertisement.IsReady(placementID);
    }


    /// <summary>
    /// Attempts to show an advertisement.
    /// </summary>
    /// <param name="placementID">Ad to show.</param>
    public void ShowAd(ShowOptions options, string placementID)
    {
        //Muting audio
        AudioManager.instance.ToggleMuteBGMAudio(true);
        // Audio is muted before the readiness check, so restoring it is left to the result
        // callback on both paths.
        AudioManager.instance.ToggleMuteSFXAudio(true);

        //If the ad is ready
        if (CheckAvailability(placementID))
        {
            //Loading bar
            LoadingManager.instance.StartMiniLoad();

            //Start ad
            Advertisement.Show(placementID, options);
        }

        //Emergency callback
        else
        {
            // With no ad ready, the caller's callback gets Failed directly, so callers handle both
            // outcomes in one place.
            options.resultCallback(ShowResult.Failed);
        }

        //Tracking that an ad has started
        AnalyticsManager.instance.BeginAd(placementID);
    }
}
