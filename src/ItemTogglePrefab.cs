/*
 * Drives one item toggle in a customization grid. Setup reads CharacterSelect.instance to join the
 * matching ToggleGroup and to start on if the item is the saved choice for the open popup. It also
 * sets the new and locked badges and the rarity colour. A toggle turning on forwards its unlock id
 * to CharacterSelect.OnChangeItem. Locked items ignore toggling; OnPurchase opens the purchase
 * popup, and Unlock lifts the lock and selects the item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTogglePrefab : MonoBehaviour
{
    public RectTransform rectTransform;
    public Toggle toggle;
    public Image icon;
    public Image rarityIndicator;
    public Animator rarityIndicatorAnimator;
    public Image newIndicator;
    public Image selected;
    public Image unselected;
    public Image locked;
    /// <summary>
    /// Set in Setup and cleared by Unlock. While true, OnValueChanged does nothing.
    /// </summary>
    bool isLocked;

    public string unlockId;

    public void Setup(string _unlockId, Sprite _icon)
    {
        unlockId = _unlockId;
        // Restores unit scale after the item is created under a layout parent.
        rectTransform.localScale = Vector3.one;
        switch (CharacterSelect.instance.currentState)
        {
            case CustomSelectState.Skins:
                toggle.group = CharacterSelect.instance.itemSelectParent.GetComponent<ToggleGroup>();
                toggle.isOn = unlockId == CharacterSelect.instance.selectedCharData.character_skin;
                unselected.gameObject.SetActive(unlockId != CharacterSelect.instance.selectedCharData.character_skin);
                rarityIndicatorAnimator.enabled = unlockId == CharacterSelect.instance.selectedCharData.character_skin;
                break;
            case CustomSelectState.Accessory:
                toggle.group = CharacterSelect.instance.itemSelectParent.GetComponent<ToggleGroup>();
                toggle.isOn = unlockId == CharacterSelect.instance.selectedCharData.character_accessory;
                unselected.gameObject.SetActive(unlockId != CharacterSelect.instance.selectedCharData.character_accessory);
                rarityIndicatorAnimator.enabled = unlockId == CharacterSelect.instance.selectedCharData.character_accessory;
                break;
            case CustomSelectState.Track:
                toggle.group = CharacterSelect.instance.trackSelectParent.GetComponent<ToggleGroup>();
                toggle.isOn = unlockId == CharacterSelect.instance.selectedCharData.character_track;
                unselected.gameObject.SetActive(unlockId != CharacterSelect.instance.selectedCharData.character_track);
                rarityIndicatorAnimator.enabled = unlockId == CharacterSelect.instance.selectedCharData.character_track;
                break;
        }
        icon.sprite = _icon;

        if (UnlocksManager.instance.newItems.Contains(unlockId))
        {
            newIndicator.gameObject.SetActive(true);
            if (SaveManager.instance.saveData.tutorialStep == TutorialStep.CharacterSelectStart)
                TutorialPointer.instance.PointAtRect(rectTransform, false, .4f);
        }
        else
            newIndicator.gameObject.SetActive(false);

        isLocked = !UnlocksManager.instance.CheckUnlocked(unlockId);
        locked.gameObject.SetActive(isLocked);
        // The rarity animation runs only on an item that is both selected and unlocked.
        rarityIndicatorAnimator.enabled = rarityIndicatorAnimator.enabled && !isLocked;

        RewardObject _reward = UnlocksManager.instance.GetUnlockWithID(_unlockId);
        int tier = (int)_reward.tier;
        // The tier's integer value indexes rarityColors, so that array needs an entry for every
        // tier.
        rarityIndicator.color = ColorManager.instance.rarityColors[tier];
    }

    public void Unlock()
    {
        isLocked = false;
        locked.gameObject.SetActive(isLocked);
        toggle.isOn = true;
        unselected.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the toggle that turns on saves, clears its new badge and notifies the screen. The one
    /// turning off just updates its visuals.
    /// </summary>
    public void OnValueChanged()
    {
        if (!isLocked)
        {
            unselected.gameObject.SetActive(!toggle.isOn);
            rarityIndicatorAnimator.enabled = toggle.isOn;
            if (toggle.isOn)
            {
                SaveManager.instance.Save();
                newIndicator.gameObject.SetActive(false);
                CharacterSelect.instance.OnChangeItem(unlockId);
            }
        }
    }

    public void OnPurchase()
    {
        // Purchases open only after the tutorial is complete.
        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Complete)
            PurchasePopup.instance.Setup(unlockId, true);
    }
}
