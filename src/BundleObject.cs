/*
 * Bundle asset: cost, per-language names, banner, reward list (first item spotlighted) and bonus
 * currency.
 */
using System.Collections.Generic;
using UnityEngine;

public class BundleObject : ScriptableObject
{
    public bool isPremium;
    public Currency cost;
    public string unlockId;
    public List<string> bundleName;
    public Sprite banner;
    public List<RewardObject> bundle;
    public Currency currency;
}
