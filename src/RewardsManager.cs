/*
 * Keeps one reward pool per tier and draws weighted random rewards from them. The persistent
 * singleton builds the pools in Start from UnlocksManager, and ForcePopulateRewardTier rebuilds
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardsManager : MonoBehaviour
{
	public static RewardsManager instance;

	private List<PinballRewards> prizes;

	public void Awake()
	{
		if(!instance)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void Start()
	{
		PopulateRewardTiers();
	}

	private void PopulateRewardTiers()
	{
		prizes = new List<PinballRewards>();
		// Tiers 1 to 4 fill list slots 0 to 3. GetRandomReward subtracts 1 to find a tier's slot.
		for(int i = 0; i < 4; i++)
		{
			prizes.Add(new PinballRewards(UnlocksManager.instance.GetRewardsOfTier((RewardTier)(i + 1), false)));
		}

		for(int i = 0; i < prizes.Count; i++)
		{
			// Walks backward so RemoveAt leaves unvisited indices unchanged. Skins whose character
			// is not unlocked are dropped.
			for(int j = prizes[i].items.Count - 1; j >= 0; j--)
			{
				if (prizes[i].items[j].rewardType == RewardType.Skin && !UnlocksManager.instance.CheckUnlocked(((SkinRewardObject)prizes[i].items[j]).character, true))
				{
					prizes[i].items.RemoveAt(j);
				}
			}
		}
	}

	public void ForcePopulateRewardTier()
	{
		PopulateRewardTiers();
	}

	public RewardObject GetRandomReward(List<RewardTier> rarities, List<int> chance)
	{
		List<RewardObject> chancePool = new List<RewardObject>();

		for(int i = 0; i < rarities.Count; i++)
		{
			// Each tier adds chance[i] uniform picks from its pool. With rarities [1, 2] and
			// chance [3, 1], tier 1 fills three of four slots. Each requested tier needs a
			// non-empty pool.
			for(int j = 0; j < chance[i]; j++)
			{
				RewardObject newItem = prizes[((int)rarities[i]) - 1].items[Random.Range(0, prizes[((int)rarities[i]) - 1].items.Count)];
				chancePool.Add(newItem);
			}
		}

		RewardObject prize = chancePool[Random.Range(0, chancePool.Count)];

		return prize;
	}
}

[System.Serializable]
public class PinballRewards
{
	public List<RewardObject> items;

	public PinballRewards(List<RewardObject> _rewards)
	{
		items = _rewards;
	}
}
