/*
 * Runs the first-play tutorial in two parts. On the intro panel, a large battery gauge counts up
 * from zero to the device's battery level. The gauge then shrinks into the corner while a
 * difficulty slider loops between empty and full. Each page's continue button fades in, with the
 * pointer aimed at it, once its animation ends. The second continue starts the game. After that,
 * TutorialPlayer calls Advance on each score change, which steps through instruction stages at
 * fixed scores and loads the Main scene after the last one. The stage checks keep a repeated
 * continue tap from starting a routine twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ArabicSupport;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Stages advance in declaration order; apart from Start, only the two continue handlers and
    /// Advance change the stage.
    /// </summary>
    private enum Stage
    {
        Textpg1,
        Textpg2,
        DragHand,
        HoldToMove,
        DodgeObstacles,
        ReleaseToStop,
        Portal,
        Complete,
    }

    private Stage stage;

    [Header("General")]
    public int coinsCollected;
    public StartScreen startScreen;
    public TutorialPlayer tutorialPlayer;

    [Header("Instruction Pop-ups")]
    public WipeAnimation[] instructionText;
    public List<string> obstacleTryAgainText;
    public List<string> stayInScreenTryAgainText;

    [Header("Intro Panel")]
    public CanvasGroup introPanel;
    public CanvasGroup pageOneContinueGroup;
    public CanvasGroup pageTwoContinueGroup;
    /// <summary>
    /// Set in IntroFirstPageRoutine and reused by FirstPageContinueRoutine, so the first page
    /// routine must run before the first continue.
    /// </summary>
    RectTransform batteryRect;

    //First Page
    public CanvasGroup firstPage;
    public LanguageText batteryLevelText;

    //Second Page
    public CanvasGroup secondPage;
    public Slider difficultySlider;
    /// <summary>
    /// Scale and position targets for the battery gauge: the large pair is used while page one
    /// shows, the small pair after it moves to the top-right anchor.
    /// </summary>
    public Vector3 batterySmallSca;
    public Vector3 batteryTargetSmallPos;
    public Vector3 batteryPivotSmallPos;
    public Vector3 batteryLargeSca;
    public Vector3 batteryLargePos;

    /// <summary>
    /// Device battery fraction read at start. It sets the displayed value and also the count-up and
    /// count-down durations, at 1.2 s per full charge.
    /// </summary>
    float actualStartingBattery;
    /// <summary>
    /// Handle to the looping slider coroutine, kept so SecondPageContinueRoutine can stop it.
    /// </summary>
    IEnumerator BatteryLoopRoutine;

    void Awake()
    {
        //Rest of the game UI needs to stay hidden
        startScreen.gameObject.SetActive(false);

        // Reports the saved tutorial step to analytics unless the tutorial is already Complete.
        if (SaveManager.instance.saveData.tutorialStep != TutorialStep.Complete)
            AnalyticsManager.instance.TutorialStep(SaveManager.instance.saveData.tutorialStep);
    }

    void Start()
    {
        LoadingManager.instance.HideTitleAnimation();

        // Page two starts hidden and inactive; FirstPageContinueRoutine reactivates it and fades
        // it in.
        secondPage.alpha = 0;
        secondPage.interactable = false;
        secondPage.blocksRaycasts = false;
        secondPage.gameObject.SetActive(false);

        stage = Stage.Textpg1;
        StartCoroutine(IntroFirstPageRoutine());
    }

    IEnumerator IntroFirstPageRoutine()
    {
        // Treated as a 0–1 fraction: it is multiplied by 100 for the label and used directly as
        // the fill amount.
        actualStartingBattery = BatteryLevel.GetBatteryLevel();
        float currentBattery = 0f;
        yield return new WaitForEndOfFrame();

        TweenBattery(0);
        // Arabic puts the label text first and passes the number through ArabicFixer; other
        // languages put the percentage first.
        if (LanguageController.language != Language.Arabic)
            batteryLevelText.text.text = "0% " + batteryLevelText.languageText[(int)LanguageController.language];
        else
        {
            batteryLevelText.text.text = batteryLevelText.languageText[(int)LanguageController.language] + ArabicSupport.ArabicFixer.Fix("0%");
        }


        pageOneContinueGroup.interactable = false;
        pageOneContinueGroup.alpha = 0;

        batteryRect = PersistentUI.instance.batteryParent.GetComponent<RectTransform>();

        // Anchors the gauge at top centre before applying the large scale and position.
        batteryRect.anchorMin = new Vector2(0.5f, 1f);
        batteryRect.anchorMax = new Vector2(0.5f, 1f);
        batteryRect.transform.localScale = batteryLargeSca;
        batteryRect.transform.localPosition = batteryLargePos;

        yield return new WaitForSeconds(1.2f);

        // The count-up takes battery × 1.2 s; for example, 0.75 counts 0 to 75% over 0.9 s. The
        // wait below uses the same duration, so the continue button appears as the counting ends.
        LeanTween.value(gameObject, currentBattery, actualStartingBattery, actualStartingBattery * 1.2f).setEase(LeanTweenType.easeOutSine)
        .setOnUpdate((float newVal) =>
        {
            TweenBattery(newVal);
            if (LanguageController.language != Language.Arabic)
                batteryLevelText.text.text = (newVal * 100).ToString("n0") + "% " + batteryLevelText.languageText[(int)LanguageController.language];
            else
                batteryLevelText.text.text = batteryLevelText.languageText[(int)LanguageController.language] + ArabicSupport.ArabicFixer.Fix((newVal * 100).ToString("n0") + "%");
        });

        yield return new WaitForSeconds(actualStartingBattery * 1.2f);

        // The button becomes tappable before its 0.5 s fade-in finishes.
        pageOneContinueGroup.interactable = true;

        LeanTween.alphaCanvas(pageOneContinueGroup, 1, 0.5f);
        // The pointer delay of 0.5 s matches the button fade.
        TutorialPointer.instance.PointAtRect(pageOneContinueGroup.transform as RectTransform, false, 0.5f);
    }

    public void FirstPageContinue()
    {
        //If in the right stage
        if (stage == Stage.Textpg1)
        {
            stage = Stage.Textpg2;
            StartCoroutine(FirstPageContinueRoutine());
        }
    }

    IEnumerator FirstPageContinueRoutine()
    {
        TutorialPointer.instance.Hide();
        pageTwoContinueGroup.interactable = false;
        pageTwoContinueGroup.alpha = 0;

        //Fade out and hide game object
        LeanTween.alphaCanvas(firstPage, 0f, 0.5f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
        {
            firstPage.blocksRaycasts = false;
            firstPage.interactable = false;
            firstPage.gameObject.SetActive(false);
        });

        //Set pivot point to anchor
        batteryRect.anchorMin = new Vector2(1f, 1f);
        batteryRect.anchorMax = new Vector2(1f, 1f);
        batteryRect.transform.localPosition = batteryLargePos;

        //Tween to new position
        LeanTween.scale(batteryRect, batterySmallSca, 0.5f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.move(batteryRect, batteryTargetSmallPos, 0.5f).setEase(LeanTweenType.easeOutCirc);

        // Covers the 0.5 s fade and shrink, plus a pause, before page two appears.
        yield return new WaitForSeconds(1f);

        secondPage.gameObject.SetActive(true);
        // Page two only becomes interactive when its 1 s fade ends.
        LeanTween.alphaCanvas(secondPage, 1f, 1f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
        {
            secondPage.blocksRaycasts = true;
            secondPage.interactable = true;
        });

        // Covers the 1 s fade plus 0.5 s before the slider demonstration starts.
        yield return new WaitForSeconds(1.5f);

        StartCoroutine(IntroSecondPageRoutine());
    }

    IEnumerator IntroSecondPageRoutine()
    {
        // Counts the gauge and slider down from the device level to zero, over the same
        // battery-scaled duration as the count-up.
        LeanTween.value(gameObject, actualStartingBattery, 0f, actualStartingBattery * 1.2f).setEase(LeanTweenType.easeOutSine)
        .setOnUpdate((float newVal) =>
        {
            TweenBattery(newVal);
            difficultySlider.value = newVal;

        });

        yield return new WaitForSeconds(actualStartingBattery * 1.2f);

        BatteryLoopRoutine = LoopingBatteryRoutine();
        StartCoroutine(BatteryLoopRoutine);

    }

    /// <summary>
    /// Endless loop in which each pass tweens 0→1, then 1→0, at 1.5 s each, so 3 s per pass. After
    /// the first pass the page-two continue button is revealed. The alpha check stops later passes
    /// from fading it again or re-aiming the pointer once it is fully shown. The loop runs until
    /// SecondPageContinueRoutine stops it.
    /// </summary>
    IEnumerator LoopingBatteryRoutine()
    {
        while (true)
        {
            LeanTween.value(gameObject, 0f, 1f, 1.5f).setEase(LeanTweenType.easeOutSine)
            .setOnUpdate((float newVal) =>
            {
                TweenBattery(newVal);
                difficultySlider.value = newVal;
            });

            yield return new WaitForSeconds(1.5f);

            LeanTween.value(gameObject, 1f, 0f, 1.5f).setEase(LeanTweenType.easeOutSine)
            .setOnUpdate((float newVal) =>
            {
                TweenBattery(newVal);
                difficultySlider.value = newVal;
            });

            yield return new WaitForSeconds(1.5f);

            if (pageTwoContinueGroup.alpha != 1)
            {
                pageTwoContinueGroup.interactable = true;
                LeanTween.alphaCanvas(pageTwoContinueGroup, 1, 0.5f);
                TutorialPointer.instance.PointAtRect(pageTwoContinueGroup.transform as RectTransform, false, 0.5f);
            }
        }
    }

    public void SecondPageContinue()
    {
        //If in the right stage
        if (stage == Stage.Textpg2)
        {
            stage = Stage.DragHand;
            StartCoroutine(SecondPageContinueRoutine());
        }
    }

    IEnumerator SecondPageContinueRoutine()
    {
        TutorialPointer.instance.Hide();

        //Stop the difficulty battery tweening
        StopCoroutine(BatteryLoopRoutine);
        LeanTween.cancel(gameObject);

        // Puts the gauge back to the real device level after the demonstration.
        TweenBattery(actualStartingBattery);

        yield return new WaitForEndOfFrame();

        LeanTween.alphaCanvas(introPanel, 0f, 0.5f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
        {
            introPanel.blocksRaycasts = false;
            introPanel.interactable = false;
            introPanel.gameObject.SetActive(false);
        });


        // Gameplay starts at once while the intro panel fades out over it.
        StartTutorial();
    }

    public void StartTutorial()
    {
        // Starts play through the start screen and wipes in the first instruction with no delay.
        startScreen.StartGame();

        instructionText[0].Wipe(0f);
    }

    IEnumerator StartGameNextFrame()
    {
        yield return null;
        startScreen.StartGame();
    }

    /// <summary>
    /// Each stage moves on only when the score equals its exact threshold (4, 5, 9, 18), so a score
    /// that skips past one leaves the stage waiting. Portal accepts any score of 20 or more and
    /// sets Complete. The next call after that loads Main, stops the player and runs the
    /// end-of-tutorial save. For example, score 20 marks Complete and score 21 leaves the tutorial.
    /// </summary>
    public void Advance(int _score)
    {
        if (stage == Stage.DragHand)
        {
            if (_score == 4)
            {
                stage = Stage.HoldToMove;
                instructionText[0].Unwipe();
                instructionText[1].Wipe(0.15f);
            }
        }
        else if (stage == Stage.HoldToMove)
        {
            if (_score == 5)
            {
                stage = Stage.DodgeObstacles;
                instructionText[0].Unwipe();
                instructionText[1].Wipe(0.15f);
            }
        }
        else if (stage == Stage.DodgeObstacles)
        {
            if (_score == 9)
            {
                stage = Stage.ReleaseToStop;
                instructionText[1].Unwipe();
                instructionText[2].Wipe(0.15f);
            }
        }
        else if (stage == Stage.ReleaseToStop)
        {
            if (_score == 18)
            {
                stage = Stage.Portal;
                instructionText[1].Unwipe();
                instructionText[2].Unwipe();
                instructionText[3].Wipe(0.15f);
            }
        }
        else if (stage == Stage.Portal)
        {
            if (_score >= 20)
            {
                stage = Stage.Complete;
            }
        }
        else if (stage == Stage.Complete)
        {
            LoadingManager.instance.LoadScene("Main", true, false);
            //Stop collector at the end of tutorial
            Player.instance.stopMovement = true;
            tutorialPlayer.OnTutorialEnd();
        }
    }

    /// <summary>
    /// Writes a 0–1 value to the shared battery fill and colours it through ColorManager; every
    /// gauge animation here goes through this method.
    /// </summary>
    void TweenBattery(float battery)
    {
        PersistentUI.instance.batteryFill.fillAmount = battery;
        PersistentUI.instance.batteryFill.color = ColorManager.instance.GetBatteryColor(battery);
    }

    public void DeathByObstacle()
    {
        // Swaps the text of instruction slot 1 for the retry message, indexed by the current
        // Language value.
        instructionText[1].ChangeText(obstacleTryAgainText[(int)LanguageController.language]);
    }

    public void DeathByCamera()
    {
        instructionText[1].ChangeText(stayInScreenTryAgainText[(int)LanguageController.language]);
    }
}
