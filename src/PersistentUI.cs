/*
 * Keeps one score, battery, currency and experience HUD alive across scene loads and lets other
 * code drive it through the static instance. Awake keeps the first copy and destroys later ones,
 * and each scene load hides the experience panels and picks which score texts show for that scene.
 * A looping coroutine refreshes the battery gauge every 20 seconds unless a forced level in the 0
 * to 1 range overrides the device reading. UpdateExpBar maps the level fill onto a four-point path
 * for the experience particle, and LevelUpAnimation plays a one-off burst over the bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ArabicSupport;

public class PersistentUI : MonoBehaviour {

    public static PersistentUI instance;

    public int score = 0;
    public Text scoreText, bestText;
    [HideInInspector]
    public float forcedBatteryLevel = 1000f;

    public Text greenCurrency, yellowCurrency, redCurrency, universalCurrency;
    public GameObject shopButton;

    public Image batteryFill;
    public Slider batterySlider;
    public GameObject batteryParent;
    private Coroutine periodicBatteryCheck;

    public Image levelMeter, levelledUpBar;
    public AnimatedUIMovement levelMeterPanel;
    public LanguageText levelText;
    public Text expPercentage;

    public AnimatedUIMovement expScorePanel;
    public Text expScore;

    public ParticleSystem expParticle;
    public RectTransform[] expParticlePath;

    /// <summary>
    /// Fill fractions where the particle path turns: below the first it runs along points 0 to 1,
    /// between the two along points 1 to 2, and above the second along points 2 to 3.
    /// </summary>
    private const float expPathBendOne = 0.37f, expPathBendTwo = 0.45f;

    public BundleBannerUI bannerUI;

    private void OnApplicationQuit() {

    }

    void Awake () {

        // Only the first copy subscribes to scene loads and survives them; a copy in a reloaded
        // scene is destroyed so the HUD is never duplicated.
        if (!instance) {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        } else {
            Destroy(this.gameObject);
        }

        forcedBatteryLevel = 1000f;
	}

    void OnEnable() {
        // Stops any earlier loop first, so re-enabling never leaves two battery loops running.
        if (periodicBatteryCheck != null) { StopCoroutine(periodicBatteryCheck); }
        periodicBatteryCheck = StartCoroutine(PeriodicBatteryCheck());
    }

    public void ShowHighScore() {
        scoreText.text = SaveManager.instance.saveData.player_highScore.ToString();
        bestText.gameObject.SetActive(true);
    }

    public void ShowGameScore() {
        scoreText.text = score.ToString();
        bestText.gameObject.SetActive(false);
    }

    public void ChangeScore(int _score) {
        score = _score;
        scoreText.text = score.ToString();
    }

    void OnDestroy() {
        score = 0;
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode) {

        expScorePanel.Hide(true);
        levelMeterPanel.Hide(true);
        expPercentage.gameObject.SetActive(false);
        ShowGameScore();

        // Main shows the live score and resets it to zero, while Pinball and CharacterSelect hide
        // both score texts; other scenes keep what ShowGameScore set.
        if (scene.name == "Main") {
            scoreText.gameObject.SetActive(true);
            score = 0;
            bannerUI.Start();
        }
        else if (scene.name == "Pinball") {
            bestText.gameObject.SetActive(false);
            scoreText.gameObject.SetActive(false);
            bannerUI.bundleGroup.SetActive(false);
        }
        else if (scene.name == "CharacterSelect") {
            bestText.gameObject.SetActive(false);
            scoreText.gameObject.SetActive(false);

            bannerUI.Start();
        }

    }

    IEnumerator PeriodicBatteryCheck() {

        // The clamp changes the value only when it lies outside 0 to 1, so the device reading is
        // applied only while no level is forced.
        if (Mathf.Clamp(forcedBatteryLevel, 0f, 1f) != forcedBatteryLevel) {
            instance.SetBatteryLevel(BatteryLevel.GetBatteryLevel());
        }

        yield return new WaitForSeconds(20.0f);
        // Rather than looping, each pass starts a fresh coroutine and stores it, so OnEnable can
        // stop the latest one.
        periodicBatteryCheck = StartCoroutine(PeriodicBatteryCheck());
    }

    public float GetBatteryLevel() {

        if (forcedBatteryLevel >= 0f && forcedBatteryLevel <= 1f) {
            return forcedBatteryLevel;
        }

        return BatteryLevel.GetBatteryLevel();
    }

    public BatteryState GetBatteryState() {
        return BatteryLevel.GetBatteryState(GetBatteryLevel());
    }

    public void SetBatteryLevel(float _amount) {
        batteryFill.fillAmount = _amount;
        ColorManager.instance.ChangeBatteryColors(_amount);
    }

    public void BatteryLevelCheat() {
        // Stores the slider value as the forced level, which GetBatteryLevel then returns and the
        // periodic check stops overwriting.
        forcedBatteryLevel = batterySlider.value;
        batteryFill.fillAmount = forcedBatteryLevel;
        ColorManager.instance.ChangeBatteryColors(forcedBatteryLevel);
    }

	void Update () {
		
	}

    public void CheatButton() {

        // Unlocks everything only when universal currency is above 600, then always adds 100 of
        // each currency.
        if (CurrencyManager.instance.Currency.universal > 600) {
            UnlocksManager.instance.UnlockAll();
        }

        CurrencyManager.instance.AddCurrency(new Currency(100, 100, 100, 100), true, true);
    }

    public void ShopButton() {

        // The shop opens only when no game is running: no player, not started, or already over.
        if (Player.instance && Player.instance.gameStarted && !Player.instance.gameOver) {
            return;
        }

        ShopUI.instance.ShowShop();
    }

    public void UpdateExpBar() {

        if (LanguageController.language != Language.Arabic) {
            levelText.text.text = levelText.languageText[(int)LanguageController.language] + LevelManager.instance.GetCurrentLevel();
        } else {
            // For Arabic the shaped level number goes before the label instead of after it.
            levelText.text.text = ArabicFixer.Fix(LevelManager.instance.GetCurrentLevel().ToString(), true, true) + levelText.languageText[(int)LanguageController.language];
        }

        // The cast keeps the division from truncating; 30 of 120 exp gives a fill of 0.25 and the
        // text "30/120".
        levelMeter.fillAmount = (float)LevelManager.instance.GetCurrentExpInLevel() / LevelManager.instance.GetExpNeededForCurrentLevel();
        expPercentage.text = LevelManager.instance.GetCurrentExpInLevel() + "/" + LevelManager.instance.GetExpNeededForCurrentLevel();

        float xPos = 0;
        float yPos = expParticlePath[0].localPosition.y;

        if (levelMeter.fillAmount < expPathBendOne) {
            // The first stretch moves only along x at point 0's height; a fill of 0.2 gives t of
            // about 0.54 between points 0 and 1.
            xPos = Mathf.Lerp(expParticlePath[0].localPosition.x, expParticlePath[1].localPosition.x, (levelMeter.fillAmount / expPathBendOne));
        } else if (levelMeter.fillAmount < expPathBendTwo) {
            // The short middle stretch moves in both x and y; a fill of 0.41 gives t = 0.04 / 0.08
            // = 0.5, halfway from point 1 to point 2.
            xPos = Mathf.Lerp(expParticlePath[1].localPosition.x, expParticlePath[2].localPosition.x, (levelMeter.fillAmount - expPathBendOne) / (expPathBendTwo - expPathBendOne));
            yPos = Mathf.Lerp(expParticlePath[1].localPosition.y, expParticlePath[2].localPosition.y, (levelMeter.fillAmount - expPathBendOne) / (expPathBendTwo - expPathBendOne));
        } else {
            // The last stretch stays at point 2's height; a fill of 0.725 gives t = 0.275 / 0.55 =
            // 0.5 between points 2 and 3.
            xPos = Mathf.Lerp(expParticlePath[2].localPosition.x, expParticlePath[3].localPosition.x, (levelMeter.fillAmount - expPathBendTwo) / (1.0f - expPathBendTwo));
            yPos = expParticlePath[2].localPosition.y;
        }

        expParticle.transform.localPosition = new Vector3(xPos, yPos, 0);
    }

    public void LevelUpAnimation() {

        float animationTime = 0.5f;

        // Cancelling running tweens and resetting alpha, rotation and scale lets a quick second
        // level-up restart cleanly.
        LeanTween.cancel(levelledUpBar.gameObject);
        levelledUpBar.gameObject.SetActive(true);
        levelledUpBar.canvasRenderer.SetAlpha(1.0f);
        levelledUpBar.transform.localEulerAngles = Vector3.zero;
        levelledUpBar.transform.localScale = Vector3.one;

        LeanTween.scale(levelledUpBar.gameObject, new Vector3(2.0f, 2.0f, 2.0f), animationTime);
        // The integer Random.Range excludes its upper bound, so the tilt is a whole number of
        // degrees from -15 to 14.
        LeanTween.rotateAround(levelledUpBar.gameObject, Vector3.forward, Random.Range(-15,15), animationTime);
        levelledUpBar.CrossFadeAlpha(0.0f, animationTime, false);
    }

}
