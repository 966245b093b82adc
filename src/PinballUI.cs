/*
 * Runs the pinball screen's case-picking prompt, the pump control and the hand-off to the reward
 * screen. Start hides the prompt one canvas height below and slides it up. CreatePromptCase adds
 * one card per case, and OnCoinPurchase re-checks every card after a purchase. PlayCase charges
 * the case cost, activates the matching case under PinballController, slides the prompt away and
 * sets pinballStarted after a short delay, which the plunger waits for. The first pump press
 * starts a countdown to extra balls, ShowRewardScreen clears those balls and hands one reward to
 * PrizeManager, and while the prompt is visible a countdown to the next midnight is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class PinballUI : MonoBehaviour
{
    /// <summary>
    /// Duration, in seconds, of the prompt's slide in and out.
    /// </summary>
    private static readonly float animationTime = 0.3f;

    public RectTransform masterRectTransform;

    [Header("Prompt")]
    public CanvasGroup pinballPrompt;

    public GameObject promptScrim;
    public RectTransform promptMenu;

    public Transform caseUIParent;
    public CaseHandlerUI caseSmallPrefab;
    public CaseHandlerUI caseLargePrefab;
    /// <summary>
    /// Cards made by CreatePromptCase, in creation order; the last entry is always the card
    /// currently being set up.
    /// </summary>
    public List<CaseHandlerUI> caseList;

    public Button backButton;

    public LanguageText caseTimerText;

    [Header("Controls")]
    public CanvasGroup controlGroup;

    [Header("Pinball")]
    public Transform caseParent;

    public GameObject pump;
    /// <summary>
    /// Rest and pressed poses for the pump's scale and its joint's position, tweened between by
    /// Pump and ReleasePump.
    /// </summary>
    public Vector3 pumpStartSca;
    public Vector3 pumpEndSca;

    public GameObject pumpJoint;
    public Vector3 pumpStartPos;
    public Vector3 pumpEndPos;

    /// <summary>
    /// Extra balls copied from the main ball by BallSpawningRoutine; they are hidden and the list
    /// cleared when the reward is shown.
    /// </summary>
    public List<GameObject> spawnedBalls;

    private GameObject batteryBall;

    /// <summary>
    /// Seconds the pump has rested at its start scale; drives the idle wiggle in Update.
    /// </summary>
    private float pumpIdleTimer;
    /// <summary>
    /// Set to 5 seconds by the first pump press; extra balls begin when it reaches zero.
    /// </summary>
    private float ballSpawnTimer;

    private bool usedPump;
    /// <summary>
    /// Set when the countdown ends, so the spawn routine is started only once.
    /// </summary>
    private bool timerComplete;

    private IEnumerator ballSpawnRoutine;

    /// <summary>
    /// The amount actually taken for the current case, kept so it can be refunded on quit.
    /// </summary>
    private Currency spend;

    /// <summary>
    /// Guards ShowRewardScreen so only the first reward of a play is shown.
    /// </summary>
    private bool prizeReceived;

    /// <summary>
    /// Start of the next day; the target of the on-screen case timer.
    /// </summary>
    private DateTime midnight;

    // Start is called before the first frame update
    void Start()
    {
        usedPump = false;
        //Disable controls until a case has been picked
        controlGroup.blocksRaycasts = false;

        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Pinball)
        {
            //Set up for tutorial
            backButton.gameObject.SetActive(false);
        }

        // The next midnight is found by moving one day ahead, then subtracting the current
        // seconds, minutes and hours. At 14:35:20 this gives 00:00:00 of the following day,
        // keeping any fraction of a second.
        midnight = DateTime.Now.AddDays(1);
        midnight = midnight.AddSeconds(-DateTime.Now.Second);
        midnight = midnight.AddMinutes(-DateTime.Now.Minute);
        midnight = midnight.AddHours(-DateTime.Now.Hour);
        //Hide UI first
        SetupMenuStartPositions();
        //Show UI
        ShowPrompt();
    }

    private void SetupMenuStartPositions()
    {
        pinballPrompt.alpha = 0f;
        pinballPrompt.interactable = false;
        pinballPrompt.blocksRaycasts = false;
        // Places the menu one canvas height below centre, so ShowPrompt's slide starts off screen.
        promptMenu.localPosition = new Vector3(0f, -masterRectTransform.sizeDelta.y);
    }

    private void ShowPrompt()
    {
        // Registers backButton with BackButtonHandler; PlayCase clears it and OnHideShop restores
        // it.
        BackButtonHandler.instance.SetButton(backButton);
        pinballPrompt.alpha = 1f;
        pinballPrompt.interactable = true;
        pinballPrompt.blocksRaycasts = true;
        promptScrim.SetActive(true);
        // Slides the menu up to 40 units below centre over animationTime.
        LeanTween.moveLocalY(promptMenu.gameObject, -40f, animationTime);
    }

    private void OnEnable()
    {
        // Handlers are attached only while enabled, so a disabled screen never refreshes cards or
        // takes the back button.
        PurchaseHandler.OnPurchaseComplete += OnCoinPurchase;
        ShopUI.OnHideShop += OnHideShop;
    }

    private void OnDisable()
    {
        PurchaseHandler.OnPurchaseComplete -= OnCoinPurchase;
        ShopUI.OnHideShop -= OnHideShop;
    }

    public void CreatePromptCase(CaseHandler _case)
    {
        bool isTutorial = false;
        // Single-colour cases and any unlisted type use the small card; Multi uses the large one.
        switch (_case.type)
        {
            case CaseHandler.CaseType.Green:
            case CaseHandler.CaseType.Yellow:
            case CaseHandler.CaseType.Red:
            default:
                caseList.Add(Instantiate(caseSmallPrefab, caseUIParent, false));
                break;
            case CaseHandler.CaseType.Multi:
                caseList.Add(Instantiate(caseLargePrefab, caseUIParent, false));
                if (SaveManager.instance.saveData.tutorialStep != TutorialStep.Complete)
                {
                    //Create tutorial case on first go
                    isTutorial = true;
                }
                break;
        }

        //Set up the case
        caseList[caseList.Count - 1].Setup(_case);
        // The listener captures this case, so the button plays it directly.
        caseList[caseList.Count - 1].playButton.onClick.AddListener(() => PlayCase(_case));

        // Both labels start hidden and at most one is enabled below: [0] for the shortfall, [1]
        // for play.
        caseList[caseList.Count - 1].playButtonText[0].enabled = false;
        caseList[caseList.Count - 1].playButtonText[1].enabled = false;

        if (isTutorial)
        {
            // The tutorial's Multi card has no play button and skips the affordability setup.
            caseList[caseList.Count - 1].playButton.gameObject.SetActive(false);
            return;
        }

        if (!CurrencyManager.instance.Currency.CanPurchase(_case.cost))
        {
            //Can't play yet
            caseList[caseList.Count - 1].playButtonText[0].enabled = true;
            // An unaffordable card is disabled, and its first label shows its localized prefix
            // followed by the remaining shortfall.
            caseList[caseList.Count - 1].playButton.interactable = false;

            //Determine how much money deficit is left
            caseList[caseList.Count - 1].playButtonText[0].text.text = caseList[caseList.Count - 1].playButtonText[0].languageText[(int)LanguageController.language] + " " + ((CurrencyManager.instance.Currency - _case.cost).GetDeficitTotal() - CurrencyManager.instance.Currency.universal).ToString();

            // The shop shortcut appears only once the tutorial is complete.
            if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Complete)
            {
                caseList[caseList.Count - 1].shopButtonOverlay.gameObject.SetActive(true);
            }
            else
            {
                caseList[caseList.Count - 1].shopButtonOverlay.gameObject.SetActive(false);
            }
        }
        else
        {
            //Can play now
            caseList[caseList.Count - 1].shopButtonOverlay.gameObject.SetActive(false);
            caseList[caseList.Count - 1].playButtonText[1].enabled = true;
            caseList[caseList.Count - 1].playButtonAnimation.Show(1);

            if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Pinball)
            {
                // During the pinball tutorial, the pointer is aimed at this affordable card's play
                // button.
                TutorialPointer.instance.PointAtRect((RectTransform)caseList[caseList.Count - 1].playButton.transform, true, 0.5f);
            }
        }
    }

    public void OnCoinPurchase()
    {
        //Update prompt cases based on money available
        for (int i = 0; i < caseList.Count; i++)
        {
            // Each card is rebuilt from its own stored case, so a purchase refreshes the cost
            // checks without recreating the cards.
            CaseHandler currentCase = caseList[i].caseHandler;
            caseList[i].Setup(currentCase);
            // Listeners are cleared first, so a click plays the case once however many purchases
            // have refreshed the card. currentCase is declared inside the loop, so each listener
            // keeps its own case.
            caseList[i].playButton.onClick.RemoveAllListeners();
            caseList[i].playButton.onClick.AddListener(() => PlayCase(currentCase));

            caseList[i].playButtonText[0].enabled = false;
            caseList[i].playButtonText[1].enabled = false;

            if (!CurrencyManager.instance.Currency.CanPurchase(currentCase.cost))
            {
                //Can't play yet
                caseList[i].playButtonText[0].enabled = true;
                caseList[i].playButton.interactable = false;

                //Determine how much money deficit is left
                caseList[i].playButtonText[0].text.text = caseList[i].playButtonText[0].languageText[(int)LanguageController.language] + " " + ((CurrencyManager.instance.Currency - currentCase.cost).GetDeficitTotal() - CurrencyManager.instance.Currency.universal).ToString();

                if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Complete)
                {
                    caseList[i].shopButtonOverlay.gameObject.SetActive(true);
                }
                else
                {
                    caseList[i].shopButtonOverlay.gameObject.SetActive(false);
                }
            }
            else
            {
                //Can play now
                caseList[i].playButton.interactable = true;
                caseList[i].shopButtonOverlay.gameObject.SetActive(false);
                caseList[i].playButtonText[1].enabled = true;
                caseList[i].playButtonAnimation.Show(1);
                if(SaveManager.instance.saveData.tutorialStep == TutorialStep.Pinball)
                {
                    TutorialPointer.instance.PointAtRect((RectTransform)caseList[i].playButton.transform, true, 0.5f);
                }
            }
        }
    }

    public void OnHideShop()
    {
        // Closing the shop hands the back button back to this screen.
        BackButtonHandler.instance.SetButton(backButton);
    }

    public void PlayCase(CaseHandler _case)
    {
        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Pinball)
        {
            TutorialPointer.instance.Hide();
        }

        //Take off the back button
        BackButtonHandler.instance.SetButton(null);

        //Take the cost
        spend = CurrencyManager.instance.Currency.GetSpend(_case.cost);
        // The spend is worked out before it is removed; the same value goes to analytics and is
        // what OnApplicationQuit refunds.
        AnalyticsManager.instance.StartPinball(_case.type, spend);
        CurrencyManager.instance.RemoveCurrency(spend);

        //Set all necessary cases to false
        PinballController.instance.greenCase.gameObject.SetActive(false);
        // Only the green and multi cases are switched off here before the chosen case is
        // activated.
        PinballController.instance.multiCase.gameObject.SetActive(false);

        CaseHandler caseToStart;

        // Multi and any unlisted type fall back to the multi case.
        switch (_case.type)
        {
            case CaseHandler.CaseType.Green:
                caseToStart = PinballController.instance.greenCase;
                break;
            case CaseHandler.CaseType.Yellow:
                caseToStart = PinballController.instance.yellowCase;
                break;
            case CaseHandler.CaseType.Red:
                caseToStart = PinballController.instance.redCase;
                break;
            case CaseHandler.CaseType.Multi:
            default:
                caseToStart = PinballController.instance.multiCase;
                break;
        }

        caseToStart.ActivateCase();

        //Reset the transform of the case
        caseToStart.transform.localPosition = Vector3.zero;
        caseToStart.transform.localEulerAngles = Vector3.zero;
        caseToStart.transform.localScale = Vector3.one;

        //Move the case UI off screen
        LeanTween.moveLocalY(promptMenu.gameObject, -masterRectTransform.sizeDelta.y, animationTime).setOnComplete(OnHidden);

        promptScrim.SetActive(false);

        //Can't interact with prompt
        pinballPrompt.interactable = false;
        pinballPrompt.blocksRaycasts = false;

        //Can interact with controls
        controlGroup.blocksRaycasts = true;
        // Controls fade in over 0.15 seconds and already accept raycasts.
        LeanTween.alphaCanvas(controlGroup, 1f, 0.15f);

        //Set a delay before the game can start
        StartCoroutine(DelayStart());
    }

    /// <summary>
    /// Called when the slide-out ends; zeroing the alpha also stops Update from running the
    /// midnight timer.
    /// </summary>
    private void OnHidden()
    {
        pinballPrompt.alpha = 0f;
    }

    private IEnumerator DelayStart()
    {
        // Plunger.Update ignores touches until pinballStarted, so a pull can begin only 0.25
        // seconds after a case is chosen.
        yield return new WaitForSeconds(0.25f);
        PinballController.instance.pinballStarted = true;
    }

    public void ShowRewardScreen(RewardObject _reward)
    {
        // Only the first call acts; later calls are ignored until prizeReceived is reset.
        if (!prizeReceived)
        {
            prizeReceived = true;

            //Hide the ball and restart the game
            PinballController.instance.ball.SetActive(false);
            foreach(GameObject ball in spawnedBalls)
            {
                ball.SetActive(false);
            }
            if(ballSpawnRoutine != null)
            {
                // Stopping the spawn routine keeps new balls from appearing behind the reward
                // screen.
                StopCoroutine(ballSpawnRoutine);
            }
            spawnedBalls.Clear();

            //Show the reward menu
            AnalyticsManager.instance.EndPinball(PinballController.instance.currentCase.type, _reward.rewardName[0]);

            //Special buttons for when tutorial plays out
            List<System.Action> buttonCalls = new List<System.Action>();
            // buttonCalls, buttonTexts and buttonAnimations are parallel lists: entry n of each
            // describes button n.
            List<string> buttonTexts = new List<string>();
            List<int> buttonAnimations = new List<int>();

            if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Pinball)
            {
                // The tutorial advances here, and its single button returns to the Main scene
                // instead of replaying.
                SaveManager.instance.saveData.tutorialStep = TutorialStep.CharacterSelectStart;
                buttonCalls.Add(BackToGame);
                buttonTexts.Add(LanguageController.instance.continueString[(int)LanguageController.language]);
                buttonAnimations.Add(-1);

                List<RewardObject> rewardsToShow = new List<RewardObject>();
                rewardsToShow.Add(_reward);
                PrizeManager.instance.Show(buttonCalls, buttonTexts, buttonAnimations, rewardsToShow, new List<string>(), false);
            }
            else
            {
                // Outside the tutorial, Continue reloads the pinball scene and Equip is handled by
                // PrizeManager.
                buttonCalls.Add(RestartPinball);
                buttonTexts.Add(LanguageController.instance.continueString[(int)LanguageController.language]);
                buttonAnimations.Add(-1);

                buttonCalls.Add(PrizeManager.instance.EquipButton);
                buttonTexts.Add(LanguageController.instance.equipString[(int)LanguageController.language]);
                buttonAnimations.Add(1);

                List<RewardObject> rewardsToShow = new List<RewardObject>();
                rewardsToShow.Add(_reward);
                PrizeManager.instance.Show(buttonCalls, buttonTexts, buttonAnimations, rewardsToShow, new List<string>(), false);
            }
        }
    }

    private void RestartPinball()
    {
        // The shop button is re-enabled before the pinball scene is reloaded.
        PersistentUI.instance.shopButton.SetActive(true);
        PrizeManager.instance.Hide(false);
        LoadingManager.instance.LoadScene("Pinball", true, false);
    }

    public void BackToGame()
    {
        PrizeManager.instance.Hide(false);
        LoadingManager.instance.LoadScene("Main", true, false);
    }

    public void Pump()
    {
        AudioManager.instance.PlayAudioClip(SFXType.pb_pump, 1f);
        // Moves to the pressed pose over 0.1 seconds; ReleasePump tweens back to the rest pose.
        LeanTween.scale(pump, pumpEndSca, 0.1f);
        LeanTween.moveLocal(pumpJoint, pumpEndPos, 0.1f);
        // The first press arms the five-second extra-ball countdown and hides the tap hint.
        if (!usedPump)
        {
            usedPump = true;
            ballSpawnTimer = 5f;
            PinballController.instance.tapPumpAnimation.SetActive(false);
        }
        // Every press restarts the idle count, delaying the next wiggle.
        pumpIdleTimer = 0f;
    }

    public void ReleasePump()
    {
        LeanTween.scale(pump, pumpStartSca, 0.1f);
        LeanTween.moveLocal(pumpJoint, pumpStartPos, 0.1f);
    }

    public void UpdateTimer()
    {
        // Time left until midnight. Only its Hours, Minutes and Seconds parts are shown, so 3 h 5
        // min 9 s reads 03 : 05 : 09.
        System.TimeSpan diff = midnight - System.DateTime.Now; ;

        // With under a second left, the cases are regenerated and the scene reloaded to show the
        // new set.
        if(diff.TotalSeconds < 1f)
        {
            PinballCaseManager.instance.GenerateNewCases();
             LoadingManager.instance.LoadScene("Pinball", true, false);
        }
        else
        {
            int lang = (int)LanguageController.language;
            //Special Rendering for Arabic
            if (lang == (int)Language.Arabic)
            {
                // Arabic text goes through ArabicFixer before the numbers are appended.
                caseTimerText.text.text = ArabicSupport.ArabicFixer.Fix(caseTimerText.languageText[lang], true, true) + "\n" + string.Format("{0:00} : {1:00} : {2:00}", diff.Hours, diff.Minutes, diff.Seconds);
            }
            else
            {
                caseTimerText.text.text = caseTimerText.languageText[lang] + "\n" + string.Format("{0:00} : {1:00} : {2:00}", diff.Hours, diff.Minutes, diff.Seconds);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown runs only while the prompt has any alpha.
        if(pinballPrompt.alpha > 0f)
        {
            UpdateTimer();
        }

        //Pump wiggins
        if (pump.transform.localScale == pumpStartSca)
        {
            // Idle time builds only while the pump is at its rest scale, so it pauses during press
            // tweens.
            pumpIdleTimer += Time.deltaTime;
            if (pumpIdleTimer > 2.7f)
            {
                // After 2.7 seconds idle, the pump pulses once to 70% of its pressed scale and
                // back.
                LeanTween.scale(pump, Vector3.Scale(pumpEndSca, Vector3.one * 0.7f), 0.1f).setLoopPingPong(1);
                pumpIdleTimer = 0f;
            }
        }

        //Extra Ball
        if(usedPump)
        {
            ExtraBallUpdate();
        }

        if(Input.GetKeyDown(KeyCode.X))
        {
            // The second call has no effect, because the first has already set prizeReceived.
            ShowRewardScreen(PinballCaseManager.instance.currentGreenPrizes[0]);
            ShowRewardScreen(PinballCaseManager.instance.currentGreenPrizes[1]);
        }
    }

    public void ExtraBallUpdate()
    {
        // With time left and no ball fired, neither branch runs and the countdown holds.
        if(ballSpawnTimer > 0f && PinballController.instance.ballFired)
        {
            ballSpawnTimer -= Time.deltaTime;
        }
        else if(ballSpawnTimer <= 0f && !timerComplete)
        {
            // The flag makes the spawn routine start once, when the five-second wait (counted
            // only while a ball is in play) has run out.
            timerComplete = true;
            // Kept in a field so ShowRewardScreen can stop it.
            ballSpawnRoutine = BallSpawningRoutine();
            StartCoroutine(ballSpawnRoutine);
        }
    }

    IEnumerator BallSpawningRoutine()
    {
        // The main ball is the template, and each copy takes its state at the moment it is made.
        batteryBall = PinballController.instance.ball;
        for (int i = 0; i < 5; i++)
        {
            // Five copies, 5 seconds apart starting at once, so the last appears about 20 seconds
            // in; the achievement is reported with the third copy.
            spawnedBalls.Add(Instantiate(batteryBall));
            if(i == 2)
            {
                SocialManager.instance.ReportAchievement(SocialManager.Achievements.ThreesAParty, 100f);
            }
            yield return new WaitForSeconds(5f);
        }

        yield return null;
    }

    private void OnApplicationQuit()
    {
        // Quitting with a case in play refunds the spend taken in PlayCase and saves, so an
        // unfinished play costs nothing.
        if (PinballController.instance.HasActiveCase())
        {
            CurrencyManager.instance.AddCurrency(spend, true, true);
            SaveManager.instance.Save();
        }
    }
}
