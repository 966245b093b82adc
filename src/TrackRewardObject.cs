/*
 * Track-type reward naming its normal and shield music, with five bpm values.
 */
using UnityEngine;

public class TrackRewardObject : RewardObject
{
    [Header("Details")]
    public BGMType bgmType;
    public BGMType shieldBgmType;
    public float[] bpm = new float[5];
    public override RewardType rewardType {get {return RewardType.Track;}}
}
