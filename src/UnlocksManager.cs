/*
 * Tracks which characters, tracks, skins, accessories and bundles the player owns, as a singleton
 * that persists across scenes. Reset binds unlocksDictionary, newItems and, when present,
 * bundlesDictionary to the collections held in SaveManager's saveData, so Unlock writes straight
 * into the save. An empty unlock map is first seeded from the inspector lists. BundlesSetup then
 * picks the bundle on offer, and saveData validates itself against the lists. CheckUnlocked
 * answers ownership, counting currentRental as owned unless excludeRental is set, and the Get
 * methods filter the four inspector lists through it. ClearRental walks the saved characters and
 * puts equipped items that are not really owned back to their defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UnlocksManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys itself.
    /// </summary>
    public static UnlocksManager instance;

    [Header("Unlockables")]
    public List<CharacterRewardObject> characters;
    public List<TrackRewardObject> tracks;
    public List<SkinRewardObject> skins;
    public List<AccessoryRewardObject> accessories;
    public List<BundleObject> bundles;
    public List<CoinRewardObject> coins;

    /// <summary>
    /// Keyed by unlockId, where a false value means the item is known but not owned. After Reset it
    /// refers to saveData.player_unlocks.
    /// </summary>
    private Dictionary<string, bool> unlocksDictionary;
    /// <summary>
    /// Keyed by bundle unlockId. True marks a bundle that is bought or already complete, and false
    /// marks one that has been offered.
    /// </summary>
    private Dictionary<string, bool> bundlesDictionary;

    public List<string> newItems;
    /// <summary>
    /// While set, CheckUnlocked reports this item as owned unless excludeRental is true. The match
    /// is by reference for reward objects and by unlockId for id strings.
    /// </summary>
    public RewardObject currentRental;
    /// <summary>
    /// The bundle on offer, chosen by BundlesSetup; it stays null when no bundle is picked.
    /// </summary>
    public BundleObject currentBundle;

    public void Awake()
    {
        // Only the first instance survives scene loads. Duplicates are destroyed and return before
        // Reset, so they never rebind the save data.
        if (!instance)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        // SaveManager.instance and its saveData must already exist here, because Reset reads them
        // immediately.
        Reset();
    }
    public void ClearRental()
    {
        // Walks every character present in the save, including ones the player never owned, and
        // looks up each reward asset by key.
        foreach(KeyValuePair<string, CharacterSaveData> character in SaveManager.instance.saveData.player_characters)
        {
            // List.Find returns null when a saved key has no matching asset in characters.
            CharacterRewardObject data = instance.characters.Find((CharacterRewardObject reward) => { return reward.unlockId == character.Key; });

            // excludeRental is true throughout this method, so only real ownership counts.
            if(CheckUnlocked(data,true))
            {
                // For an owned character, only the first non-owned slot in the order accessory,
                // skin, track is reset per call, because the branches are chained with else.
                if (!CheckUnlocked(character.Value.character_accessory,true))
                {
                    character.Value.character_accessory = data.defaultAccessory.unlockId;
                    if (CharacterSelect.instance)
                    {
                        CharacterSelect.instance.OnChangeItem(data.defaultAccessory.unlockId, data.unlockId);
                    }
                }
                else if (!CheckUnlocked(character.Value.character_skin,true))
                {
                    character.Value.character_skin = data.defaultSkin.unlockId;
                    if (CharacterSelect.instance)
                    {
                        CharacterSelect.instance.OnChangeItem(data.defaultSkin.unlockId, data.unlockId);
                    }
                }
                else if (!CheckUnlocked(character.Value.character_track,true))
                {
                    character.Value.character_track = data.defaultTrack.unlockId;
                    if (CharacterSelect.instance)
                    {
                        CharacterSelect.instance.OnChangeItem(data.defaultTrack.unlockId, data.unlockId);
                    }
                }
            }
            else
            {
                // For a character that is not really owned, its rig is shown as locked, it is
                // swapped out if it is the active character, and every slot that differs from its
                // default goes back to the default.
                if (CharacterSelect.instance)
                {
                    CharacterSelect.instance.platformHolder.GetCharacterRig(data).ShowUnlockedVisuals(false);
                }
                // Matches by comparing the first rewardName entry with the active character's
                // charName.
                if (data.rewardName[0] == CharacterManager.instance.currentCharacter.charName)
                {
                    CharacterManager.instance.SetCurrentCharacter(0, 0, true);
                }
                if (character.Value.character_accessory != data.defaultAccessory.unlockId)
                {
                    if (CharacterSelect.instance)
                    {
                        CharacterSelect.instance.OnChangeItem(data.defaultAccessory.unlockId, data.unlockId);
                    }
                    character.Value.character_accessory = data.defaultAccessory.unlockId;
                }
                if (character.Value.character_skin != data.defaultSkin.unlockId)
                {
                    if (CharacterSelect.instance)
                    {
                        CharacterSelect.instance.OnChangeItem(data.defaultSkin.unlockId, data.unlockId);
                    }
                    character.Value.character_skin = data.defaultSkin.unlockId;
                }
                if (character.Value.character_track != data.defaultTrack.unlockId)
                {
                    if (CharacterSelect.instance)
                    {
                        CharacterSelect.instance.OnChangeItem(data.defaultTrack.unlockId, data.unlockId);
                    }
                    character.Value.character_track = data.defaultTrack.unlockId;
                }
            }
        }
        // This check does not set excludeRental, so a rented selected character keeps its place;
        // otherwise the selection falls back to a hard-coded id.
        if (!CheckUnlocked(SaveManager.instance.saveData.player_characterSelected))
        {
            SaveManager.instance.saveData.player_characterSelected = "C_000000";
        }
    }
    private void InitialLoad()
    {
        // Each item starts as owned only if its tier is Free. Dictionary.Add throws on a repeated
        // key, so unlockIds must be unique across all four lists. Coins and bundles are not
        // seeded.
        for (int i = 0; i < characters.Count; i++)
        {
            unlocksDictionary.Add(characters[i].unlockId, characters[i].tier == RewardTier.Free);
        }
        for (int i = 0; i < tracks.Count; i++)
        {
            unlocksDictionary.Add(tracks[i].unlockId, tracks[i].tier == RewardTier.Free);
        }
        for (int i = 0; i < skins.Count; i++)
        {
            unlocksDictionary.Add(skins[i].unlockId, skins[i].tier == RewardTier.Free);
        }
        for (int i = 0; i < accessories.Count; i++)
        {
            unlocksDictionary.Add(accessories[i].unlockId, accessories[i].tier == RewardTier.Free);
        }
    }
    private void BundlesSetup()
    {
        // In the first week after first open, bundles[0] is offered while its entry is missing or
        // false. For example, if the game was first opened 3 days ago and the bundle was not
        // bought, it becomes currentBundle and gets a false entry; the pick time is stamped only
        // if the saved id pointed at another bundle.
        if(DateTime.Now < SaveManager.instance.saveData.player_first_open.AddDays(7))
        {
            if(!SaveManager.instance.saveData.player_bundles.ContainsKey(bundles[0].unlockId)||
                !SaveManager.instance.saveData.player_bundles[bundles[0].unlockId])
            {
                currentBundle = bundles[0];
                if (!SaveManager.instance.saveData.player_bundles.ContainsKey(bundles[0].unlockId))
                {
                    SaveManager.instance.saveData.player_bundles.Add(bundles[0].unlockId, false);
                }
                if(SaveManager.instance.saveData.currentBundleID != bundles[0].unlockId)
                {
                    SaveManager.instance.saveData.currentBundleID = currentBundle.unlockId;
                    SaveManager.instance.saveData.lastBundlePicked = DateTime.Now;
                }
            }
        }
        else if(DateTime.Now > SaveManager.instance.saveData.lastBundlePicked.AddDays(7))
        {
            // After the first week, a new bundle is picked only when more than 7 days have passed
            // since the last pick. Inside that window neither branch runs, and the saved id is
            // restored below.
            currentBundle = null;
            SaveManager.instance.saveData.currentBundleID = string.Empty;
            for (int i = 1; i < bundles.Count; i++)
            {
                // Fully owned bundles are marked true and skipped. A bundle with no entry yet
                // counts as 0 owned in CheckUnlocked (which logs an error), so it falls into the
                // else branch.
                if (CheckUnlocked(bundles[i]) == bundles[i].bundle.Count)
                {
                    if(!bundlesDictionary.ContainsKey(bundles[i].unlockId))
                    {
                        bundlesDictionary.Add(bundles[i].unlockId, true);
                    }
                    continue;
                }
                else
                {
                    // The first unfinished bundle not seen before is offered, recorded as false
                    // and stamped. Bundles already in the dictionary are not offered again by this
                    // loop.
                    if (!bundlesDictionary.ContainsKey(bundles[i].unlockId))
                    {
                        currentBundle = bundles[i];
                        bundlesDictionary.Add(bundles[i].unlockId, false);
                        SaveManager.instance.saveData.currentBundleID = currentBundle.unlockId;
                        SaveManager.instance.saveData.lastBundlePicked = DateTime.Now;
                        break;
                    }
                }
            }
            if (currentBundle == null)
            {
                int mostComplete = 0;
                int mostCompleteIndex = 0;
                for (int i = 1; i < bundles.Count; i++)
                {
                    if (CheckUnlocked(bundles[i]) - bundles[i].bundle.Count > mostComplete)
                    {
                        mostComplete = CheckUnlocked(bundles[i]) - bundles[i].bundle.Count;
                        mostCompleteIndex = i;
                    }
                }
                if(mostComplete>0)
                {
                    currentBundle = bundles[mostCompleteIndex];
                }
            }
        }
        // Resolves currentBundle from the saved id, which restores the earlier pick between
        // rotations. For example, if the game was first opened 10 days ago and the last pick was 3
        // days ago, no branch above runs and this loop alone sets currentBundle.
        if(currentBundle!=null||SaveManager.instance.saveData.currentBundleID!=string.Empty)
        {
            for (int i = 0; i < bundles.Count; i++)
            {
                if(bundles[i].unlockId==SaveManager.instance.saveData.currentBundleID)
                {
                    currentBundle = bundles[i];
                    break;
                }
            }
        }
    }
    public void Reset()
    {
        // These are the save's own collections, not copies, so later Add calls and assignments
        // write directly into saveData.
        unlocksDictionary = SaveManager.instance.saveData.player_unlocks;
        newItems = SaveManager.instance.saveData.player_newItems;

        // An empty map means a fresh save, so the defaults are seeded before anything reads them.
        if (unlocksDictionary.Count == 0)
        {
            InitialLoad();
        }
        bundlesDictionary = SaveManager.instance.saveData.player_bundles;
        // When the save has no bundle map, a fresh dictionary held only by this field is used.
        if(bundlesDictionary==null)
        {
            bundlesDictionary = new Dictionary<string, bool>();
        }

        // Runs after both maps are bound, because it reads and writes them, and before validation.
        BundlesSetup();

        // Validation runs last, so saveData is checked against the complete inspector lists.
        SaveManager.instance.saveData.ValidateCharacters(characters);
        SaveManager.instance.saveData.ValidateTracks(tracks);
        SaveManager.instance.saveData.ValidateSkins(skins);
        SaveManager.instance.saveData.ValidateAccessories(accessories);

        SaveManager.instance.saveData.ValidateFree(GetAllRewards());
    }
    public void Unlock(RewardObject _unlockable)
    {
        // Both branches mark the id as owned and append it to newItems; an unknown id is simply
        // added.
        if (unlocksDictionary.ContainsKey(_unlockable.unlockId))
        {
            unlocksDictionary[_unlockable.unlockId] = true;
            newItems.Add(_unlockable.unlockId);
        }
        else
        {
            unlocksDictionary.Add(_unlockable.unlockId, true);
            newItems.Add(_unlockable.unlockId);
        }

        // A character unlock updates the Collector achievement with the unlocked count / 10 as a
        // percentage: 4 unlocked gives 40, and 10 or more gives 100. The count uses CheckUnlocked
        // without excludeRental, so a rented character is included.
        if(_unlockable.rewardType == RewardType.Character)
        {
            int unlockedCount = 0;
            for(int i=0;i<instance.characters.Count;i++)
            {
                if (instance.CheckUnlocked(instance.characters[i].unlockId))
                {
                    unlockedCount++;
                }
            }
            if (unlockedCount >= 10)
            {
                SocialManager.instance.ReportAchievement(SocialManager.Achievements.Collector, 100);
            }
            else if(unlockedCount>0)
            {
                SocialManager.instance.ReportAchievement(SocialManager.Achievements.Collector, (unlockedCount/10f*100));
            }
        }
    }
    /// <summary>
    /// Marks a bundle as bought. Only the bundle map changes; the items in the bundle are not
    /// unlocked here.
    /// </summary>
    public void Unlock(BundleObject _bundle)
    {
        if(bundlesDictionary.ContainsKey(_bundle.unlockId))
        {
            bundlesDictionary[_bundle.unlockId] = true;
        }
        else
        {
            bundlesDictionary.Add(_bundle.unlockId, true);
        }
    }
    /// <summary>
    /// Returns true for the current rental unless excludeRental is set, and otherwise returns the
    /// stored flag. An id missing from the map logs an error and returns false.
    /// </summary>
    public bool CheckUnlocked(RewardObject _unlockable, bool excludeRental = false)
    {
        if(currentRental!=null)
        {
            if(currentRental==_unlockable && !excludeRental)
            {
                return true;
            }
        }
        if (unlocksDictionary.ContainsKey(_unlockable.unlockId))
        {
            return unlocksDictionary[_unlockable.unlockId];
        }
        else
        {
            Debug.LogError("Unlockable '" + _unlockable + "' does not have any save data.");
        }

        return false;
    }
    /// <summary>
    /// Works like the object overload but matches the rental by its unlockId string.
    /// </summary>
    public bool CheckUnlocked(string _unlockId, bool excludeRental = false)
    {
        if (currentRental != null)
        {
            if (currentRental.unlockId == _unlockId && !excludeRental)
            {
                return true;
            }
        }
        if (unlocksDictionary.ContainsKey(_unlockId))
        {
            return unlocksDictionary[_unlockId];
        }
        else
        {
            Debug.LogError("Unlockable with id '" + _unlockId + "' does not have any save data.");
        }

        return false;
    }
    /// <summary>
    /// Returns how many of the bundle's items are owned, counting the rental. A bundle absent from
    /// bundlesDictionary logs an error and returns 0 whatever it contains.
    /// </summary>
    public int CheckUnlocked(BundleObject _bundle)
    {
        if (bundlesDictionary.ContainsKey(_bundle.unlockId))
        {
            int unlocked = 0;
            for(int i=0;i<_bundle.bundle.Count;i++)
            {
                if(CheckUnlocked(_bundle.bundle[i]))
                {
                    unlocked++;
                }
            }
            return unlocked;
        }
        else
        {
            Debug.LogError("Bundle '" + _bundle + "' does not have any save data.");
        }
        return 0;
    }
    /// <summary>
    /// Lists every item that is not really owned, with rentals excluded, in the order characters,
    /// tracks, skins, accessories.
    /// </summary>
    public List<RewardObject> GetAllLocked()
    {
        List<RewardObject> locked = new List<RewardObject>();
        for(int i=0;i<characters.Count;i++)
        {
            if(!CheckUnlocked(characters[i],true))
            {
                locked.Add(characters[i]);
            }
        }
        for (int i = 0; i < tracks.Count; i++)
        {
            if (!CheckUnlocked(tracks[i], true))
            {
                locked.Add(tracks[i]);
            }
        }
        for (int i = 0; i < skins.Count; i++)
        {
            if (!CheckUnlocked(skins[i], true))
            {
                locked.Add(skins[i]);
            }
        }
        for (int i = 0; i < accessories.Count; i++)
        {
            if (!CheckUnlocked(accessories[i], true))
            {
                locked.Add(accessories[i]);
            }
        }
        return locked;
    }
    /// <summary>
    /// Candidates for new prizes are items that are not owned and not Premium. By default a rented
    /// item still counts as not owned, so it stays in the pool.
    /// </summary>
    public List<RewardObject> GetPossibleNewPrizes(bool _excludeRentals = true)
    {
        List<RewardObject> possible = new List<RewardObject>();
        for (int i = 0; i < characters.Count; i++)
        {
            if (!CheckUnlocked(characters[i], _excludeRentals))
            {
                if (characters[i].tier != RewardTier.Premium)
                {
                    possible.Add(characters[i]);
                }
            }
        }
        for (int i = 0; i < tracks.Count; i++)
        {
            if (!CheckUnlocked(tracks[i], _excludeRentals))
            {
                if (tracks[i].tier!=RewardTier.Premium)
                {
                    possible.Add(tracks[i]);
                }
            }
        }
        for (int i = 0; i < skins.Count; i++)
        {
            // A skin qualifies only when its character is owned, so skins for locked characters
            // are never offered.
            if (CheckUnlocked(skins[i].character, _excludeRentals))
            {
                if (!CheckUnlocked(skins[i], _excludeRentals))
                {
                    if (skins[i].tier != RewardTier.Premium)
                    {
                        possible.Add(skins[i]);
                    }
                }
            }
        }
        for (int i = 0; i < accessories.Count; i++)
        {
            if (!CheckUnlocked(accessories[i], _excludeRentals))
            {
                if (accessories[i].tier != RewardTier.Premium)
                {
                    possible.Add(accessories[i]);
                }
            }
        }
        
        return possible;
    }
    /// <summary>
    /// Everything that is truly owned, in list order; the rental is not included.
    /// </summary>
    public List<RewardObject> GetAllUnlocked()
    {
        List<RewardObject> unlocked = new List<RewardObject>();
        for (int i = 0; i < characters.Count; i++)
        {
            if (CheckUnlocked(characters[i], true))
            {
                unlocked.Add(characters[i]);
            }
        }
        for (int i = 0; i < tracks.Count; i++)
        {
            if (CheckUnlocked(tracks[i], true))
            {
                unlocked.Add(tracks[i]);
            }
        }
        for (int i = 0; i < skins.Count; i++)
        {
            if (CheckUnlocked(skins[i], true))
            {
                unlocked.Add(skins[i]);
            }
        }
        for (int i = 0; i < accessories.Count; i++)
        {
            if (CheckUnlocked(accessories[i], true))
            {
                unlocked.Add(accessories[i]);
            }
        }
        return unlocked;
    }
    /// <summary>
    /// All four lists in order, owned or not, with coins and bundles left out. Reset passes this
    /// list to ValidateFree.
    /// </summary>
    public List<RewardObject> GetAllRewards()
    {
        List<RewardObject> rewards = new List<RewardObject>();
        for (int i = 0; i < characters.Count; i++)
        {
            rewards.Add(characters[i]);
        }
        for (int i = 0; i < tracks.Count; i++)
        {
            rewards.Add(tracks[i]);
        }
        for (int i = 0; i < skins.Count; i++)
        {
            rewards.Add(skins[i]);
        }
        for (int i = 0; i < accessories.Count; i++)
        {
            rewards.Add(accessories[i]);
        }
        return rewards;
    }
    /// <summary>
    /// A linear search across the four lists in order that returns the first match or null. Coins
    /// and bundles are not searched.
    /// </summary>
    public RewardObject GetUnlockWithID(string _unlockId)
    {
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i].unlockId == _unlockId)
            {
                return characters[i];
            }
        }
        for (int i = 0; i < tracks.Count; i++)
        {
            if (tracks[i].unlockId == _unlockId)
            {
                return tracks[i];
            }
        }
        for (int i = 0; i < skins.Count; i++)
        {
            if (skins[i].unlockId == _unlockId)
            {
                return skins[i];
            }
        }
        for (int i = 0; i < accessories.Count; i++)
        {
            if (accessories[i].unlockId == _unlockId)
            {
                return accessories[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the items of one tier. With onlyUnlockable, owned items are dropped, and because the
    /// rental counts as owned in this check, it is dropped too.
    /// </summary>
    public List<RewardObject> GetRewardsOfTier(RewardTier tier,bool onlyUnlockable = false)
    {
        List<RewardObject> items = new List<RewardObject>();
        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i].tier == tier)
            {
                if (onlyUnlockable)
                {
                    if (!CheckUnlocked(characters[i]))
                    {
                        items.Add(characters[i]);
                    }
                }
                else
                {
                    items.Add(characters[i]);
                }
            }
        }
        for (int i = 0; i < tracks.Count; i++)
        {
            if (tracks[i].tier == tier)
            {
                if (onlyUnlockable)
                {
                    if (!CheckUnlocked(tracks[i]))
                    {
                        items.Add(tracks[i]);
                    }
                }
                else
                {
                    items.Add(tracks[i]);
                }
            }
        }
        for (int i = 0; i < skins.Count; i++)
        {
            if (skins[i].tier == tier)
            {
                if (onlyUnlockable)
                {
                    if (!CheckUnlocked(skins[i]))
                    {
                        items.Add(skins[i]);
                    }
                }
                else
                {
                    items.Add(skins[i]);
                }
            }
        }
        for (int i = 0; i < accessories.Count; i++)
        {
            if (accessories[i].tier == tier)
            {
                if (onlyUnlockable)
                {
                    if (!CheckUnlocked(accessories[i]))
                    {
                        items.Add(accessories[i]);
                    }
                }
                else
                {
                    items.Add(accessories[i]);
                }
            }
        }
        return items;
    }

    public void UnlockAll()
    {
        // The locked list is built before any Unlock call, so the loop does not change the
        // collection it walks. Each character unlock also reports the achievement.
        List<RewardObject> locked = GetAllLocked();
        for (int i = 0; i < locked.Count; i++)
        {
            Unlock(locked[i]);
        }
    }
}
