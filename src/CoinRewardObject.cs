/*
 * Currency-type reward holding a coin amount and its battery color.
 */
using UnityEngine;

public class CoinRewardObject : RewardObject
{
    public int amount;
    public BatteryState color;

    public override RewardType rewardType {get {return RewardType.Currency;}}
}
