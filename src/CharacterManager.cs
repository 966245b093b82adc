/*
 * Persistent singleton that holds the character groups and the selected character. The selection
 * is stored as an unlockId in save data. Resolving it finds the group and index, builds a
 * Character, applies the saved track, skin and accessory from UnlocksManager's lists and raises
 * OnCharacterSelected. Equipping writes to save data and re-resolves the current character so it
 * stays in step. The Generate methods spawn a character prefab dressed from the same save data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
	public static CharacterManager instance;

	public List<CharacterGroup> characters;

	public static Action<CharacterRewardObject> OnCharacterSelected;

	public Character currentCharacter { get; private set; }

	public CharacterRewardObject currentCharacterObject { get; private set; }

	public int currentCharacterGroup { get; private set; }

	public int currentCharacterIndex { get; private set; }

	public string SelectedCharacter
	{
		get
		{
			return SaveManager.instance.saveData.player_characterSelected;
		}
		set
		{
			SaveManager.instance.saveData.player_characterSelected = value;
		}
	}

	public void Awake()
	{
		// A second copy destroys itself before touching the selection, so setup runs once.
		if (instance)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		// Restores the saved choice at startup; UnlocksManager.instance must already exist, since
		// both this call and ClearRental use it.
		SetCurrentCharacter(SelectedCharacter);
		UnlocksManager.instance.ClearRental();
	}

	public void SetCurrentCharacter(int _charGroup, int _charIndex, bool saveSelected = true)
	{
		// Passing false lets browsing change the current character without overwriting the saved
		// selection.
		if (saveSelected)
		{
			SelectedCharacter = characters[_charGroup][_charIndex].unlockId;
		}
		currentCharacterGroup = _charGroup;
		currentCharacterIndex = _charIndex;
		currentCharacterObject = characters[_charGroup][_charIndex];
		currentCharacter = new Character(currentCharacterObject);
		CharacterSaveData characterData = SaveManager.instance.saveData.player_characters[currentCharacter.charId];
		// List.Find returns null when no entry matches the saved id, leaving that slot null.
		currentCharacter.track = UnlocksManager.instance.tracks.Find((TrackRewardObject reward) => reward.unlockId == characterData.character_track);
		currentCharacter.skin = UnlocksManager.instance.skins.Find((SkinRewardObject reward) => reward.unlockId == characterData.character_skin);
		currentCharacter.accessory = UnlocksManager.instance.accessories.Find((AccessoryRewardObject reward) => reward.unlockId == characterData.character_accessory);
		if (OnCharacterSelected != null)
		{
			OnCharacterSelected(currentCharacterObject);
		}
	}

	public void SetCurrentCharacter(string _unlockId, bool saveSelected = true)
	{
		for (int i = 0; i < characters.Count; i++)
		{
			for (int j = 0; j < characters[i].Count; j++)
			{
				if (_unlockId == characters[i][j].unlockId)
				{
					SetCurrentCharacter(i, j, saveSelected);
					return;
				}
			}
		}
		// An unknown or empty id falls back to the first character of the first group.
		SetCurrentCharacter(0, 0, saveSelected);
	}

	public void EquipRewardToCharacter(string charId, RewardObject data)
	{
		CharacterSaveData characterSaveData = SaveManager.instance.saveData.player_characters[charId];
		// Reward types other than accessory, skin and track change nothing here.
		switch (data.rewardType)
		{
		case RewardType.Accessory:
			characterSaveData.character_accessory = data.unlockId;
			break;
		case RewardType.Skin:
			characterSaveData.character_skin = data.unlockId;
			break;
		case RewardType.Track:
			characterSaveData.character_track = data.unlockId;
			break;
		}
		// Re-resolving refreshes currentCharacter's equipment and fires OnCharacterSelected again;
		// it also writes the same id back as the selection.
		if (charId == currentCharacter.charId)
		{
			SetCurrentCharacter(charId);
		}
	}

	public GameObject GenerateCharacterGameObject(CharacterRewardObject charReward, out CharacterRig charRig)
	{
		// The prefab comes from the list entry with the same unlockId; an id that is in no group
		// resolves to group 0, index 0.
		GameObject spawnedCharacter = UnityEngine.Object.Instantiate(characters[GetCharacterGroup(charReward)][GetCharacterIndex(charReward)].characterPrefab);
		charRig = spawnedCharacter.GetComponent<CharacterRig>();
		CharacterSaveData charData = SaveManager.instance.saveData.player_characters[charReward.unlockId];
		charRig.SetSkin(UnlocksManager.instance.skins.Find((SkinRewardObject reward) => reward.unlockId == charData.character_skin));
		charRig.SetAccessory(UnlocksManager.instance.accessories.Find((AccessoryRewardObject reward) => reward.unlockId == charData.character_accessory));
		charRig.ShowUnlockedVisuals(UnlocksManager.instance.CheckUnlocked(charReward));
		return spawnedCharacter;
	}

	public GameObject GenerateCharacterGameObject(CharacterRewardObject charReward, out CharacterRig charRig, Transform parent)
	{
		// Same as the overload above, but the instance is parented under the given transform.
		GameObject spawnedCharacter = UnityEngine.Object.Instantiate(characters[GetCharacterGroup(charReward)][GetCharacterIndex(charReward)].characterPrefab, parent);
		charRig = spawnedCharacter.GetComponent<CharacterRig>();
		CharacterSaveData charData = SaveManager.instance.saveData.player_characters[charReward.unlockId];
		charRig.SetSkin(UnlocksManager.instance.skins.Find((SkinRewardObject reward) => reward.unlockId == charData.character_skin));
		charRig.SetAccessory(UnlocksManager.instance.accessories.Find((AccessoryRewardObject reward) => reward.unlockId == charData.character_accessory));
		charRig.ShowUnlockedVisuals(UnlocksManager.instance.CheckUnlocked(charReward));
		return spawnedCharacter;
	}

	/// <summary>
	/// Returns the first group that contains the unlockId, or 0 when none does, so a miss looks the
	/// same as a match in group 0.
	/// </summary>
	public int GetCharacterGroup(CharacterRewardObject _character)
	{
		for (int i = 0; i < characters.Count; i++)
		{
			for (int j = 0; j < characters[i].Count; j++)
			{
				if (_character.unlockId == characters[i][j].unlockId)
				{
					return i;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Same scan as GetCharacterGroup, but returns the position within the group, or 0 when the id
	/// is absent.
	/// </summary>
	public int GetCharacterIndex(CharacterRewardObject _character)
	{
		for (int i = 0; i < characters.Count; i++)
		{
			for (int j = 0; j < characters[i].Count; j++)
			{
				if (_character.unlockId == characters[i][j].unlockId)
				{
					return j;
				}
			}
		}
		return 0;
	}
}
