/*
 * Runs the settings overlay: a menu that slides up from below the screen over a fading black
 * scrim, with volume sliders, a Facebook login toggle, save reset, restore purchases and a
 * language panel. ShowSettings refreshes the controls through Setup and tweens everything in.
 * HideSettings copies the volumes into the save data, restores the start screen and tweens out,
 * and OnHidden finishes the teardown when the menu tween ends. Each Facebook handler unsubscribes
 * itself and subscribes the opposite event, so normally only the next state change is listened
 * for, and OnDestroy drops both. Reset, scene loads and language changes are delegated to the
 * shared manager singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class SettingsUI : MonoBehaviour
{
    /// <summary>
    /// Shared duration in seconds for every show and hide tween.
    /// </summary>
    static readonly float animationTime = 0.3f;

    [Header("UI")]
    public RectTransform masterRectTransform;
    public CanvasGroup settingsCanvas;
    public CanvasGroup blackScrim;
    public RectTransform settingsMenu;

    [Header("UI")]
    public Slider sfxSlider;
    public Slider bgmSlider;

    [Header("Main")]
    public AnimatedUIMovement mainPanel;
    public Text resetSaveText;
    public Button facebookButton;
    public List<LanguageText> facebookText;
    public Button restorePurchasesButton;
    public Text restorePurchasesButtonText;

    [Header("Language")]
    public AnimatedUIMovement languagePanel;
    public Button backButton;

    [Header("Sprites")]
    public Sprite buttonOnSprite;
    public Sprite buttonOffSprite;

    /// <summary>
    /// Counts presses of the reset button. Setup zeroes it, so reopening settings restarts the
    /// countdown.
    /// </summary>
    private int resetPressedCount;

    public void Start()
    {
        SetupMenuStartPositions();
        // Restore purchases starts hidden. Nothing in this class shows it again, and a successful
        // restore hides it.
        restorePurchasesButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// The Facebook events are static, so a menu destroyed with its scene must not stay subscribed.
    /// </summary>
    private void OnDestroy()
    {
        FacebookManager.FB_Login -= OnFacebookLogin;
        FacebookManager.FB_Logout -= OnFacebookLogout;
    }

    private void SetupMenuStartPositions()
    {
        settingsCanvas.alpha = 0;
        settingsCanvas.interactable = false;
        settingsCanvas.blocksRaycasts = false;
        blackScrim.alpha = 0;
        blackScrim.interactable = false;
        blackScrim.blocksRaycasts = false;
        // Parks the menu one full canvas height below centre and the back button 600 units past
        // the left edge. For example, a 1080×1920 canvas puts the menu at y −1920 and the back
        // button at x −1140, y −960.
        settingsMenu.localPosition = new Vector3(0, -masterRectTransform.sizeDelta.y, 0);
        backButton.GetComponent<RectTransform>().localPosition = new Vector3(-600-(masterRectTransform.sizeDelta.x / 2), -masterRectTransform.sizeDelta.y / 2, 0);
    }
    public void Setup()
    {
        sfxSlider.value = SaveManager.instance.saveData.sfxSetting;
        bgmSlider.value = SaveManager.instance.saveData.bgmSetting;

        // The handlers are called directly with null arguments to sync the button sprite, labels
        // and event subscriptions with the current login state; they never read the argument.
        if(FB.IsLoggedIn)
        {
            OnFacebookLogin(null);
        }
        else
        {
            OnFacebookLogout(null);
        }

        resetPressedCount = 0;
        resetSaveText.text = "Reset Save";
    }
    public void ShowSettings()
    {
        LoadingManager.instance.HideTitleAnimation();
        BackButtonHandler.instance.SetButton(backButton);

        Setup();

        settingsCanvas.alpha = 1;
        settingsCanvas.interactable = true;
        settingsCanvas.blocksRaycasts = true;

        // The scrim fades in but blocks taps at once, so the screen underneath cannot be used
        // during the tween.
        LeanTween.alphaCanvas(blackScrim, 1, animationTime);
        blackScrim.interactable = true;
        blackScrim.blocksRaycasts = true;

        mainPanel.Show(true);
        // The overlay always opens on the main panel, even if the language panel was showing when
        // it was last closed.
        languagePanel.Hide(true);

        LeanTween.moveLocalX(backButton.gameObject, -masterRectTransform.sizeDelta.x / 2, animationTime);
        // The menu comes to rest 40 units below centre rather than at 0.
        LeanTween.moveLocalY(settingsMenu.gameObject, -40, animationTime);
    }
    public void HideSettings()
    {
        // The volumes are copied into saveData here but not written out; this class calls Save
        // only during a reset.
        SaveSettings();
        StartScreen.instance.SetStartScreen();
        LoadingManager.instance.ShowTitleAnimation();

        LeanTween.moveLocalX(backButton.gameObject, -600-(masterRectTransform.sizeDelta.x / 2), animationTime);
        // OnHidden runs only when this menu tween finishes, and only then do the scrim and canvas
        // stop taking input and go invisible.
        LeanTween.moveLocalY(settingsMenu.gameObject, -masterRectTransform.sizeDelta.y, animationTime).setOnComplete(OnHidden);
        LeanTween.alphaCanvas(blackScrim, 0, animationTime);
        // The settings canvas stops taking taps immediately, so its buttons cannot be pressed
        // while it slides away.
        settingsCanvas.blocksRaycasts = false;
    }
    private void OnHidden()
    {
        blackScrim.interactable = false;
        blackScrim.blocksRaycasts = false;
        settingsCanvas.alpha = 0;
    }
    private void SaveSettings()
    {
        SaveManager.instance.saveData.sfxSetting = AudioManager.instance.SFXVolume;
        SaveManager.instance.saveData.bgmSetting = AudioManager.instance.BGMVolume;
    }
    public void AdjustSFX()
    {
        // The slider changes the live AudioManager volume on every move; the save data picks the
        // value up only in HideSettings.
        AudioManager.instance.SFXVolume = sfxSlider.value;
    }
    public void AdjustBGM()
    {
        AudioManager.instance.BGMVolume = bgmSlider.value;
    }

    public void FacebookToggle()
    {
        // The button stays disabled until a login or logout handler fires and re-enables it; if
        // neither event arrives, it remains disabled.
        facebookButton.interactable = false;
        if(FB.IsLoggedIn)
        {
            // Removing the handler before adding it keeps a repeated press from registering it
            // twice, which would make it run twice for one event.
            FacebookManager.FB_Logout -= OnFacebookLogout;
            FacebookManager.FB_Logout += OnFacebookLogout;
            FacebookManager.instance.Logout();
        }
        else
        {
            FacebookManager.FB_Login -= OnFacebookLogin;
            FacebookManager.FB_Login += OnFacebookLogin;
            FacebookManager.instance.Login();
        }
    }
    private void OnFacebookLogin(FacebookManager.FacebookEventArgs e)
    {
        facebookButton.interactable = true;

        // Swaps the subscriptions: after a login, only the logout event is watched, and this
        // handler detaches itself.
        FacebookManager.FB_Logout -= OnFacebookLogout;
        FacebookManager.FB_Logout += OnFacebookLogout;
        FacebookManager.FB_Login -= OnFacebookLogin;

        facebookButton.GetComponent<Image>().sprite = buttonOnSprite;
        // Index 0 is shown while logged out and index 1 while logged in, so the list needs at
        // least two entries.
        facebookText[0].enabled = false;
        facebookText[1].enabled = true;
    }
    private void OnFacebookLogout(FacebookManager.FacebookEventArgs e)
    {
        facebookButton.interactable = true;

        FacebookManager.FB_Login -= OnFacebookLogin;
        FacebookManager.FB_Login += OnFacebookLogin;
        FacebookManager.FB_Logout -= OnFacebookLogout;

        facebookButton.GetComponent<Image>().sprite = buttonOffSprite;
        facebookText[0].enabled = true;
        facebookText[1].enabled = false;
    }

    public void ResetSavePress()
    {
        // The count is incremented before the switch, so presses one to three show a countdown of
        // 3, 2 and 1, and the fourth press resets the save. Case 4 returns the count to 0, so it
        // never goes past 4.
        resetPressedCount++;
        switch (resetPressedCount)
        {
            case 0:
                resetSaveText.text = "Reset Save";
                break;
            case 1:
                resetSaveText.text = "Reset Save\n <color=#C7E2FDFF>Click</color> <color=yellow>3</color> <color=#C7E2FDFF>times</color>";
                break;
            case 2:
                resetSaveText.text = "Reset Save\n <color=#C7E2FDFF>Click</color> <color=yellow>2</color> <color=#C7E2FDFF>times</color>";
                break;
            case 3:
                resetSaveText.text = "Reset Save\n <color=#C7E2FDFF>Click</color> <color=yellow>1</color> <color=#C7E2FDFF>time</color>";
                break;
            case 4:
                resetSaveText.text = "Reset Successful";
                resetPressedCount = 0;
                LevelManager.instance.currentExp = 0;
                // Order matters here. Each manager below reads the fresh SaveData, and
                // UnlocksManager.Reset must rebind its dictionaries to the new save before the
                // reward pools, cases and character are rebuilt from them.
                SaveManager.instance.saveData = new SaveData();
                SaveManager.instance.Save();
                CurrencyManager.instance.Start();
                UnlocksManager.instance.Reset();
                RewardsManager.instance.ForcePopulateRewardTier();
                PinballCaseManager.instance.GenerateNewCases();
                CharacterManager.instance.SetCurrentCharacter(SaveManager.instance.saveData.player_characterSelected, true);
                // A reset ends by loading the Tutorial scene with the same flags the Tutorial
                // button uses.
                LoadingManager.instance.LoadScene("Tutorial", true, false);
                break;
        }
    }
    public void Credits()
    {
        LoadingManager.instance.LoadScene("Credits", true, false);
    }
    public void Tutorial()
    {
        LoadingManager.instance.LoadScene("Tutorial", true, false);
    }

    public void OnRestoreStart()
    {
        restorePurchasesButton.interactable = false;
        // While the restore runs, the button shows the shared loading text in the current language
        // and is disabled, so it cannot be started twice.
        restorePurchasesButtonText.text = LoadingManager.instance.loadingText.languageText[(int)LanguageController.language];
    }
    public void OnRestoreEnd(bool success)
    {
        if(success)
        {
            restorePurchasesButton.gameObject.SetActive(false);
        }
        else
        {
            // On failure the button becomes usable again and shows the failed text, so the player
            // can retry.
            restorePurchasesButtonText.text = LanguageController.instance.failedString[(int)LanguageController.language];
            restorePurchasesButton.interactable = true;
        }
    }

    public void Language()
    {
        mainPanel.Hide(false);
        languagePanel.Show(false);
    }
    /// <summary>
    /// Indices 0 to 4 select English, Simplified Chinese, Traditional Chinese, Spanish and Arabic.
    /// Any other value changes nothing but still returns to the main panel.
    /// </summary>
    public void ChangeLanguage(int _language)
    {
        switch(_language)
        {
            case 0:
                LanguageController.instance.English();
                break;
            case 1:
                LanguageController.instance.ChineseSimple();
                break;
            case 2:
                LanguageController.instance.ChineseTraditional();
                break;
            case 3:
                LanguageController.instance.Spanish();
                break;
            case 4:
                LanguageController.instance.Arabic();
                break;
        }
        mainPanel.Show(false);
        languagePanel.Hide(false);
    }
}
