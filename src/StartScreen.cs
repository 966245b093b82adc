/*
 * Drives the title screen. Each time it is set up it saves, refreshes score and experience, and
 * shows only the buttons the current tutorial step allows, with outline animations hinting at
 * affordable cases or new items. Starting a run fades the canvas out and hands off to the camera.
 * A panel of extra buttons expands and collapses through one coroutine at a time, and a coin
 * reminder panel slides in and out while a self-restarting coroutine refreshes its battery text
 * every 20 seconds. Facebook, leaderboard, ad and wheel results feed back into the same UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class StartScreen : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach the screen; if more than one exists, the last to
    /// wake wins.
    /// </summary>
    public static StartScreen instance;

    [Header("Ref")]
    public Player player;
    public LeaderboardUI leaderboardMenu;
    [Header("UI")]
    public Text touchToStartText;
    public Selectable touchToStart;
    public Button customizeButton, pinballButton;
    public AnimatedUIMovement moreButtonsToggle;
    public List<AnimatedUIMovement> moreButtons;
    public OutlineAnimation pinballAnimation;
    public OutlineAnimation customizeAnimation;
    public GameObject wheelSpinAd;
    public List<LanguageText> wheelSpinText;

    [Header("Coin Reminder")]
    public RectTransform coinReminderPanel;
    public Text coinReminderText;
    public List<LanguageText> coinReminderString;
    public Image coinReminderIcon;
    public List<Sprite> coinReminderSprites;

    /// <summary>
    /// The intended state, flipped as soon as a toggle starts rather than when its animation ends.
    /// </summary>
    bool moreButtonsShown;
    /// <summary>
    /// Holds the running show or hide coroutine so a new toggle can stop it first.
    /// </summary>
    IEnumerator moreButtonsRoutine;
    CanvasGroup canvasGroup;
    /// <summary>
    /// Handle of the newest battery-text coroutine; PeriodicBatteryCheck replaces it each cycle so
    /// StopCoroutine targets the live one.
    /// </summary>
    Coroutine periodicBatteryCheck;

    private void Awake()
    {
        instance = this;
        canvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Awake has already cached canvasGroup, so Start can restore full visibility and input before
    /// building the screen.
    /// </summary>
    private void Start()
    {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        SetStartScreen();
    }

    /// <summary>
    /// Can be called again later to rebuild everything. The order matters: the case data must be
    /// generated or loaded before the outline checks read the green and multi case costs.
    /// </summary>
    public void SetStartScreen()
    {
        player.startedMoving = false;
        SaveManager.instance.Save();
        PersistentUI.instance.ShowHighScore();
        PersistentUI.instance.UpdateExpBar();
        
        // The battery state enum value is used directly as the sprite index, so
        // coinReminderSprites must follow the enum's order.
        coinReminderIcon.sprite = coinReminderSprites[(int)(PersistentUI.instance.GetBatteryState())];

        // Unless the player left the extra buttons expanded, they and their toggle snap hidden and
        // the buttons are deactivated, so a later show starts from a known state.
        if (!moreButtonsShown)
        {
            for (int i = 0; i < moreButtons.Count; i++)
            {
                moreButtons[i].Hide(true);
                moreButtons[i].gameObject.SetActive(false);
            }
            moreButtonsToggle.Hide(true);
        }

        // The wheel ad appears only when an ad is ready and the tutorial is finished. The first
        // text is the normal label; the second is the one WheelAdCallback shows after a failed ad.
        if (AdsManager.instance.CheckAvailability(AdsManager.AD_ID_WHEEL) && SaveManager.instance.saveData.tutorialStep == TutorialStep.Complete)
        {
            wheelSpinText[0].enabled = true;
            wheelSpinText[1].enabled = false;
            wheelSpinAd.gameObject.SetActive(true);
        }
        else
        {
            wheelSpinAd.gameObject.SetActive(false);
        }

        ObstacleManager.instance.gameObject.SetActive(true);

        // The title animation plays only on a fresh visit, not while a run is live or after game
        // over.
        if (!player.gameStarted && !player.gameOver)
        {
            LoadingManager.instance.ShowTitleAnimation();
        }

        // Hidden up front and turned back on only in the final branch, so tutorial steps never
        // show the shop.
        PersistentUI.instance.shopButton.SetActive(false);
        switch (SaveManager.instance.saveData.tutorialStep)
        {
            // In the game tutorial step only the start prompt stays, with the pointer on it.
            case TutorialStep.Game:
                HideCoinReminder();

                TutorialPointer.instance.PointAtRect((RectTransform)touchToStartText.transform, false);

                customizeButton.gameObject.SetActive(false);
                customizeAnimation.gameObject.SetActive(false);
                pinballButton.gameObject.SetActive(false);
                pinballAnimation.gameObject.SetActive(false);
                moreButtonsToggle.gameObject.SetActive(false);
                break;
            // In the pinball step the start prompt is hidden and pinball is the only target.
            case TutorialStep.Pinball:
                HideCoinReminder();

                touchToStart.gameObject.SetActive(false);
                customizeButton.gameObject.SetActive(false);
                customizeAnimation.gameObject.SetActive(false);
                pinballButton.gameObject.SetActive(true);
                pinballAnimation.gameObject.SetActive(true);
                moreButtonsToggle.gameObject.SetActive(false);

                TutorialPointer.instance.PointAtRect((RectTransform)pinballButton.transform, true);
                break;
            // Pinball stays visible but cannot be pressed, while the pointer shows the customize
            // button; this branch leaves customizeButton's active state as it was.
            case TutorialStep.CharacterSelectStart:
                HideCoinReminder();

                touchToStart.gameObject.SetActive(false);
                pinballAnimation.gameObject.SetActive(true);
                pinballButton.interactable = false;
                moreButtonsToggle.gameObject.SetActive(false);

                TutorialPointer.instance.PointAtRect((RectTransform)customizeButton.transform, false);
                break;
            // CharacterSelectEnd, Complete and any unlisted step all get the full screen.
            case TutorialStep.CharacterSelectEnd:
            case TutorialStep.Complete:
            default:
                PersistentUI.instance.shopButton.SetActive(true);
                touchToStart.gameObject.SetActive(true);

                customizeButton.gameObject.SetActive(true);
                customizeAnimation.gameObject.SetActive(true);

                pinballButton.gameObject.SetActive(true);
                pinballButton.interactable = true;

                moreButtonsToggle.gameObject.SetActive(true);

                // When the daily bonus is due, the free coin wheel opens, the event is logged and
                // fresh cases are rolled.
                if (PinballCaseManager.instance.IsDailyBonusAvailable())
                {
                    BonusManager.instance.ShowWheelPanel(WheelType.NormalCoins);
                    AnalyticsManager.instance.DailyWheel();

                    PinballCaseManager.instance.GenerateNewCases();
                }

                if (BundleBannerUI.instance.bundleAvailable)
                {
                    BundleBannerUI.instance.SetupBundle(UnlocksManager.instance.currentBundle);
                }

                ShowCoinReminder();

                break;
        }

        // If any of the four saved case reward lists is empty, the cases are rolled anew;
        // otherwise the saved ones are restored.
        if (SaveManager.instance.saveData.greenCaseRewards.Count < 1
        || SaveManager.instance.saveData.yellowCaseRewards.Count < 1
        || SaveManager.instance.saveData.redCaseRewards.Count < 1
        || SaveManager.instance.saveData.multiCaseRewards.Count < 1)
        {
            PinballCaseManager.instance.GenerateNewCases();
        }
        else
        {
            PinballCaseManager.instance.PullFromSave();
        }

        // One button at most gets the strong outline (Show(1)) and the other a weak one (Show(0));
        // a button with nothing to offer is reset.
        bool strongOutlineShown = false;

        // Pinball is checked first while the flag is still false, so an affordable green or multi
        // case always takes the strong outline, and customize gets it only if pinball didn't. For
        // example, an affordable case plus new items gives pinball Show(1) and customize Show(0).
        if (CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentGreenCase.cost)
        || CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentMultiCase.cost))
        {
            if (!strongOutlineShown)
            {
                pinballAnimation.Show(1);
                strongOutlineShown = true;
            }
            else
            {
                pinballAnimation.Show(0);
            }
        }
        else
        {
            pinballAnimation.Reset();
        }

        if (UnlocksManager.instance.newItems.Count > 0)
        {
            if (!strongOutlineShown)
            {
                customizeAnimation.Show(1);
                strongOutlineShown = true;
            }
            else
            {
                customizeAnimation.Show(0);
            }
        }
        else
        {
            customizeAnimation.Reset();
        }
    }

    /// <summary>
    /// Handles the start tap; in the game tutorial step it clears the pointer first.
    /// </summary>
    public void OnStartGame()
    {
        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Game)
        {
            TutorialPointer.instance.Hide();
        }

        StartGame();
    }

    /// <summary>
    /// Stopping the running routine first keeps a show and a hide from animating the same buttons
    /// at once. The flag flips before the new routine starts.
    /// </summary>
    public void ToggleMoreButtons()
    {
        if (moreButtonsRoutine != null) StopCoroutine(moreButtonsRoutine);

        if (moreButtonsShown)
        {
            moreButtonsRoutine = HideMoreButtonsRoutine();
        }
        else
        {
            moreButtonsRoutine = ShowMoreButtonsRoutine();
        }

        moreButtonsShown = !moreButtonsShown;
        StartCoroutine(moreButtonsRoutine);
    }

    /// <summary>
    /// Reveals the toggle, waits for its tween time, then activates and shows each button in list
    /// order, waiting each one's time before the next. LeanTween.cancel drops any half-done tween
    /// left by an interrupted routine.
    /// </summary>
    IEnumerator ShowMoreButtonsRoutine()
    {
        LeanTween.cancel(moreButtonsToggle.gameObject);
        moreButtonsToggle.Show();
        yield return new WaitForSeconds(moreButtonsToggle.time);

        for (int i = 0; i < moreButtons.Count; i++)
        {
            moreButtons[i].gameObject.SetActive(true);
            LeanTween.cancel(moreButtons[i].gameObject);
            moreButtons[i].Show();
            yield return new WaitForSeconds(moreButtons[i].time);
        }
    }

    /// <summary>
    /// Runs in reverse list order, deactivating each button only after its hide time so its tween
    /// can finish, and collapses the toggle last.
    /// </summary>
    IEnumerator HideMoreButtonsRoutine()
    {
        for (int i = moreButtons.Count - 1; i >= 0; i--)
        {
            LeanTween.cancel(moreButtons[i].gameObject);
            moreButtons[i].Hide();
            yield return new WaitForSeconds(moreButtons[i].time);
            moreButtons[i].gameObject.SetActive(false);
        }
        LeanTween.cancel(moreButtonsToggle.gameObject);
        moreButtonsToggle.Hide();
    }

    public void CharacterSelectScreen()
    {
        LoadingManager.instance.LoadScene("CharacterSelect", true);
    }

    /// <summary>
    /// In the pinball tutorial step the pointer is cleared before the scene loads.
    /// </summary>
    public void PinballScreen()
    {
        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Pinball)
        {
            TutorialPointer.instance.Hide();
        }

        LoadingManager.instance.LoadScene("Pinball", true);
    }

    /// <summary>
    /// Plays the start sound, switches the persistent UI to the run score, hides the shop and
    /// bundle banner, and hands control to the camera.
    /// </summary>
    public void StartGame()
    {
        AudioManager.instance.PlayAudioClip(SFXType.Start_Game, 0.3f);

        PersistentUI.instance.shopButton.SetActive(false);
        PersistentUI.instance.ShowGameScore();

        PersistentUI.instance.bannerUI.bundleGroup.SetActive(false);

        LoadingManager.instance.HideTitleAnimation();
        CameraMovement.instance.StartGame();

        // The fade takes 0.125 s, but interactivity and raycasts are cut at once so taps during
        // the fade cannot reach the buttons.
        LeanTween.alphaCanvas(canvasGroup, 0, 0.125f).setEase(LeanTweenType.easeInCirc);
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        // The null checks let the screen start a game even when either outline reference is
        // unassigned.
        if (pinballAnimation != null) pinballAnimation.Reset();
        if (customizeAnimation != null) customizeAnimation.Reset();
    }

    /// <summary>
    /// Subscriptions are paired with OnDisable so the static events never call a disabled or
    /// destroyed screen.
    /// </summary>
    public void OnEnable()
    {
        FacebookManager.FB_Login += OnFacebookLogin;
        FacebookManager.FB_Logout += OnFacebookLogout;
        FacebookManager.FB_FriendScore += OnFriendScores;
    }

    public void OnDisable()
    {
        FacebookManager.FB_Login -= OnFacebookLogin;
        FacebookManager.FB_Logout -= OnFacebookLogout;
        FacebookManager.FB_FriendScore -= OnFriendScores;
    }

    /// <summary>
    /// Logs in when the player is not logged in; otherwise the same button opens the leaderboard
    /// menu.
    /// </summary>
    public void FacebookButton()
    {
        if (!FacebookManager.instance.IsLoggedIn)
        {
            FacebookManager.instance.Login();
        }
        else
        {
            leaderboardMenu.Show();
        }
    }

    /// <summary>
    /// The high score and current level are reported before Unity's Social leaderboard UI opens, so
    /// it can show current values.
    /// </summary>
    public void LeaderboardButton()
    {
        SocialManager.instance.ReportScore(SocialManager.Leaderboards.Score, SaveManager.instance.saveData.player_highScore);
        SocialManager.instance.ReportScore(SocialManager.Leaderboards.Level, LevelManager.instance.GetCurrentLevel());
        Social.ShowLeaderboardUI();
    }

    public void AchievementsButton()
    {
        SocialManager.instance.ReportScore(SocialManager.Leaderboards.Score, SaveManager.instance.saveData.player_highScore);
        SocialManager.instance.ReportScore(SocialManager.Leaderboards.Level, LevelManager.instance.GetCurrentLevel());
        Social.ShowAchievementsUI();
    }

    void OnFacebookLogin(FacebookManager.FacebookEventArgs e)
    {
    }

    /// <summary>
    /// Each new batch of friend scores refreshes the high score display.
    /// </summary>
    void OnFriendScores(FacebookManager.FacebookEventArgs e)
    {
        PersistentUI.instance.ShowHighScore();
    }

    void OnFacebookLogout(FacebookManager.FacebookEventArgs e)
    {
    }

    public void LoadTutorialButton()
    {
        LoadingManager.instance.LoadScene("Tutorial", true);
    }

    /// <summary>
    /// Restarts the battery text loop and slides the panel's x from its current value to its own
    /// width over 0.15 s. Cancelling first stops a running hide tween from fighting it.
    /// </summary>
    public void ShowCoinReminder()
    {
        if (periodicBatteryCheck != null) StopCoroutine(periodicBatteryCheck);
        periodicBatteryCheck = StartCoroutine(PeriodicBatteryCheck());

        LeanTween.cancel(coinReminderPanel.gameObject);
        LeanTween.value(coinReminderPanel.gameObject, coinReminderPanel.anchoredPosition.x, coinReminderPanel.sizeDelta.x, 0.15f).setOnUpdate((float newVal) =>
        {
            coinReminderPanel.anchoredPosition = new Vector2(newVal, coinReminderPanel.anchoredPosition.y);
        });
    }

    /// <summary>
    /// Each cycle writes the battery percent plus the localized suffix for the current state, waits
    /// 20 s, then starts a fresh copy of itself.
    /// </summary>
    private IEnumerator PeriodicBatteryCheck()
    {
        Color batteryColor = ColorManager.instance.GetBatteryColor();
        string batteryColorHex = "#" + string.Format("{0:X2}{1:X2}{2:X2}", (byte)(Mathf.Clamp01(batteryColor.r) * 255),
                                                            (byte)(Mathf.Clamp01(batteryColor.g) * 255),
                                                            (byte)(Mathf.Clamp01(batteryColor.b) * 255));
        // The level is a fraction; for example, 0.456 × 100 = 45.6, which "n0" formats as "46".
        string batteryPercent = (PersistentUI.instance.GetBatteryLevel() * 100).ToString("n0");

        // None and any other state leave the previous text in place.
        switch (PersistentUI.instance.GetBatteryState())
        {
            case BatteryState.GreenBattery:
                // The suffix list is indexed by state (0 green, 1 yellow, 2 red), then by the
                // language enum value.
                coinReminderText.text = batteryPercent + coinReminderString[0].languageText[(int)LanguageController.language];
                break;
            case BatteryState.YellowBattery:
                coinReminderText.text = batteryPercent + coinReminderString[1].languageText[(int)LanguageController.language];
                break;
            case BatteryState.RedBattery:
                coinReminderText.text = batteryPercent + coinReminderString[2].languageText[(int)LanguageController.language];
                break;
        }

        yield return new WaitForSeconds(20);

        // Starting a new coroutine instead of looping keeps periodicBatteryCheck pointing at the
        // live one, so ShowCoinReminder and HideCoinReminder can stop it.
        periodicBatteryCheck = StartCoroutine(PeriodicBatteryCheck());
    }

    /// <summary>
    /// Stops the battery loop and slides the panel's x to 100 over 0.15 s.
    /// </summary>
    public void HideCoinReminder()
    {
        if (periodicBatteryCheck != null) StopCoroutine(periodicBatteryCheck);

        LeanTween.cancel(coinReminderPanel.gameObject);
        LeanTween.value(coinReminderPanel.gameObject, coinReminderPanel.anchoredPosition.x, 100, 0.15f).setOnUpdate((float newVal) =>
        {
            coinReminderPanel.anchoredPosition = new Vector2(newVal, coinReminderPanel.anchoredPosition.y);
        });
    }

    /// <summary>
    /// Only an x of exactly 100, reached when a hide finishes, counts as hidden. A panel still
    /// moving counts as shown; for example, x = 99.7 mid-slide calls HideCoinReminder.
    /// </summary>
    public void ToggleCoinReminder()
    {
        if (coinReminderPanel.anchoredPosition.x != 100)
        {
            HideCoinReminder();
        }
        else
        {
            ShowCoinReminder();
        }
    }

    /// <summary>
    /// Shows the wheel ad with WheelAdCallback as its result handler.
    /// </summary>
    public void WatchCoinAd()
    {
        var options = new ShowOptions { resultCallback = WheelAdCallback };
        AdsManager.instance.ShowAd(options, AdsManager.AD_ID_WHEEL);
    }

    /// <summary>
    /// Finished and Skipped both open the coin wheel, while Failed swaps the wheel label to the
    /// second text. In every case the mini load stops, music and effects are unmuted, and the
    /// result is logged twice.
    /// </summary>
    void WheelAdCallback(ShowResult result)
    {
        LoadingManager.instance.StopMiniLoad();
        switch (result)
        {
            case ShowResult.Finished:
            case ShowResult.Skipped:
                BonusManager.instance.ShowWheelPanel(WheelType.NormalCoins);
                break;
            case ShowResult.Failed:
                wheelSpinText[0].enabled = false;
                wheelSpinText[1].enabled = true;
                break;
        }
        AudioManager.instance.ToggleMuteBGMAudio(false);
        AudioManager.instance.ToggleMuteSFXAudio(false);
        AnalyticsManager.instance.AdWheel(result);
        AnalyticsManager.instance.EndAd(result);
    }

    /// <summary>
    /// Grants 100 of each of the four Currency amounts; when universal currency is already above
    /// 1000, it first unlocks everything.
    /// </summary>
    public void CheatButton()
    {
        if (CurrencyManager.instance.Currency.universal > 1000)
        {
            UnlocksManager.instance.UnlockAll();
        }
        CurrencyManager.instance.AddCurrency(new Currency(100, 100, 100, 100), true, true);
    }

}
