/*
 * Runs the persistent loading overlay and the glitch effects around the title. LoadScene fades the
 * overlay in, loads a scene either normally or additively, and fades the overlay back out. The
 * fade callbacks start and stop the battery and dotted-text animations shown while loading. Shared
 * flags tie the fade timing to scene activation. The shop events trigger glitch coroutines that
 * show or hide the title, and a small spinner overlay covers in-app purchases until they finish or
 * five seconds pass.
 */
using Kino;
using RoboRyanTron.SearchableEnum;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class LoadingManager : MonoBehaviour
{
    public static LoadingManager instance = null;

    //Fade variables
    public MaskableGraphic loadingBG = null;
    public Image fillImage = null;
    public LanguageText loadingText = null;
    public CanvasGroup loadingGroup = null;

    //UI
    public CanvasGroup titleGroup = null;

    public Animator miniLoadAnimator = null;
    public CanvasGroup miniLoadGroup = null;

    //Glitch effects
    public Camera glitchCamera = null;
    public AnalogGlitch analogEffect = null;
    public DigitalGlitch digitalEffect = null;

    [Header("UI")]
    public AnalogGlitchValues startAnalog;
    public AnalogGlitchValues idleAnalog;

    public float startDigital = 0f;
    public float idleDigital = 0f;

    public Rect glitchLongRect;
    public Rect glitchShortRect;

    //Private states
    private bool isLoading = false;
    /// <summary>
    /// True from the start to the end of the fade-in tween; both load coroutines wait on it so the
    /// scene is not swapped while the overlay is still appearing.
    /// </summary>
    private bool isFadingIn = false;
    private bool isTitleAnimating = false;
    private bool isBatteryAnimating = false;
    private bool isLoadingAnimating = false;

    private Coroutine titleRoutine = null;
    private Coroutine miniLoadTimeout = null;
    private Coroutine batteryRoutine = null;
    private Coroutine loadingRoutine = null;

    #region INITIALIZATION
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            loadingGroup.alpha = 0f;
            loadingGroup.interactable = false;
            loadingGroup.blocksRaycasts = false;

            fillImage.color = ColorManager.highBatteryColor;
        }
        else { Destroy(gameObject); }
    }

    #endregion

    #region SCENE SWITCHING FADE EFFECTS
    public void LoadScene(string sceneName, bool showBG = true, bool additive = false)
    {
        // isLoading blocks any further LoadScene call until the running load coroutine clears it;
        // a later call is ignored, not queued.
        if (!isLoading)
        {
            glitchCamera.gameObject.SetActive(true);
            // Depth 5 raises the glitch camera above its resting depth of 4, which FadeOutEnd
            // restores.
            glitchCamera.depth = 5;

            if (showBG)
                loadingBG.gameObject.SetActive(true);
            else
                loadingBG.gameObject.SetActive(false);

            loadingGroup.alpha = 0f;
            loadingGroup.blocksRaycasts = true;
            titleGroup.alpha = 1f;

            analogEffect.SetValues(idleAnalog);
            digitalEffect.intensity = idleDigital;

            isLoading = true;
            FadeLoadingGroup(true);

            if (!additive)
                StartCoroutine(AsynchronousLoad(sceneName));
            else
                StartCoroutine(AdditiveLoad(sceneName));
        }
    }

    IEnumerator AsynchronousLoad(string scene)
    {
        yield return null;
        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        // While activation is held back, Unity stops progress at 0.9. The scene is switched in
        // once that point is reached and the fade-in has finished, and the fade-out starts at that
        // same moment. The allowSceneActivation check makes this happen once.
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            if (ao.progress >= 0.9f && !isFadingIn && !ao.allowSceneActivation)
            {
                ao.allowSceneActivation = true;
                FadeLoadingGroup(false);
            }
            yield return null;
        }
        isLoading = false;
    }

    IEnumerator AdditiveLoad(string scene)
    {
        yield return null;
        AsyncOperation ao = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
        // Additive loads are not held back, so this waits for both the load and the fade-in before
        // fading out.
        while (!ao.isDone || isFadingIn)
        {
            yield return null;
        }

        isLoading = false;
        FadeLoadingGroup(false);
    }

    void FadeLoadingGroup(bool fadeIn)
    {
        float from;
        float to;
        System.Action fadeStart;
        System.Action fadeEnd;

        if (fadeIn)
        {
            from = 0f;
            to = 1f;
            fadeStart = FadeInStart;
            fadeEnd = FadeInEnd;
        }
        else
        {
            from = 1f;
            to = 0f;
            fadeStart = FadeOutStart;
            fadeEnd = FadeOutEnd;
        }

        // Alpha is snapped to the start value so each fade runs the full 0.25 s from a known
        // state.
        loadingGroup.alpha = from;
        LeanTween.alphaCanvas(loadingGroup, to, 0.25f).setOnStart(fadeStart).setOnComplete(fadeEnd);
    }

    public void HideTitleAnimation()
    {
        if (titleRoutine != null)
        {
            StopCoroutine(titleRoutine);
        }
        titleRoutine = StartCoroutine(HideAnimation());
    }

    IEnumerator HideAnimation()
    {
        LeanTween.cancel(gameObject);
        if (titleRoutine != null) StopCoroutine(titleRoutine);
        // Skipped when the title is already hidden, leaving the glitch camera untouched.
        if (titleGroup.alpha > 0)
        {
            glitchCamera.gameObject.SetActive(true);

            analogEffect.SetValues(new AnalogGlitchValues(0f, 0f, 0f, 0f));
            digitalEffect.intensity = 0;

            // The glitch ramps up for 0.1 s and the title vanishes at the peak. The glitch then
            // ramps back to zero and the camera is turned off.
            analogEffect.AnimateTo(startAnalog, 0.1f);
            digitalEffect.AnimateTo(startDigital, 0.1f);
            yield return new WaitForSeconds(0.1f);

            titleGroup.alpha = 0;

            analogEffect.AnimateTo(new AnalogGlitchValues(0f, 0f, 0f, 0f), 0.1f);
            digitalEffect.AnimateTo(0f, 0.1f);
            yield return new WaitForSeconds(0.1f);

            glitchCamera.gameObject.SetActive(false);
        }

        titleRoutine = null;
    }

    public void ShowTitleAnimation()
    {
        if (titleRoutine != null)
        {
            StopCoroutine(titleRoutine);
        }
        titleRoutine = StartCoroutine(ShowAnimation());
    }
    IEnumerator ShowAnimation()
    {
        LeanTween.cancel(gameObject);
        // 0 at a width/height ratio of 0.5625 and 1 at 0.75. The camera rect's y and height are
        // interpolated between glitchLongRect and glitchShortRect by this value, as fractions of
        // screen height, and other ratios extrapolate beyond them.
        float aspectRatioPercentageDifference = (((float)Screen.width / (float)Screen.height) - 0.5625f) / 0.1875f;
        glitchCamera.pixelRect = new Rect(0, (glitchLongRect.y + (glitchShortRect.y - glitchLongRect.y) * aspectRatioPercentageDifference) * Screen.height, Screen.width, (glitchLongRect.height + (glitchShortRect.height - glitchLongRect.height) * aspectRatioPercentageDifference) * Screen.height);
        glitchCamera.gameObject.SetActive(true);

        analogEffect.SetValues(new AnalogGlitchValues(0f, 0f, 0f, 0f));
        digitalEffect.intensity = 0;

        // The glitch spike plays only if the title is not fully shown; either way the effects
        // settle to the idle values.
        if (titleGroup.alpha != 1f)
        {
            analogEffect.AnimateTo(startAnalog, 0.05f);
            digitalEffect.AnimateTo(startDigital, 0.05f);
            yield return new WaitForSeconds(0.05f);

            titleGroup.alpha = 1;
        }

        analogEffect.AnimateTo(idleAnalog, 0.1f);
        digitalEffect.AnimateTo(idleDigital, 0.1f);
        yield return new WaitForSeconds(0.1f);

        titleRoutine = null;
    }
    #endregion

    IEnumerator BatteryFreakOut()
    {
        isBatteryAnimating = true;
        // Cycles low, middle and full every 0.2 s until StopBatteryFreakOut clears the flag and
        // stops the coroutine.
        while (isBatteryAnimating)
        {
            fillImage.fillAmount = 0.33f;
            fillImage.color = ColorManager.lowBatteryColor;
            yield return new WaitForSeconds(0.2f);
            fillImage.fillAmount = 0.66f;
            fillImage.color = ColorManager.middleBatteryColor;
            yield return new WaitForSeconds(0.2f);
            fillImage.fillAmount = 1f;
            fillImage.color = ColorManager.highBatteryColor;
            yield return new WaitForSeconds(0.2f);
        }
    }
    void StopBatteryFreakOut()
    {
        isBatteryAnimating = false;
        if (batteryRoutine != null) StopCoroutine(batteryRoutine);
        // The null checks restore the real battery level and color only if those managers exist;
        // otherwise the last cycled state stays.
        if (PersistentUI.instance)
        {
            fillImage.fillAmount = PersistentUI.instance.GetBatteryLevel();
        }
        if (ColorManager.instance)
        {
            fillImage.color = ColorManager.instance.GetBatteryColor();
        }
    }

    IEnumerator LoadingAnimation()
    {
        isLoadingAnimating = true;
        while (isLoadingAnimating)
        {
            // The dots grow from one to three, changing every 0.6 s, after the loading text in the
            // current language.
            loadingText.text.text = loadingText.languageText[(int)LanguageController.language] + ".";
            yield return new WaitForSeconds(0.6f);
            loadingText.text.text = loadingText.languageText[(int)LanguageController.language] + "..";
            yield return new WaitForSeconds(0.6f);
            loadingText.text.text = loadingText.languageText[(int)LanguageController.language] + "...";
            yield return new WaitForSeconds(0.6f);
        }
    }

    void StopLoadingAnimation()
    {
        isLoadingAnimating = false;
        if (loadingRoutine != null) StopCoroutine(loadingRoutine);
        // Leaves the text showing three dots.
        loadingText.text.text = loadingText.languageText[(int)LanguageController.language] + "...";
    }

    #region FADE GROUP CALLBACK METHODS
    void FadeInStart()
    {
        // The purchase spinner is hidden whenever a load begins fading in.
        StopMiniLoad();
        isFadingIn = true;
    }

    void FadeInEnd()
    {
        isFadingIn = false;
        // These loops begin only once the overlay is fully opaque; their handles are kept so the
        // fade-out can stop them.
        batteryRoutine = StartCoroutine(BatteryFreakOut());
        loadingRoutine = StartCoroutine(LoadingAnimation());
    }

    void FadeOutStart()
    {
        StopBatteryFreakOut();
        StopLoadingAnimation();
    }

    void FadeOutEnd()
    {
        // Input passes through again only after the overlay is fully transparent.
        loadingGroup.blocksRaycasts = false;
        glitchCamera.depth = 4;
    }
    #endregion

    void OnShowShop()
    {
        HideTitleAnimation();
    }

    void OnHideShop()
    {

        // The title reappears only when a single scene is loaded and it is Main, with the bundle
        // panel closed and gameplay not yet started.
        if (SceneManager.sceneCount == 1)
        {
            if (SceneManager.GetActiveScene().name == "Main" && !BundleUI.instance.IsOpen && !Player.instance.gameStarted)
            {
                ShowTitleAnimation();
            }
        }
    }

    void OnEnable()
    {
        ShopUI.OnShowShop += OnShowShop;
        ShopUI.OnHideShop += OnHideShop;

        // Purchase start and finish events drive the spinner; OnDisable removes the same handlers
        // so the static events drop this manager when it is disabled.
        IAPButton.OnIAPStarted += StartMiniLoad;
        IAPButton.OnIAPFinished += StopMiniLoad;
    }
    void OnDisable()
    {
        ShopUI.OnShowShop -= OnShowShop;
        ShopUI.OnHideShop -= OnHideShop;

        IAPButton.OnIAPStarted -= StartMiniLoad;
        IAPButton.OnIAPFinished -= StopMiniLoad;
    }

    #region MINILOAD
    public void StartMiniLoad()
    {
        miniLoadAnimator.enabled = true;

        miniLoadGroup.blocksRaycasts = true;

        miniLoadGroup.alpha = 1;

        // Each call starts a new timeout, and StopMiniLoad stops only the most recently stored
        // one.
        miniLoadTimeout = StartCoroutine(MiniLoadTimeout());
    }

    IEnumerator MiniLoadTimeout()
    {
        // If no finish event arrives, the spinner hides itself after five seconds.
        yield return new WaitForSeconds(5.0f);

        StopMiniLoad();
    }

    public void StopMiniLoad()
    {
        if (miniLoadTimeout != null) StopCoroutine(miniLoadTimeout);

        miniLoadAnimator.enabled = false;

        miniLoadGroup.blocksRaycasts = false;

        miniLoadGroup.alpha = 0;
    }
    #endregion
}
