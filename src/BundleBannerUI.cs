/*
 * Shows or hides the main-menu banner for UnlocksManager's current bundle and counts down the time
 * left on it. Awake registers the singleton and records the first-open time, which BundleUI uses
 * for the welcome bundle timer. Start decides visibility from tutorial progress and from how many
 * of the bundle's rewards are already unlocked. SetupBundle fills the banner and may start a
 * countdown. OnBundlePurchased clears the current bundle and reruns Start, which then hides the
 * banner.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class BundleBannerUI : MonoBehaviour
{
    public static BundleBannerUI instance;
    
    [Header("UI")]
    public GameObject bundleGroup;
    public Image icon;
    public Text title;
    public Text time;

    public bool bundleAvailable;
    
    public void Awake()
    {
        if(!instance)
        {
            instance = this;

            // An unset DateTime equals default(DateTime), so the first launch is recorded once and
            // later launches keep that value.
            if (SaveManager.instance.saveData.player_first_open == default(DateTime))
            {
                SaveManager.instance.saveData.player_first_open = DateTime.Now;
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Start()
    {
        if(SaveManager.instance.saveData.tutorialStep == TutorialStep.Complete && UnlocksManager.instance.currentBundle != null)
        {
            // CheckUnlocked is compared against the reward count, so the banner shows while at
            // least one reward is still locked. For example, 2 of 5 unlocked shows it, and 5 of 5
            // goes to the else branch.
            if(UnlocksManager.instance.CheckUnlocked(UnlocksManager.instance.currentBundle) < UnlocksManager.instance.currentBundle.bundle.Count)
            {
                bundleGroup.SetActive(true);
                bundleAvailable = true;
            }
            else
            {
                // A fully unlocked bundle is marked as owned in player_bundles, either by adding
                // the key or by overwriting its existing value.
                if(!SaveManager.instance.saveData.player_bundles.ContainsKey(UnlocksManager.instance.currentBundle.unlockId))
                {
                    SaveManager.instance.saveData.player_bundles.Add(UnlocksManager.instance.currentBundle.unlockId, true);
                }
                else
                {
                    SaveManager.instance.saveData.player_bundles[UnlocksManager.instance.currentBundle.unlockId] = true;
                }
                bundleGroup.SetActive(false);
                bundleAvailable = false;
            }
        }
        else
        {
            bundleGroup.SetActive(false);
            bundleAvailable = false;
        }
    }

    public void SetupBundle(BundleObject bundle)
    {
        // Stops the countdown of an earlier call, so at most one coroutine writes the time label.
        StopAllCoroutines();

        // The first bundle in UnlocksManager.bundles is hidden and left unfilled while there is no
        // internet.
        if(bundle == UnlocksManager.instance.bundles[0] && !ShopUI.instance.CheckInternetAvailability())
        {
            bundleGroup.SetActive(false);
            bundleAvailable = false;
            return;
        }

        icon.sprite = bundle.banner;
        title.text = bundle.bundleName[(int)LanguageController.language];

        // The deadline is seven days after lastBundlePicked. With 1 day 3 h left the label reads
        // "1 " plus the day word, with no countdown. With 2 h 5 m left it reads "02:05:00" and
        // ticks. At zero or below no branch runs and the label keeps its old text.
        TimeSpan span = SaveManager.instance.saveData.lastBundlePicked.AddDays(7) - DateTime.Now;
        if(span.Days > 0)
        {
            time.text = string.Format("{0} " + LanguageController.instance.dayString[(int)LanguageController.language], span.Days);
        }
        else if(span.Hours > 0)
        {
            time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
            StartCoroutine(CountdownRoutine(span));
        }
        else if(span.Minutes > 0 || span.Seconds > 0)
        {
            time.text = string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
            StartCoroutine(CountdownRoutine(span));
        }
    }

    /// <summary>
    /// Subtracts one second per WaitForSeconds(1), which runs on scaled game time. Only Hours is
    /// shown, which covers the whole span because SetupBundle starts this only when Days is 0.
    /// Starting from 00:01, one tick shows "Expired" and hides the banner.
    /// </summary>
    public IEnumerator CountdownRoutine(TimeSpan start)
    {
        TimeSpan count = start;

        bool done = false;
        while(!done)
        {
            yield return new WaitForSeconds(1);
            count = count.Add(new TimeSpan(0, 0, -1));
            if(count.Hours > 0)
            {
                time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", count.Hours, count.Minutes, count.Seconds);
            }
            else if(count.Minutes > 0 || count.Seconds > 0)
            {
                time.text = string.Format("{0:D2}:{1:D2}", count.Minutes, count.Seconds);
            }
            else
            {
                time.text = "Expired";
                bundleGroup.SetActive(false);
                bundleAvailable = false;
                done = true;
            }
        }
        yield return null;
    }

    public void OnBundleSelected()
    {
        BundleUI.instance.Setup(UnlocksManager.instance.currentBundle);
    }

    public void OnBundlePurchased()
    {
        UnlocksManager.instance.currentBundle = null;
        SaveManager.instance.saveData.currentBundleID = string.Empty;
        Start();
    }
}
