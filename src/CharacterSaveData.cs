using System;

/// <summary>
/// What a character wears, saved by unlockId.
/// </summary>
[Serializable]
public class CharacterSaveData
{
	public string character_track;
	public string character_skin;
	public string character_accessory;

	/// <summary>
	/// A new entry starts with the character's default track, skin and accessory.
	/// </summary>
	public CharacterSaveData(CharacterRewardObject character)
	{
		character_track = character.defaultTrack.unlockId;
		character_skin = character.defaultSkin.unlockId;
		character_accessory = character.defaultAccessory.unlockId;
	}

	public CharacterSaveData(CharacterSaveData other)
	{
		character_track = other.character_track;
		character_skin = other.character_skin;
		character_accessory = other.character_accessory;
	}
}
