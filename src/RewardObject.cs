/*
 * Abstract ScriptableObject base for every reward asset. It holds the shared name list, unlock id,
 * cost, icon, tier and themes, and each subclass reports its own RewardType through the abstract
 * property.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class RewardObject : ScriptableObject
{
    [Header("Default")]
    public List<string> rewardName;
    [Tooltip("Do not change this once released, it will mess up saving. Fine to change in testing.")]
    public string unlockId;
    public Currency cost;
    public Sprite icon;
    public RewardTier tier;
    public List<RewardTheme> themes;
    [HideInInspector] public abstract RewardType rewardType {get;}

    public override string ToString()
    {
        return rewardName + " | " + unlockId + " | " + tier + " | " + themes;
    }
}
