/*
 * Runtime copy of a character's data taken from a CharacterRewardObject. The track, skin and
 * accessory start as the object's defaults, and the rig stays null until SetupRig is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Character
{
	public string charName;

	public string charId;

	public Currency cost;

	public RewardTier tier;

	public List<RewardTheme> themes;

	public TrackRewardObject track;

	public SkinRewardObject skin;

	public AccessoryRewardObject accessory;

	public Color mainColor;

	public Color secondaryColor;

	public Color tertiaryColor;

	public Color backgroundColor;

	public Color circuitColor;

	public Color pulseColor;

	public CharacterRig rig;

	/// <summary>
	/// CharacterManager replaces the copied track, skin and accessory with the player's saved
	/// choices right after construction.
	/// </summary>
	public Character(CharacterRewardObject characterObject)
	{
		charName = characterObject.name;
		charId = characterObject.unlockId;
		cost = characterObject.cost;
		tier = characterObject.tier;
		// themes refers to the same list instance as the reward object, not a copy.
		themes = characterObject.themes;
		track = characterObject.defaultTrack;
		skin = characterObject.defaultSkin;
		accessory = characterObject.defaultAccessory;
		mainColor = characterObject.mainColor;
		secondaryColor = characterObject.secondaryColor;
		tertiaryColor = characterObject.tertiaryColor;
		backgroundColor = characterObject.backgroundColor;
		circuitColor = characterObject.circuitColor;
		pulseColor = characterObject.pulseColor;
	}

	public void SetupRig(CharacterRig _rig)
	{
		rig = _rig;
	}
}
