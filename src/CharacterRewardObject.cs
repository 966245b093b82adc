/*
 * Character-type reward that pairs a character prefab with the track, skin and accessory rewards
 * it starts with, plus six palette colors.
 */
using UnityEngine;

public class CharacterRewardObject : RewardObject
{
    [Header("Details")]
    public GameObject characterPrefab;

    [Header("Defaults")]
    public TrackRewardObject defaultTrack;
    public SkinRewardObject defaultSkin;
    public AccessoryRewardObject defaultAccessory;

    [Header("Colors")]
    [ColorUsage(true, true, 0, 8, 1f/8, 3)] public Color mainColor;
    [ColorUsage(true, true, 0, 8, 1f/8, 3)] public Color secondaryColor;
    [ColorUsage(true, true, 0, 8, 1f/8, 3)] public Color tertiaryColor;
    [ColorUsage(true, true, 0, 8, 1f/8, 3)] public Color backgroundColor;
    [ColorUsage(true, true, 0, 8, 1f/8, 3)] public Color circuitColor;
    [ColorUsage(true, true, 0, 8, 1f/8, 3)] public Color pulseColor;


    public override RewardType rewardType {get {return RewardType.Character;}}
}
