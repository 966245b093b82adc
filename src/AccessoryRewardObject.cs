/*
 * Accessory-type reward listing its parts, each a serializable wrapper around one visual
 * GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class AccessoryRewardObject : RewardObject
{
    [Header("Details")]
    public List<AccessoryPart> parts;
    public override RewardType rewardType {get {return RewardType.Accessory;}}
}

[System.Serializable]
public class AccessoryPart
{
    public GameObject visual;
}
