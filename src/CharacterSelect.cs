/*
 * Runs the character select screen: it sets which controls show from the character's unlock state
 * and the tutorial step, and opens skin, accessory and track popups. Those popups fill grids with
 * ItemTogglePrefab items, and a picked item is applied to the preview rig and to selectedCharData,
 * a working save entry for the character. The play button writes that entry back to the save and
 * loads the next scene. Awake must set the static instance before any item's Setup runs, because
 * items read currentState, selectedCharData and the item parents through it. OnTabSelected sets
 * currentState before building a popup, since the popup setup, Setup and OnChangeItem all branch
 * on it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CharacterSelect : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. ItemTogglePrefab and other scripts reach this screen's state through it.
    /// </summary>
    public static CharacterSelect instance;

    public RectTransform masterCanvas;
    public CharacterPlatformHolder platformHolder;

    [Header("Character Select")]
    public PlatformDrag platformDrag;
    public List<GameObject> platformArrows;
    public Text characterName;
    public GameObject rentalAdButton;
    public AnimatedUIMovement playButton;
    public GameObject playText;
    public GameObject buyText;
    public AnimatedUIMovement skinsTab;
    public AnimatedUIMovement accessoriesTab;
    public AnimatedUIMovement musicTab;
    public Button backButton;
    /// <summary>
    /// The Button on the play button's rect. BackButtonHandler points at it whenever an unlocked
    /// character is shown or a popup has closed.
    /// </summary>
    Button playButtonButton;
    public Camera zoomedOutCam;
    public Camera zoomedInCam;
    public Camera canvasCamera;

    /// <summary>
    /// Also indexes titleTexts in OnChangeTheme, so the titleTexts order must follow the enum
    /// values.
    /// </summary>
    [HideInInspector] public CustomSelectState currentState = CustomSelectState.None;

    [Header("Customization General")]
    public List<ThemeSelect> themes;
    public GameObject customizeScrim;
    public List<LanguageText> titleTexts;
    public Button generalPopupCloseButton;
    /// <summary>
    /// Canvas height at which item cells are 200 units; OnChangeTheme scales the cells against it.
    /// </summary>
    public static readonly float heightReference = 1920;

    [Header("Themed Popup")]
    public AnimatedUIMovement customizePopup;
    public Transform themeSelectParent;
    public ThemeButtonPrefab themeSelectPrefab;
    public Transform itemSelectParent;
    public ScrollRect itemSelectScroll;
    public Scrollbar itemSelectScrollBar;
    public ItemTogglePrefab itemSelectPrefab;

    [Header("Track Popup")]
    public AnimatedUIMovement trackPopup;
    public Transform trackSelectParent;

    [Header("Data")]
    public Character character;
    /// <summary>
    /// Built in SetupSelectScreen from the character's entry in player_characters. Item picks write
    /// into it, and SaveCustomization stores it back under the same character id.
    /// </summary>
    public CharacterSaveData selectedCharData;

    /// <summary>
    /// One reward list per theme, kept index-aligned with themedRewardsThemes. It is rebuilt by
    /// SetupThemedPopup and indexed by currentThemeIndex.
    /// </summary>
    List<List<RewardObject>> themedRewardsList;
    [HideInInspector] public List<ThemeSelect> themedRewardsThemes;
    [HideInInspector] public int currentThemeIndex;

    [Header("New Indicators")]
    public NewItemsTracker newItemsTracker;

    [Header("Tutorial")]
    public RectTransform accessoriesCloseButton;
    public RectTransform accessoriesButtonRect;

    [Header("Rental")]
    public Text adButtonText;

    void Awake()
    {
        instance = this;
        // The persistent UI canvas renders through this scene's canvas camera.
        PersistentUI.instance.GetComponent<Canvas>().worldCamera = canvasCamera;
        playButtonButton = playButton.rectTransform.GetComponent<Button>();
        LoadingManager.instance.HideTitleAnimation();
    }

    void Start()
    {
        // A duration of 0 places the main camera at the zoomed-out view at once.
        CameraMovement.CameraTween(Camera.main, zoomedOutCam, 0);

        // Every menu is hidden first so that InitScreen shows only the ones the tutorial step
        // allows.
        SetupMenuStartPositions();
        InitScreen();
    }

    void SetupMenuStartPositions()
    {
        playButton.Hide(true);
        skinsTab.Hide(true);
        accessoriesTab.Hide(true);
        musicTab.Hide(true);
        customizePopup.Hide(true);
        trackPopup.Hide(true);
        rentalAdButton.SetActive(false);
        newItemsTracker.UpdateNewItemsList();
    }

    /// <summary>
    /// Shows the accessories tab in every case. The play button, skins tab, music tab and rental
    /// button appear only once the tutorial is complete. At CharacterSelectStart the pointer
    /// targets the accessories button after the tab's delay plus time, so it appears when the tab
    /// has finished moving in.
    /// </summary>
    public void InitScreen()
    {
        RenderSettings.fog = true;

        SetupSelectScreen();

        accessoriesTab.Show(false);

        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Complete)
        {
            if (AdsManager.instance.CheckAvailability("rental"))
                rentalAdButton.SetActive(true);

            playButton.Show(false);
            skinsTab.Show(false);
            musicTab.Show(false);
        }
        else if (SaveManager.instance.saveData.tutorialStep == TutorialStep.CharacterSelectStart)
            TutorialPointer.instance.PointAtRect(accessoriesButtonRect, false, accessoriesTab.time + accessoriesTab.delay);
    }

    /// <summary>
    /// Locked and unlocked characters get opposite layouts. A locked character greys the play icon,
    /// shows the buy text and hides all three tabs, and the hardware back action goes to the back
    /// button. An unlocked character routes back to play instead.
    /// </summary>
    public void SetupSelectScreen()
    {
        ColorManager.instance.SetFog(ColorManager.instance.characterSelectFog);

        character = CharacterManager.instance.currentCharacter;
        characterName.text = character.charName;
        playButton.icon.sprite = CharacterManager.instance.currentCharacterObject.icon;

        if (UnlocksManager.instance.CheckUnlocked(character.charId))
        {
            buyText.SetActive(false);
            playText.SetActive(true);
            playButton.icon.color = Color.white;
            accessoriesTab.gameObject.SetActive(true);
            musicTab.gameObject.SetActive(true);

            // The second check, with true, decides whether the skins tab is offered for this
            // character.
            if (UnlocksManager.instance.CheckUnlocked(character.charId, true))
            {
                skinsTab.gameObject.SetActive(true);
                skinsTab.icon.sprite = character.skin.icon;
            }
            else
                skinsTab.gameObject.SetActive(false);

            backButton.gameObject.SetActive(false);
            BackButtonHandler.instance.SetButton(playButtonButton);
        }
        else
        {
            buyText.SetActive(true);
            playText.SetActive(false);
            playButton.icon.color = Color.grey;
            accessoriesTab.gameObject.SetActive(false);
            skinsTab.gameObject.SetActive(false);
            musicTab.gameObject.SetActive(false);
            backButton.gameObject.SetActive(true);
            BackButtonHandler.instance.SetButton(backButton);
        }

        // Needs an entry in player_characters keyed by this character's id.
        selectedCharData = new CharacterSaveData(SaveManager.instance.saveData.player_characters[character.charId]);

        newItemsTracker.UpdateNewItemsList();

        ColorManager.instance.ChangeBackgroundColors();
    }

    public void OnPlayButton()
    {
        // Ignores presses while the platform is being dragged, so releasing a drag on the button
        // does not start a game.
        if (platformDrag.isDragging)
            return;

        if (UnlocksManager.instance.CheckUnlocked(character.charId))
        {
            // Pressing play at CharacterSelectEnd is the last tutorial step. It marks the tutorial
            // complete, reports it and fills the case prizes.
            if (SaveManager.instance.saveData.tutorialStep == TutorialStep.CharacterSelectEnd)
            {
                SaveManager.instance.saveData.tutorialStep = TutorialStep.Complete;
                AnalyticsManager.instance.TutorialStep(SaveManager.instance.saveData.tutorialStep);
                PinballCaseManager.instance.PopulateCasePrizes();
                TutorialPointer.instance.Hide();
            }

            SelectLeavingAnimation();
            // Stops the platform from spinning while the scene loads.
            CharacterPlatformHolder.canSpin = false;
            LoadingManager.instance.LoadScene("Main", true);
            // Playing a character clears its new-item mark.
            if (UnlocksManager.instance.newItems.Contains(CharacterManager.instance.currentCharacter.charId))
                UnlocksManager.instance.newItems.Remove(CharacterManager.instance.currentCharacter.charId);
            ReportEquipped();
            // Runs after the scene load has been requested.
            SaveCustomization();
        }
        else
        {
            // For a locked character, play opens the purchase popup with the camera zoomed in.
            CameraMovement.CameraTween(Camera.main, zoomedInCam, .25f);
            PurchasePopup.instance.Setup(character.charId, true);
        }
    }

    void SelectLeavingAnimation()
    {
        playButton.Hide(false);
        skinsTab.Hide(false);
        accessoriesTab.Hide(false);
        musicTab.Hide(false);
    }

    /// <summary>
    /// Commits the working entry to the save data, makes this character current, then writes the
    /// save.
    /// </summary>
    void SaveCustomization()
    {
        SaveManager.instance.saveData.player_characters[character.charId] = this.selectedCharData;
        CharacterManager.instance.SetCurrentCharacter(character.charId, true);
        SaveManager.instance.Save();
    }

    #region Customization Popup

    /// <summary>
    /// _state comes in as an int and is cast to the enum. A value other than the three handled
    /// states still shows the scrim, stops the spin and hides the arrows, but it opens no popup.
    /// The tab that opened a popup is hidden while that popup is up.
    /// </summary>
    public void OnTabSelected(int _state)
    {
        if (platformDrag.isDragging)
            return;

        currentState = (CustomSelectState)_state;
        customizeScrim.SetActive(true);

        CharacterPlatformHolder.canSpin = false;

        switch (currentState)
        {
            case CustomSelectState.Skins:
                customizePopup.Show(false);
                trackPopup.Hide(false);
                SetupThemedPopup();
                ShowThemedPopup();
                skinsTab.Hide(false);
                break;
            case CustomSelectState.Accessory:
                customizePopup.Show(false);
                trackPopup.Hide(false);
                SetupThemedPopup();
                ShowThemedPopup();
                accessoriesTab.Hide(false);
                break;
            case CustomSelectState.Track:
                trackPopup.Show(false);
                customizePopup.Hide(false);
                SetupTrackPopup();
                ShowTrackPopup();
                musicTab.Hide(false);
                break;
        }

        SetArrowsVisibility(false);
    }

    /// <summary>
    /// One toggle is built per track. Switch-off is allowed while the toggles are created and set,
    /// then turned off so the player cannot leave every track deselected.
    /// </summary>
    public void SetupTrackPopup()
    {
        trackSelectParent.KillTheChildren();
        trackSelectParent.GetComponent<ToggleGroup>().allowSwitchOff = true;

        for (int i = 0; i < UnlocksManager.instance.tracks.Count; i++)
        {
            ItemTogglePrefab newPrefab = Instantiate(itemSelectPrefab, trackSelectParent, false);
            newPrefab.Setup(UnlocksManager.instance.tracks[i].unlockId, UnlocksManager.instance.tracks[i].icon);
        }

        trackSelectParent.GetComponent<ToggleGroup>().allowSwitchOff = false;
    }

    /// <summary>
    /// Groups the skins or accessories by theme. The inner break adds a reward once per theme even
    /// if it lists that theme twice, but a reward with several themes goes into several groups.
    /// Skins of every character are grouped here; OnChangeTheme filters them to the current one.
    /// </summary>
    public void SetupThemedPopup()
    {
        themeSelectParent.KillTheChildren();
        itemSelectParent.KillTheChildren();

        themedRewardsList = new List<List<RewardObject>>();
        for (int i = 0; i < themes.Count; i++)
        {
            themedRewardsList.Add(new List<RewardObject>());
        }
        themedRewardsThemes = new List<ThemeSelect>(themes);

        switch (currentState)
        {
            case CustomSelectState.Skins:
                for (int i = 0; i < themes.Count; i++)
                {
                    for (int j = 0; j < UnlocksManager.instance.skins.Count; j++)
                    {
                        for (int k = 0; k < UnlocksManager.instance.skins[j].themes.Count; k++)
                        {
                            if (themes[i].theme == UnlocksManager.instance.skins[j].themes[k])
                            {
                                themedRewardsList[i].Add(UnlocksManager.instance.skins[j]);
                                break;
                            }
                        }
                    }
                }
                break;
            case CustomSelectState.Accessory:
                for (int i = 0; i < themes.Count; i++)
                {
                    for (int j = 0; j < UnlocksManager.instance.accessories.Count; j++)
                    {
                        for (int k = 0; k < UnlocksManager.instance.accessories[j].themes.Count; k++)
                        {
                            if (themes[i].theme == UnlocksManager.instance.accessories[j].themes[k])
                            {
                                themedRewardsList[i].Add(UnlocksManager.instance.accessories[j]);
                                break;
                            }
                        }
                    }
                }
                break;
        }

        // The loop walks backwards so RemoveAt does not shift entries that are still unchecked.
        // After this, theme button indexes refer to non-empty groups only; themedRewardsThemes
        // drops the same entries, so it holds the theme of each group left.
        for (int j = themedRewardsList.Count - 1; j >= 0; j--)
        {
            if (themedRewardsList[j].Count == 0)
            {
                themedRewardsList.RemoveAt(j);
                themedRewardsThemes.RemoveAt(j);
            }
        }

        for (int i = 0; i < themedRewardsList.Count; i++)
        {
            // Sorts each group by tier, then by the first entry of rewardName. Two rewards of tier
            // 1 named "Bear" and "Cat" come out Bear then Cat, after any tier 0 rewards.
            themedRewardsList[i] = themedRewardsList[i].OrderBy(reward => (int)reward.tier).ThenBy(reward => reward.rewardName[0]).ToList();
        }

        int count = themedRewardsList.Count;

        // During the customization tutorial only one theme button is created, so only the first
        // group can be reached.
        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.CharacterSelectStart || SaveManager.instance.saveData.tutorialStep == TutorialStep.CharacterSelectEnd)
        {
            TutorialPointer.instance.PointAtRect(accessoriesCloseButton, true, accessoriesTab.delay + accessoriesTab.time);
            count = 1;
        }

        for (int i = 0; i < count; i++)
        {
            ThemeButtonPrefab newPrefab = Instantiate(themeSelectPrefab, themeSelectParent, false);
            newPrefab.Setup(i);
        }

        // Opens the first remaining group, which needs at least one theme with rewards.
        OnChangeTheme(0);
    }

    /// <summary>
    /// _theme indexes the filtered group lists, matching the index each theme button got from
    /// Setup. Only the title text for the current language stays enabled.
    /// </summary>
    public void OnChangeTheme(int _theme)
    {
        currentThemeIndex = _theme;

        itemSelectParent.KillTheChildren();

        int languageIndex = (int)LanguageController.language;
        for (int i = 0; i < titleTexts.Count; i++)
        {
            if (i != languageIndex)
                titleTexts[i].enabled = false;
            else
                titleTexts[i].enabled = true;
        }

        // Arabic gets ArabicFixer shaping, and its theme name and title are placed in the
        // opposite order.
        if (languageIndex == (int)Language.Arabic)
            titleTexts[(int)currentState].text.text = " <size=32>: " + ArabicSupport.ArabicFixer.Fix(themedRewardsThemes[currentThemeIndex].themeName[languageIndex], true, true) + "</size>" + ArabicSupport.ArabicFixer.Fix(titleTexts[(int)currentState].languageText[languageIndex], true, true);
        else
            titleTexts[(int)currentState].text.text = titleTexts[(int)currentState].languageText[languageIndex] + " <size=32>: " + themedRewardsThemes[currentThemeIndex].themeName[languageIndex] + "</size>";

        // Cells keep the same share of the canvas height. A canvas 2400 units tall gives 200 *
        // 2400 / 1920 = 250, so cells are 250 by 250.
        float _referenceHeight = 200;
        float _newReference = _referenceHeight * (masterCanvas.sizeDelta.y / heightReference);
        itemSelectParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(_newReference, _newReference);

        // Switch-off stays allowed until a toggle that is on has been created. If the selected
        // item is not in this group, none has to be on.
        itemSelectParent.GetComponent<ToggleGroup>().allowSwitchOff = true;
        for (int i = 0; i < themedRewardsList[currentThemeIndex].Count; i++)
        {
            if (currentState == CustomSelectState.Skins) // Only show character specific skins
            {
                if (CharacterManager.instance.currentCharacter.charId != ((SkinRewardObject)themedRewardsList[currentThemeIndex][i]).character.unlockId)
                    continue;
            }

            ItemTogglePrefab newPrefab = Instantiate(itemSelectPrefab, itemSelectParent, false);
            newPrefab.Setup(themedRewardsList[currentThemeIndex][i].unlockId, themedRewardsList[currentThemeIndex][i].icon);
            if (newPrefab.toggle.isOn && itemSelectParent.GetComponent<ToggleGroup>().allowSwitchOff)
                itemSelectParent.GetComponent<ToggleGroup>().allowSwitchOff = false;
        }
        // 1 puts the vertical scroll at the top.
        itemSelectScroll.verticalScrollbar.value = 1;
        // Scrolling turns on only after the tutorial and when the group holds more than 8 rewards.
        // The count is of the whole group, taken before the per-character skin filter.
        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Complete && themedRewardsList[currentThemeIndex].Count > 8)
        {
            itemSelectScroll.enabled = true;
            itemSelectScrollBar.gameObject.SetActive(true);
        }
        else
        {
            itemSelectScroll.enabled = false;
            itemSelectScrollBar.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called by a toggle when it turns on. A locked item is still previewed on the rig or played
    /// as the song, but it is neither written to selectedCharData nor equipped. The casts expect
    /// the reward's type to match currentState.
    /// </summary>
    public void OnChangeItem(string _unlockId)
    {
        RewardObject reward = UnlocksManager.instance.GetUnlockWithID(_unlockId);
        switch (currentState)
        {
            case CustomSelectState.Skins:
                if (UnlocksManager.instance.CheckUnlocked(reward))
                    selectedCharData.character_skin = _unlockId;
                SkinRewardObject _skin = (SkinRewardObject)reward;
                platformHolder.GetCurrentCharacterRig().SetSkin(_skin);
                skinsTab.icon.sprite = _skin.icon;
                break;
            case CustomSelectState.Accessory:
                if (UnlocksManager.instance.CheckUnlocked(reward))
                    selectedCharData.character_accessory = _unlockId;
                AccessoryRewardObject _reward = (AccessoryRewardObject)reward;
                platformHolder.GetCurrentCharacterRig().SetAccessory(_reward);
                break;
            case CustomSelectState.Track:
                if (UnlocksManager.instance.CheckUnlocked(reward))
                    selectedCharData.character_track = _unlockId;
                TrackRewardObject _track = (TrackRewardObject)reward;
                RhythmManager.instance.ChangeSong(_track, false);
                break;
        }

        // After any pick, a selection must always stay on.
        itemSelectParent.GetComponent<ToggleGroup>().allowSwitchOff = false;

        if (UnlocksManager.instance.CheckUnlocked(reward))
            CharacterManager.instance.EquipRewardToCharacter(character.charId, reward);

        // The first item picked during the tutorial moves it to CharacterSelectEnd and points at
        // the popup's close button.
        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.CharacterSelectStart)
        {
            SaveManager.instance.saveData.tutorialStep = TutorialStep.CharacterSelectEnd;
            TutorialPointer.instance.PointAtRect(accessoriesCloseButton, true, 0);
        }

        if (UnlocksManager.instance.newItems.Contains(_unlockId))
            UnlocksManager.instance.newItems.Remove(_unlockId);
        newItemsTracker.UpdateNewItemsList();
    }

    /// <summary>
    /// The same flow, but the rig and the equip target are looked up by _characterId. The choice is
    /// still written into selectedCharData, which belongs to the character shown on the screen.
    /// </summary>
    public void OnChangeItem(string _unlockId, string _characterId)
    {
        RewardObject reward = UnlocksManager.instance.GetUnlockWithID(_unlockId);
        CharacterRig _rig = platformHolder.GetCharacterRig(UnlocksManager.instance.GetUnlockWithID(_characterId) as CharacterRewardObject);
        switch (currentState)
        {
            case CustomSelectState.Skins:
                if (UnlocksManager.instance.CheckUnlocked(reward))
                    selectedCharData.character_skin = _unlockId;
                SkinRewardObject _skin = (SkinRewardObject)reward;
                _rig.SetSkin(_skin);
                skinsTab.icon.sprite = _skin.icon;
                break;
            case CustomSelectState.Accessory:
                if (UnlocksManager.instance.CheckUnlocked(reward))
                    selectedCharData.character_accessory = _unlockId;
                AccessoryRewardObject _reward = (AccessoryRewardObject)reward;
                _rig.SetAccessory(_reward);
                break;
            case CustomSelectState.Track:
                if (UnlocksManager.instance.CheckUnlocked(reward))
                    selectedCharData.character_track = _unlockId;
                TrackRewardObject _track = (TrackRewardObject)reward;
                RhythmManager.instance.ChangeSong(_track, false);
                break;
        }

        itemSelectParent.GetComponent<ToggleGroup>().allowSwitchOff = false;

        if (UnlocksManager.instance.CheckUnlocked(reward))
            CharacterManager.instance.EquipRewardToCharacter(_characterId, reward);

        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.CharacterSelectStart)
        {
            SaveManager.instance.saveData.tutorialStep = TutorialStep.CharacterSelectEnd;
            TutorialPointer.instance.PointAtRect(accessoriesCloseButton, true, 0);
        }

        if (UnlocksManager.instance.newItems.Contains(_unlockId))
            UnlocksManager.instance.newItems.Remove(_unlockId);
        newItemsTracker.UpdateNewItemsList();
    }

    void ShowThemedPopup()
    {
        // Both popups zoom the camera in over 0.25 seconds, and the back action closes the popup.
        CameraMovement.CameraTween(Camera.main, zoomedInCam, .25f);

        customizePopup.Show(false);
        BackButtonHandler.instance.SetButton(generalPopupCloseButton);
    }

    void ShowTrackPopup()
    {
        CameraMovement.CameraTween(Camera.main, zoomedInCam, .25f);

        trackPopup.Show(false);
        BackButtonHandler.instance.SetButton(generalPopupCloseButton);
    }

    /// <summary>
    /// Closing a popup restores the screen for the current tutorial step. At CharacterSelectStart
    /// only the accessories tab returns, and at CharacterSelectEnd the play button returns as well.
    /// Complete and any other step bring back every tab, the play button, the platform arrows and,
    /// if an ad is ready, the rental button. The pointer is then aimed at the next control, the
    /// camera zooms out and spinning resumes.
    /// </summary>
    public void OnClosePopup()
    {
        customizeScrim.SetActive(false);

        customizePopup.Hide(false);
        trackPopup.Hide(false);
        switch (SaveManager.instance.saveData.tutorialStep)
        {
            case TutorialStep.CharacterSelectStart:
                rentalAdButton.SetActive(false);
                accessoriesTab.Show(false);
                break;
            case TutorialStep.CharacterSelectEnd:
                rentalAdButton.SetActive(false);
                accessoriesTab.Show(false);
                playButton.Show(false);
                break;
            case TutorialStep.Complete:
            default:
                if (AdsManager.instance.CheckAvailability("rental"))
                    rentalAdButton.SetActive(true);
                else
                    rentalAdButton.SetActive(false);
                skinsTab.Show(false);
                accessoriesTab.Show(false);
                musicTab.Show(false);
                playButton.Show(false);
                SetArrowsVisibility(true);
                break;
        }
        switch (SaveManager.instance.saveData.tutorialStep)
        {
            case TutorialStep.CharacterSelectStart:
                TutorialPointer.instance.PointAtRect(accessoriesButtonRect, false, accessoriesTab.time + accessoriesTab.delay);
                break;
            case TutorialStep.CharacterSelectEnd:
                TutorialPointer.instance.PointAtRect(playButton.rectTransform, false, playButton.time + playButton.delay);
                break;
        }
        CameraMovement.CameraTween(Camera.main, zoomedOutCam, .25f);
        BackButtonHandler.instance.SetButton(playButtonButton);
        CharacterPlatformHolder.canSpin = true;
    }

    #endregion

    /// <summary>
    /// Snaps the platform back to the character saved as selected, matched by unlock id.
    /// </summary>
    public void LockedCharacterBack()
    {
        platformHolder.SnapTo(UnlocksManager.instance.characters.Find(reward => reward.unlockId == SaveManager.instance.saveData.player_characterSelected));
    }

    /// <summary>
    /// Sends four equip events for the current character: its name and the first rewardName entry
    /// of its skin, accessory and track.
    /// </summary>
    void ReportEquipped()
    {
        Character _char = CharacterManager.instance.currentCharacter;
        AnalyticsManager.instance.Equip(_char.charName, "Character Select");
        AnalyticsManager.instance.Equip(_char.skin.rewardName[0], "Character Select");
        AnalyticsManager.instance.Equip(_char.accessory.rewardName[0], "Character Select");
        AnalyticsManager.instance.Equip(_char.track.rewardName[0], "Character Select");
    }

    #region Utility functions

    void SetArrowsVisibility(bool visible)
    {
        for (int i = 0; i < platformArrows.Count; i++)
            platformArrows[i].SetActive(visible);
        // After arrows are shown, the platform holder gets to adjust its vertical arrows.
        if (visible)
            platformHolder.SetVerticalPlatformArrows();
    }

    #endregion

    #region Rental

    /// <summary>
    /// The ad's result goes to WheelAdCallback.
    /// </summary>
    public void WatchRentalAd()
    {
        ShowOptions so = new ShowOptions();
        so.resultCallback = WheelAdCallback;
        AdsManager.instance.ShowAd(so, "rental");
    }

    void WheelAdCallback(ShowResult result)
    {
        // Finished and Skipped both open the rental wheel; only Failed shows an error on the
        // button. In every case the mini load stops, audio is unmuted and the result is reported.
        LoadingManager.instance.StopMiniLoad();
        switch (result)
        {
            case ShowResult.Finished:
            case ShowResult.Skipped:
                BonusManager.instance.ShowWheelPanel(WheelType.Rentals);
                break;
            case ShowResult.Failed:
                adButtonText.text = "Failed Load";
                break;
        }
        AudioManager.instance.ToggleMuteBGMAudio(false);
        AudioManager.instance.ToggleMuteSFXAudio(false);
        AnalyticsManager.instance.EndAd(result);
    }

    #endregion
}
