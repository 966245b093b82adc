/*
 * Holds all persistent player progress and settings, which SaveManager writes with a binary
 * formatter. The constructor supplies first-run defaults. The Validate methods add any missing
 * unlockId keys for known rewards so later lookups find an entry; all except ValidateFree then
 * save. Fields marked [OptionalField] may be absent from older files and then load as type
 * defaults, since deserialization does not run the constructor.
 */
using System.Collections.Generic;
using System;

using System.Runtime.Serialization;

[Serializable]
public class SaveData
{
    public TutorialStep tutorialStep;

    public Currency player_currency;
    public int player_highScore;

    [OptionalField]
    public string player_highscore_character;
    public string player_characterSelected;

    public List<string> player_newItems;

    //True if unlocked, false if not
    public Dictionary<string, bool> player_unlocks;
    /// <summary>
    /// Per-character state keyed by the character's unlockId. ValidateCharacters adds an entry for
    /// every known character.
    /// </summary>
    public Dictionary<string, CharacterSaveData> player_characters;

    [OptionalField]
    public Dictionary<string, bool> player_bundles;

    [OptionalField]
    public System.DateTime player_first_open;



    public float sfxSetting;
    public float bgmSetting;
    public int bloomSetting;

    public bool facebookAutoLogin;

    [OptionalField]
    public Language languageSetting;

    public DateTime lastCaseGeneration;

    public int startEasyCaseIndex;
    public int multiCaseIndex;

    public List<string> greenCaseRewards;
    public List<string> yellowCaseRewards;
    public List<string> redCaseRewards;
    public List<string> multiCaseRewards;

    public int friendsPassed;

    public int currentExp;

    public string currentBundleID;
    public DateTime lastBundlePicked;

    /// <summary>
    /// New players start at the intro tutorial step with "C_000000" as both selected and high-score
    /// character and "B_1" as the current bundle. Creation time fills all three timestamps.
    /// </summary>
    public SaveData()
    {
        tutorialStep = TutorialStep.Intro;

        player_currency = new Currency();
        player_highScore = 0;
        player_highscore_character = "C_000000";
        player_characterSelected = "C_000000";

        player_newItems = new List<string>();

        player_unlocks = new Dictionary<string, bool>();
        player_characters = new Dictionary<string, CharacterSaveData>();
        player_bundles = new Dictionary<string, bool>();

        player_first_open = DateTime.Now;

        sfxSetting = 1f;
        bgmSetting = 1f;
        bloomSetting = -1;

        facebookAutoLogin = false;

        startEasyCaseIndex = 0;
        multiCaseIndex = 0;

        greenCaseRewards = new List<string>();
        yellowCaseRewards = new List<string>();
        redCaseRewards = new List<string>();
        multiCaseRewards = new List<string>();

        lastCaseGeneration = DateTime.Now;

        friendsPassed = 0;

        currentExp = 0;

        languageSetting = Language.English;

        currentBundleID = "B_1";
        lastBundlePicked = DateTime.Now;
    }

    /// <summary>
    /// Missing characters get a fresh CharacterSaveData and a locked unlock entry. Existing entries
    /// are left unchanged, so progress survives.
    /// </summary>
    public void ValidateCharacters (List<CharacterRewardObject> characters)
    {
        for (int i = 0; i < characters.Count; i++)
        {
            if (!player_characters.ContainsKey(characters[i].unlockId))
            {
                player_characters.Add(characters[i].unlockId, new CharacterSaveData(characters[i]));
            }
            if (!player_unlocks.ContainsKey(characters[i].unlockId))
            {
                player_unlocks.Add(characters[i].unlockId, false);
            }
        }

        SaveManager.instance.Save();
    }

    /// <summary>
    /// Only adds keys that are missing, each as locked, so existing unlock states are kept.
    /// </summary>
    public void ValidateTracks(List<TrackRewardObject> unlocks)
    {
        for (int i = 0; i < unlocks.Count; i++)
        {
            if (!player_unlocks.ContainsKey(unlocks[i].unlockId))
            {
                player_unlocks.Add(unlocks[i].unlockId, false);
            }
        }

        SaveManager.instance.Save();
    }

    public void ValidateSkins(List<SkinRewardObject> unlocks)
    {
        for (int i = 0; i < unlocks.Count; i++)
        {
            if (!player_unlocks.ContainsKey(unlocks[i].unlockId))
            {
                player_unlocks.Add(unlocks[i].unlockId, false);
            }
        }

        SaveManager.instance.Save();
    }

    public void ValidateAccessories(List<AccessoryRewardObject> unlocks)
    {
        for (int i = 0; i < unlocks.Count; i++)
        {
            if (!player_unlocks.ContainsKey(unlocks[i].unlockId))
            {
                player_unlocks.Add(unlocks[i].unlockId, false);
            }
        }

        SaveManager.instance.Save();
    }

    /// <summary>
    /// Forces every Free-tier reward to unlocked, overwriting a stored false. Unlike the other
    /// Validate methods, it does not save.
    /// </summary>
    public void ValidateFree(List<RewardObject> unlocks)
    {
        for (int i = 0; i < unlocks.Count; i++)
        {
            if (unlocks[i].tier == RewardTier.Free)
            {
                if (player_unlocks.ContainsKey(unlocks[i].unlockId))
                {
                    player_unlocks[unlocks[i].unlockId] = true;
                }
                else
                {
                    player_unlocks.Add(unlocks[i].unlockId, true);
                }
            }
        }
    }

    /// <summary>
    /// Always returns an empty string.
    /// </summary>
    public override string ToString()
    {
        return string.Empty;
    }
}
