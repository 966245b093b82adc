/*
 * Marks which customization tabs have new items. It walks UnlocksManager's new-item ids and
 * collects the distinct reward types among them, counting skins only when they belong to the
 * current character. It then switches the badge images on or off from that set. CharacterSelect
 * calls it when the screen is set up and after each item pick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewItemsTracker : MonoBehaviour
{
    public Image musicTab;
    public Image accessoriesTab;
    public Image characterSelectButton;

    [Header("Skins")]
    public Image skins;
    public Image accessories;

    public List<RewardType> newRewardTypes;

    public void UpdateNewItemsList()
    {
        // Rebuilt from nothing on every call, with each reward type at most once.
        newRewardTypes = new List<RewardType>();
        for (int i = 0; i < UnlocksManager.instance.newItems.Count; i++)
        {
            RewardObject reward = UnlocksManager.instance.GetUnlockWithID(UnlocksManager.instance.newItems[i]);
            if (!newRewardTypes.Contains(reward.rewardType))
            {
                if (reward.rewardType == RewardType.Skin)
                {
                    if (((SkinRewardObject)reward).character.unlockId == CharacterManager.instance.currentCharacter.charId)
                        newRewardTypes.Add(UnlocksManager.instance.GetUnlockWithID(UnlocksManager.instance.newItems[i]).rewardType);
                }
                else
                    newRewardTypes.Add(UnlocksManager.instance.GetUnlockWithID(UnlocksManager.instance.newItems[i]).rewardType);
            }
        }

        if (newRewardTypes.Count > 0)
        {
            // The character badge shows only if the current character's own id is among the new
            // items.
            characterSelectButton.gameObject.SetActive(false);

            if (newRewardTypes.Contains(RewardType.Character))
            {
                for (int i = 0; i < UnlocksManager.instance.newItems.Count; i++)
                {
                    if (UnlocksManager.instance.newItems[i] == CharacterManager.instance.currentCharacter.charId)
                    {
                        characterSelectButton.gameObject.SetActive(true);
                        break;
                    }
                }
            }
            // The accessories tab badge covers both skins and accessories, and each of the two
            // also has its own badge.
            if (newRewardTypes.Contains(RewardType.Accessory) || newRewardTypes.Contains(RewardType.Skin))
            {
                accessoriesTab.gameObject.SetActive(true);
                if (newRewardTypes.Contains(RewardType.Skin))
                    skins.gameObject.SetActive(true);
                else
                    skins.gameObject.SetActive(false);
                if (newRewardTypes.Contains(RewardType.Accessory))
                    accessories.gameObject.SetActive(true);
                else
                    accessories.gameObject.SetActive(false);
            }
            else
            {
                accessoriesTab.gameObject.SetActive(false);
                skins.gameObject.SetActive(false);
                accessories.gameObject.SetActive(false);
            }

            if (newRewardTypes.Contains(RewardType.Track))
                musicTab.gameObject.SetActive(true);
            else
                musicTab.gameObject.SetActive(false);
        }
        else
        {
            // With no new items, every badge is hidden.
            musicTab.gameObject.SetActive(false);
            accessoriesTab.gameObject.SetActive(false);
            characterSelectButton.gameObject.SetActive(false);
            skins.gameObject.SetActive(false);
            accessories.gameObject.SetActive(false);
        }
    }
}
