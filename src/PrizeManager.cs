/*
 * Shows a queue of earned rewards one at a time on a prize screen and credits each one to the
 * player. Show takes the queue, grants the front reward through GiveReward, builds its sprite or
 * 3D character preview, and starts ShowRoutine, which fades the canvas in and reveals the bars,
 * prize, name and buttons in timed steps. Each Hide drops the front reward and calls Show again
 * for the next one. When the queue runs out, Hide plays the coin animation for the coins summed in
 * amountToGive, resets that sum and restores fog. If the app quits mid-queue, OnApplicationQuit
 * grants the remaining rewards and adds the sum straight to currency.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ArabicSupport;

public class PrizeManager : MonoBehaviour
{
    #region Variables

    public static PrizeManager instance;                                    //Static instance of PrizeManager (Singleton)

    /// <summary>
    /// Queue of rewards still to present. Index 0 is the one on screen; it has already been
    /// granted, and Hide or OnApplicationQuit removes it.
    /// </summary>
    public List<RewardObject> currentRewards;

    [Header("UI")]
    public CanvasGroup canvasGroup;
    public Transform characterModelParent;
    public Transform spriteParent;
    public Image spriteIcon;
    public AnimatedUIMovement nameBar;
    public AnimatedUIMovement leftBorder;
    public AnimatedUIMovement rightBorder;
    public AnimatedUIMovement duplicateText;
    public AnimatedUIMovement coin;
    public AnimatedUIMovement plusText;
    public GameObject extraTextParent;
    public Text subText;
    public Text flavorText;
    public Text rewardName;
    /// <summary>
    /// Either spriteParent or characterModelParent, whichever holds the current prize. ShowRoutine
    /// hides it, then reveals and spins it.
    /// </summary>
    Transform currentPrizeParent;

    /// <summary>
    /// Number of buttons the current screen uses, set by SetupButtons from the action count.
    /// ShowRoutine reveals only buttons whose index is below this.
    /// </summary>
    public int usedButtons;
    public List<Button> buttons;
    public List<OutlineAnimation> buttonAnimations;
    public List<Text> buttonTexts;

    public Sprite trackSprite;

    /// <summary>
    /// These hold the button arguments from Show so Hide can pass them back in when it presents the
    /// next queued reward.
    /// </summary>
    List<System.Action> currentButtonActions;
    List<string> currentButtonTexts;
    List<int> currentButtonAnimations;
    System.Action currentBackButton;

    public GameObject levelPanel;
    public Image levelMeter;
    public LanguageText levelText;
    public Text expPercentage;

    /// <summary>
    /// Override names still to use. Each Show consumes the front entry for the reward it displays.
    /// </summary>
    List<string> currentForcedNames;

    /// <summary>
    /// When true, GiveReward unlocks an already-owned reward again instead of paying the duplicate
    /// coin refund.
    /// </summary>
    bool currentNoDuplicates;

    /// <summary>
    /// Running total of coins owed from the queue, split by battery colour. Coin rewards and
    /// duplicate refunds add to it, and it is reset to zero after the last reward is hidden.
    /// </summary>
    Currency amountToGive;

    /// <summary>
    /// Fog state saved by Show before it turns fog off, so Hide can put it back once the queue is
    /// done.
    /// </summary>
    bool isFogEnabled;

    #endregion

    #region Monobehaviour Functions

    /// <summary>
    /// The first PrizeManager becomes the singleton and gets an empty coin total. Any later one
    /// leaves instance and its own total untouched.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            amountToGive = new Currency();
        }
    }

    void OnApplicationQuit()
    {
        // The front reward was already granted by Show, so it is skipped. Every other queued
        // reward is granted here because Hide will never reach it.
        if (currentRewards.Count > 0)
        {
            currentRewards.RemoveAt(0);
            for (int i = 0; i < currentRewards.Count; i++)
            {
                if (currentRewards[i] is CoinRewardObject)
                {
                    CoinRewardObject coinReward = currentRewards[i] as CoinRewardObject;

                    // Battery colours map to Currency slots the same way as in GiveReward: green,
                    // yellow and red fill the first three slots, and None fills the fourth.
                    switch (coinReward.color)
                    {
                        case BatteryState.None:
                            amountToGive += new Currency(0, 0, 0, coinReward.amount);
                            break;
                        case BatteryState.GreenBattery:
                            amountToGive += new Currency(coinReward.amount, 0, 0, 0);
                            break;
                        case BatteryState.YellowBattery:
                            amountToGive += new Currency(0, coinReward.amount, 0, 0);
                            break;
                        case BatteryState.RedBattery:
                            amountToGive += new Currency(0, 0, coinReward.amount, 0);
                            break;
                    }
                }
                else
                {
                    // GiveReward may add a duplicate refund to amountToGive, so the total is added
                    // to currency only after the loop.
                    GiveReward(currentRewards[i]);
                }
            }

            CurrencyManager.instance.AddCurrency(amountToGive, false, false);
            SaveManager.instance.Save();
        }
    }

    void Update()
    {

    }

    #endregion

    #region Helper Functions

    /// <summary>
    /// Builds a six-digit uppercase RGB hex string and drops alpha. For example, (255, 128, 0)
    /// gives "FF8000".
    /// </summary>
    string ColorToHex(Color32 color)
    {
        string hex = color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
        return hex;
    }

    #endregion

    #region Callable Functions

    /// <summary>
    /// If a ShowRoutine is still running, the new rewards are only appended to the queue. Otherwise
    /// the passed list itself becomes the queue, not a copy, so Hide's removals also change the
    /// caller's list. _rewards must hold at least one element, and _forcedNames must not be null.
    /// </summary>
    public void Show(List<System.Action> _buttonActions, List<string> _buttonText, List<int> _buttonAnimations, List<RewardObject> _rewards, List<string> _forcedNames, bool _rental = false, bool _noDuplicate = false)
    {
        // Fog is recorded only when it is on. If it is already off, isFogEnabled keeps its
        // previous value, which is false after a finished queue.
        if (RenderSettings.fog)
        {
            isFogEnabled = RenderSettings.fog;
            RenderSettings.fog = false;
        }

        // These are stored even when only appending, so the latest call's button setup is used for
        // the rest of the queue.
        currentButtonActions = _buttonActions;
        currentButtonTexts = _buttonText;
        currentButtonAnimations = _buttonAnimations;
        currentNoDuplicates = _noDuplicate;

        // showingRoutine is non-null only while ShowRoutine runs, because the routine clears it as
        // its last step.
        if (showingRoutine != null)
        {
            currentRewards.AddRange(_rewards);
        }
        else
        {
            currentRewards = _rewards;

            extraTextParent.gameObject.SetActive(false);
            characterModelParent.gameObject.SetActive(false);
            spriteParent.gameObject.SetActive(false);

            // For Arabic, the level number, shaped by ArabicFixer, goes before the localized
            // label. For other languages it is appended after the label.
            if (levelText != null)
            {
                if (LanguageController.language != Language.Arabic)
                {
                    levelText.text.text = levelText.languageText[(int)LanguageController.language] + LevelManager.instance.GetCurrentLevel();
                }
                else
                {
                    
                    levelText.text.text = ArabicFixer.Fix(LevelManager.instance.GetCurrentLevel().ToString()) + levelText.languageText[(int)LanguageController.language];
                }
            }
            // Fill is experience in the level divided by experience needed. For example, 30 of 120
            // gives 0.25 and the text "30/120".
            levelMeter.fillAmount = (float)LevelManager.instance.GetCurrentExpInLevel() / (float)LevelManager.instance.GetExpNeededForCurrentLevel();
            expPercentage.text = LevelManager.instance.GetCurrentExpInLevel() + "/" + (float)LevelManager.instance.GetExpNeededForCurrentLevel();

            // Every reveal element starts hidden so ShowRoutine can bring them in one by one.
            nameBar.Hide(true);
            leftBorder.Hide(true);
            rightBorder.Hide(true);
            duplicateText.Hide(true);
            coin.Hide(true);
            plusText.Hide(true);
            rewardName.gameObject.SetActive(false);

            // Listeners are bound now, but every button stays hidden until ShowRoutine reveals the
            // used ones.
            SetupButtons(_buttonActions, _buttonText);

            for (int i = 0; i < buttons.Count; i++)
            {
                buttonAnimations[i].gameObject.SetActive(false);
                buttons[i].gameObject.SetActive(false);
            }

            // The reward is granted before it is displayed. For an owned duplicate, GiveReward
            // shows the duplicate text, coin and "+" amount itself.
            GiveReward(_rewards[0], _rental);

            // Coins use a 400-unit sprite, tracks use an 800-unit sprite, and every other reward
            // gets a 3D model under characterModelParent.
            if (_rewards[0] is CoinRewardObject)
            {
                currentPrizeParent = spriteParent;

                spriteIcon.rectTransform.sizeDelta = Vector2.one * 400;

                CoinRewardObject coinReward = _rewards[0] as CoinRewardObject;

                // coinSprites entries 0 to 2 are green, yellow and red, and entry 3 is used for
                // None.
                switch (coinReward.color)
                {
                    case BatteryState.GreenBattery:
                        spriteIcon.sprite = CurrencyManager.instance.coinSprites[0];
                        rewardName.text = LanguageController.instance.greenColorTitle[(int)LanguageController.language];
                        flavorText.text = LanguageController.instance.greenCurrencyString[(int)LanguageController.language];
                        break;
                    case BatteryState.YellowBattery:
                        spriteIcon.sprite = CurrencyManager.instance.coinSprites[1];
                        rewardName.text = LanguageController.instance.yellowColorTitle[(int)LanguageController.language];
                        flavorText.text = LanguageController.instance.yellowCurrencyString[(int)LanguageController.language];
                        break;
                    case BatteryState.RedBattery:
                        spriteIcon.sprite = CurrencyManager.instance.coinSprites[2];
                        rewardName.text = LanguageController.instance.redColorTitle[(int)LanguageController.language];
                        flavorText.text = LanguageController.instance.redCurrencyString[(int)LanguageController.language];
                        break;
                    case BatteryState.None:
                        spriteIcon.sprite = CurrencyManager.instance.coinSprites[3];
                        rewardName.text = LanguageController.instance.universalColorTitle[(int)LanguageController.language];
                        flavorText.text = LanguageController.instance.universalCurrencyString[(int)LanguageController.language];
                        break;
                }

                subText.color = Color.white;
                // An amount of 50 shows "x50".
                subText.text = "x" + coinReward.amount;
            }
            else if (_rewards[0] is TrackRewardObject)
            {
                currentPrizeParent = spriteParent;

                spriteIcon.sprite = trackSprite;
                spriteIcon.rectTransform.sizeDelta = Vector2.one * 800;

                TrackRewardObject track = _rewards[0] as TrackRewardObject;

                rewardName.text = track.rewardName[(int)LanguageController.language];
                // The tier's int value indexes both the rarity strings and the rarity colours, so
                // both arrays must follow RewardTier order.
                subText.text = LanguageController.instance.rarity[(int)track.tier].strings[(int)LanguageController.language];
                subText.color = ColorManager.instance.rarityColors[(int)track.tier];
                flavorText.text = string.Empty;
            }
            else
            {
                currentPrizeParent = characterModelParent;
                currentPrizeParent.gameObject.SetActive(true);

                subText.text = LanguageController.instance.rarity[(int)_rewards[0].tier].strings[(int)LanguageController.language];
                subText.color = ColorManager.instance.rarityColors[(int)_rewards[0].tier];

                flavorText.text = string.Empty;

                if (_rewards[0] is AccessoryRewardObject)
                {
                    AccessoryRewardObject accessory = _rewards[0] as AccessoryRewardObject;
                    rewardName.text = accessory.rewardName[(int)LanguageController.language];

                    // An accessory is previewed on the currently selected character. Its reward
                    // object is looked up by charId, a rig is built from it, and the accessory is
                    // put on that rig.
                    CharacterRewardObject rewardPrefab = UnlocksManager.instance.GetUnlockWithID(CharacterManager.instance.currentCharacter.charId) as CharacterRewardObject;
                    CharacterRig rig;
                    GameObject character = CharacterManager.instance.GenerateCharacterGameObject(rewardPrefab, out rig, currentPrizeParent);
                    rig.SetAccessory(accessory);
                    rig.SetParticlesState(false);

                    // The check uses the first-language name at index 0. That accessory gets its
                    // own flavour text and hides any tutorial pointer.
                    if (accessory.rewardName[0] == "Gentleman")
                    {
                        flavorText.text = LanguageController.instance.gentlemanString[(int)LanguageController.language];
                        if (TutorialPointer.instance)
                        {
                            TutorialPointer.instance.Hide();
                        }
                    }

                    // PrepareModel copies the prefab's position and scale and moves the model onto
                    // the UI layer.
                    PrepareModel(character, rewardPrefab);
                }
                else if (_rewards[0] is CharacterRewardObject)
                {
                    CharacterRewardObject character = _rewards[0] as CharacterRewardObject;
                    rewardName.text = character.rewardName[(int)LanguageController.language];

                    CharacterRig rig;
                    GameObject characterObject = CharacterManager.instance.GenerateCharacterGameObject(character, out rig, currentPrizeParent);
                    rig.ShowUnlockedVisuals(true);
                    rig.SetSkin(character.defaultSkin);

                    PrepareModel(characterObject, character);
                }
                else if (_rewards[0] is SkinRewardObject)
                {
                    SkinRewardObject skin = _rewards[0] as SkinRewardObject;
                    rewardName.text = skin.rewardName[(int)LanguageController.language];

                    CharacterRig rig;
                    GameObject character = CharacterManager.instance.GenerateCharacterGameObject(skin.character, out rig, currentPrizeParent);
                    rig.ShowUnlockedVisuals(true);
                    rig.SetSkin(skin);

                    PrepareModel(character, skin.character);
                }
            }

            // A rental replaces the rarity and flavour text with rental strings. Coin rewards keep
            // their own text.
            if (_rental && !(_rewards[0] is CoinRewardObject))
            {
                subText.color = Color.white;
                subText.text = LanguageController.instance.rentalString[(int)LanguageController.language];
                flavorText.text = LanguageController.instance.rentalFlavorString[(int)LanguageController.language];
            }

            // Each Show consumes one forced name in queue order. The shortened list is kept for
            // the next Show, which Hide triggers.
            if (_forcedNames.Count > 0)
            {
                rewardName.text = _forcedNames[0];
                _forcedNames.RemoveAt(0);
            }

            currentForcedNames = _forcedNames;

            showingRoutine = ShowRoutine();
            StartCoroutine(showingRoutine);
        }
    }

    IEnumerator showingRoutine;
    /// <summary>
    /// Reveal timeline: a 0.15 s fade-in, then the bars, then the prize after 0.125 s, then 0.25 s,
    /// then three name blinks of 0.25 s each, then 0.15 s before the texts and buttons. That is
    /// about 1.425 s in total.
    /// </summary>
    IEnumerator ShowRoutine()
    {
        LoadingManager.instance.HideTitleAnimation();

        LeanTween.alphaCanvas(canvasGroup, 1f, 0.15f).setEase(LeanTweenType.easeOutSine);

        // The prize and texts are hidden during the fade so they appear only after the bars.
        currentPrizeParent.gameObject.SetActive(false);
        extraTextParent.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.15f);

        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        nameBar.Show();
        leftBorder.Show();
        rightBorder.Show();

        yield return new WaitForSeconds(0.125f);

        // Rotation is reset so each spin starts from the same angle. Random.Range(0, 10) returns 0
        // to 9, so values 6 to 9 (40%) stop 5° short of two turns, and the rest (60%) overshoot by
        // 25°.
        currentPrizeParent.transform.localEulerAngles = Vector3.zero;

        currentPrizeParent.gameObject.SetActive(true);
        CameraMovement.instance.confettiEffect.Play();

        if (Random.Range(0, 10) > 5)
        {
            LeanTween.rotateAroundLocal(currentPrizeParent.gameObject, Vector3.up, 360 * 2 - 5, 1f).setEase(LeanTweenType.easeSpring);
        }
        else
        {
            LeanTween.rotateAroundLocal(currentPrizeParent.gameObject, Vector3.up, 360 * 2 + 25, 1f).setEase(LeanTweenType.easeSpring);
        }

        yield return new WaitForSeconds(0.25f);

        for (int i = 0; i < 3; i++)
        {
            rewardName.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.125f);
            rewardName.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.125f);
        }

        yield return new WaitForSeconds(0.15f);

        extraTextParent.gameObject.SetActive(true);

        for (int i = 0; i < buttons.Count; i++)
        {
            if (usedButtons > i)
            {
                buttonAnimations[i].gameObject.SetActive(true);
                buttons[i].gameObject.SetActive(true);

                // An animation plays only if this button has an index, the index is within the
                // button's animation list, and the index is not -1.
                if (currentButtonAnimations.Count > i && buttonAnimations[i].animations.Count > currentButtonAnimations[i] && currentButtonAnimations[i] != -1)
                {
                    buttonAnimations[i].Show(currentButtonAnimations[i]);
                }
            }
        }

        // In the Pinball tutorial step the pointer targets the first button. In
        // CharacterSelectStart it targets the last used button.
        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Pinball)
        {
            TutorialPointer.instance.PointAtRect((RectTransform)buttons[0].transform);
        }
        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.CharacterSelectStart)
        {
            TutorialPointer.instance.PointAtRect((RectTransform)buttons[usedButtons - 1].transform);
        }

        // Clearing this lets the next Show start a new presentation instead of only appending to
        // the queue.
        showingRoutine = null;
    }

    /// <summary>
    /// Removes the preview, then drops the front reward. If rewards remain, the next one is shown.
    /// After the last one, the coins are played out, any purchase callback fires, fog is restored
    /// and the screen fades out. If called with an empty queue, it only clears the no-duplicates
    /// flag.
    /// </summary>
    public void Hide()
    {
        if (characterModelParent.transform.childCount > 0)
        {
            characterModelParent.KillTheChildren();
        }

        characterModelParent.gameObject.SetActive(false);
        spriteParent.gameObject.SetActive(false);

        if (currentRewards.Count > 0)
        {
            currentRewards.RemoveAt(0);

            if (currentRewards.Count > 0)
            {
                // Follow-up rewards are always shown as non-rentals, since false is passed for
                // _rental.
                Show(currentButtonActions, currentButtonTexts, currentButtonAnimations, currentRewards, currentForcedNames, false, currentNoDuplicates);
            }
            else
            {
                // Trigger coin animation

                Vector3 unitScreenPos = CameraMovement.instance.canvasCamera.ViewportToScreenPoint(new Vector3(0.5f, -0.1f, 0));
                // Viewport point (0.5, -0.1) is horizontally centred and just below the bottom of
                // the screen.
                CoinCollectionAnimation.instance.PlayMany(amountToGive, unitScreenPos);

                if (PurchaseHandler.OnPurchaseComplete != null)
                {
                    PurchaseHandler.OnPurchaseComplete();
                }

                amountToGive = new Currency(0, 0, 0, 0);

                RenderSettings.fog = isFogEnabled;
                isFogEnabled = false;

                levelPanel.gameObject.SetActive(false);

                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;

                LeanTween.alphaCanvas(canvasGroup, 0f, 0.15f).setEase(LeanTweenType.easeOutSine);

                // The start screen is restored only in the Main scene while no game is running or
                // finished.
                if (SceneManager.GetActiveScene().name == "Main" && !Player.instance.gameOver && !Player.instance.gameStarted)
                {
                    StartScreen.instance.SetStartScreen();
                }
            }
        }
        else
        {
            currentNoDuplicates = false;
        }
    }

    /// <summary>
    /// Same queue handling as Hide(), but without the purchase callback, the level panel or the
    /// no-duplicates reset. With hideCanvasGroup false, the canvas stays visible and fog is not
    /// restored, though the saved fog flag is still cleared. EquipButton calls it that way before
    /// loading Main.
    /// </summary>
    public void Hide(bool hideCanvasGroup)
    {
        if (characterModelParent.transform.childCount > 0)
        {
            characterModelParent.KillTheChildren();
        }

        characterModelParent.gameObject.SetActive(false);
        spriteParent.gameObject.SetActive(false);

        if (currentRewards.Count > 0)
        {
            currentRewards.RemoveAt(0);

            if (currentRewards.Count > 0)
            {
                Show(currentButtonActions, currentButtonTexts, currentButtonAnimations, currentRewards, currentForcedNames, false, currentNoDuplicates);
            }
            else
            {
                CoinCollectionAnimation.instance.PlayMany(amountToGive, CameraMovement.instance.canvasCamera.ViewportToScreenPoint(new Vector3(0.5f, -0.1f, 0)));
                amountToGive = new Currency(0, 0, 0, 0);

                if (hideCanvasGroup)
                {
                    RenderSettings.fog = isFogEnabled;

                    canvasGroup.interactable = false;
                    canvasGroup.blocksRaycasts = false;

                    LeanTween.alphaCanvas(canvasGroup, 0f, 0.15f).setEase(LeanTweenType.easeOutSine);

                    if (SceneManager.GetActiveScene().name == "Main" && !Player.instance.gameOver && !Player.instance.gameStarted)
                    {
                        StartScreen.instance.SetStartScreen();
                    }
                }
                isFogEnabled = false;
            }
        }
    }

    /// <summary>
    /// A non-rental coin reward adds its amount to the coin total by colour. Any other reward is
    /// unlocked if it is new or if no-duplicates is set; otherwise it becomes a coin refund. A
    /// rental is instead set as the current rental and reported to analytics. Every path saves at
    /// the end.
    /// </summary>
    public void GiveReward(RewardObject _reward, bool _isRental = false)
    {
        if (!_isRental)
        {
            if (_reward is CoinRewardObject)
            {
                CoinRewardObject coinReward = _reward as CoinRewardObject;

                switch (coinReward.color)
                {
                    case BatteryState.None:
                        amountToGive += new Currency(0, 0, 0, coinReward.amount);
                        break;
                    case BatteryState.GreenBattery:
                        amountToGive += new Currency(coinReward.amount, 0, 0, 0);
                        break;
                    case BatteryState.YellowBattery:
                        amountToGive += new Currency(0, coinReward.amount, 0, 0);
                        break;
                    case BatteryState.RedBattery:
                        amountToGive += new Currency(0, 0, coinReward.amount, 0);
                        break;
                }
            }
            else
            {
                bool alreadyUnlocked = UnlocksManager.instance.CheckUnlocked(_reward, false);

                if (!alreadyUnlocked || currentNoDuplicates)
                {
                    UnlocksManager.instance.Unlock(_reward);
                }
                else
                {
                    // The refund is one twelfth of the reward's total cost, rounded. For example,
                    // a cost of 600 gives 50 coins and the text "+ 50".
                    int coinsToGive = Mathf.RoundToInt(_reward.cost.GetTotal() / 12f);
                    amountToGive += new Currency(0, 0, 0, coinsToGive);

                    plusText.text.text = "+ " + coinsToGive;

                    duplicateText.Show(false);
                    coin.Show(false);
                    plusText.Show(false);
                }
            }

            BundleBannerUI.instance.Start();
        }
        else
        {
            UnlocksManager.instance.currentRental = _reward;
            UnlocksManager.instance.ClearRental();

            AnalyticsManager.instance.ReceivedRental(_reward.rewardName[0]);
        }

        SaveManager.instance.Save();
    }

    void PrepareModel(GameObject _model, CharacterRewardObject _characterReward)
    {
        _model.transform.localPosition = _characterReward.characterPrefab.transform.localPosition;
        // The model gets the prefab's local position and scale but is turned 180° about the Y
        // axis. Layer 5 is Unity's built-in UI layer.
        _model.transform.localEulerAngles = Vector3.up * 180;
        _model.transform.localScale = _characterReward.characterPrefab.transform.localScale;

        SetLayerRecursively(_model, 5);
    }

    public void SetLayerRecursively(GameObject go, int layerNumber)
    {
        if (go == null) { return; }

        // Passing true also collects inactive children, and the root's own Transform is included,
        // so the whole hierarchy gets the layer.
        foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer = layerNumber;
        }
    }

    #region UI

    void SetupButtons(List<System.Action> _buttonActions, List<string> _buttonText)
    {
        // Requires buttons, buttonTexts and _buttonText to have at least as many entries as
        // _buttonActions.
        usedButtons = _buttonActions.Count;

        for (int i = 0; i < _buttonActions.Count; i++)
        {
            // The for-loop variable is shared across iterations, so each listener needs its own
            // copy. Otherwise every button would read the final index.
            int x = i;
            // Buttons are reused across Show calls, so old listeners are removed to stop earlier
            // actions from firing too.
            buttons[i].onClick.RemoveAllListeners();
            buttons[i].onClick.AddListener(() => _buttonActions[x]());

            buttonTexts[i].text = _buttonText[i];
        }
    }

    /// <summary>
    /// Equips the reward on screen according to its type. A skin switches to its own character, a
    /// track also changes the song, and non-equippable types only log an error. The item then loses
    /// its new marker, progress is saved, and the screen closes. Outside Main, the canvas stays up
    /// while Main loads.
    /// </summary>
    public void EquipButton()
    {
        Character character = CharacterManager.instance.currentCharacter;
        CharacterSaveData saveData = SaveManager.instance.saveData.player_characters[character.charId];

        // Accessory and track ids are written to the current character's save entry, while skins
        // and characters go through CharacterManager.
        switch (currentRewards[0].rewardType)
        {
            case RewardType.Accessory:
                saveData.character_accessory = currentRewards[0].unlockId;
                CharacterManager.instance.EquipRewardToCharacter(CharacterManager.instance.currentCharacter.charId, currentRewards[0]);
                break;
            case RewardType.Skin:
                SkinRewardObject skin = (SkinRewardObject)currentRewards[0];
                CharacterManager.instance.EquipRewardToCharacter(skin.character.unlockId, currentRewards[0]);
                CharacterManager.instance.SetCurrentCharacter(skin.character.unlockId, true);
                break;
            case RewardType.Character:
                CharacterManager.instance.SetCurrentCharacter(currentRewards[0].unlockId, true);
                break;
            case RewardType.Track:
                saveData.character_track = currentRewards[0].unlockId;
                RhythmManager.instance.ChangeSong((TrackRewardObject)currentRewards[0]);

                CharacterManager.instance.EquipRewardToCharacter(CharacterManager.instance.currentCharacter.charId, currentRewards[0]);

                break;
            default:
                Debug.LogError("Tried to equip non-equippable item of type '" + currentRewards[0].rewardType + "'");
                break;
        }

        if (UnlocksManager.instance.newItems.Contains(currentRewards[0].unlockId))
        {
            UnlocksManager.instance.newItems.Remove(currentRewards[0].unlockId);
        }

        SaveManager.instance.Save();

        AnalyticsManager.instance.Equip(currentRewards[0].rewardName[0], "Pinball");

        if (SceneManager.GetActiveScene().name == "Main")
        {
            Hide();
        }
        else
        {
            Hide(false);

            LoadingManager.instance.LoadScene("Main", true, false);
        }
    }

    #endregion

    #endregion
}
