/*
 * Keeps one persistent set of four prize cases (green, yellow, red and multi) and their prize
 * lists, mirrored into the save data. Once per calendar day, GenerateNewCases picks case prefabs
 * and schedules three reminder notifications. It then calls PopulateCasePrizes to roll weighted
 * prizes. On a later launch, PullFromSave rebuilds the same cases and prizes from the saved
 * indices and unlock ids. Saved prize slots hold the string "CLAIMED" once taken; GetPrizesLeft
 * counts the rest, and ForceGeneratePrizes overwrites an easy case's prizes with a given list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PinballCaseManager : MonoBehaviour
{
	/// <summary>
	/// Awake keeps the first instance and destroys any later copy, so one object survives scene
	/// loads.
	/// </summary>
	public static PinballCaseManager instance;

	[Header("Current Cases")]
	public List<CaseHandler> easyCases;

	public List<CaseHandler> hardCases;

	/// <summary>
	/// The four current cases are inactive clones parented under this object, built by
	/// GenerateNewCases or PullFromSave.
	/// </summary>
	public CaseHandler currentGreenCase;

	public CaseHandler currentYellowCase;

	public CaseHandler currentRedCase;

	public CaseHandler currentMultiCase;

	[Header("Current Prizes")]
	public List<RewardObject> currentGreenPrizes;

	public List<RewardObject> currentYellowPrizes;

	public List<RewardObject> currentRedPrizes;

	public List<RewardObject> currentMultiPrizes;

	[Header("Notification Localization")]
	public List<string> notificationTitle;

	public List<string> dailyRewardNotifcation;

	private void Awake()
	{
		if (!instance)
		{
			instance = this;
			DontDestroyOnLoad(base.gameObject);
			return;
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public bool IsDailyBonusAvailable()
	{
		// Only calendar dates in local time are compared, so any stored date other than today,
		// earlier or later, returns true; GenerateNewCases stores today and makes this false until
		// midnight.
		return SaveManager.instance.saveData.lastCaseGeneration.Date != DateTime.Now.Date;
	}

	public void GenerateNewCases()
	{
		SaveManager.instance.saveData.lastCaseGeneration = DateTime.Now.Date;
		NotificationData dailyBonusTemplate = NotificationManager.dailyBonusTemplate;
		// Three reminders go out at 24, 48 and 72 hours; the first keeps the template's own
		// uniqueId, and the others take DailyBonus48 and DailyBonus72.
		dailyBonusTemplate.delay = new TimeSpan(24, 0, 0);
		dailyBonusTemplate.title = notificationTitle[(int)LanguageController.language];
		dailyBonusTemplate.body = dailyRewardNotifcation[(int)LanguageController.language];
		NotificationData dailyBonusTemplate2 = NotificationManager.dailyBonusTemplate;
		dailyBonusTemplate2.uniqueId = NotificationUniqueID.DailyBonus48;
		dailyBonusTemplate2.delay = new TimeSpan(48, 0, 0);
		dailyBonusTemplate2.title = notificationTitle[(int)LanguageController.language];
		dailyBonusTemplate2.body = dailyRewardNotifcation[(int)LanguageController.language];
		NotificationData dailyBonusTemplate3 = NotificationManager.dailyBonusTemplate;
		dailyBonusTemplate3.uniqueId = NotificationUniqueID.DailyBonus72;
		dailyBonusTemplate3.delay = new TimeSpan(72, 0, 0);
		dailyBonusTemplate3.title = notificationTitle[(int)LanguageController.language];
		dailyBonusTemplate3.body = dailyRewardNotifcation[(int)LanguageController.language];
		NotificationManager.scheduler.Schedule(dailyBonusTemplate);
		NotificationManager.scheduler.Schedule(dailyBonusTemplate2);
		NotificationManager.scheduler.Schedule(dailyBonusTemplate3);
		// Unity's integer Random.Range excludes the maximum, so the index falls in 0 to Count-1;
		// each list must hold at least one case.
		int easyCaseIndex = UnityEngine.Random.Range(0, easyCases.Count);
		int multiCaseIndex = UnityEngine.Random.Range(0, hardCases.Count);
		// The saved indices let PullFromSave rebuild these same cases later.
		SaveManager.instance.saveData.startEasyCaseIndex = easyCaseIndex;
		SaveManager.instance.saveData.multiCaseIndex = multiCaseIndex;
		currentGreenCase = UnityEngine.Object.Instantiate(easyCases[easyCaseIndex], base.transform);
		// Costs are green 100 of the first currency, yellow 100 of the second, and red 50 of the
		// third.
		currentGreenCase.cost = new Currency(100, 0, 0, 0);
		currentGreenCase.type = CaseHandler.CaseType.Green;
		currentGreenCase.name = "Current Green Case";
		// Yellow and red take the next two easy prefabs, wrapping by 3: with easyCaseIndex 2,
		// yellow uses index 0 and red uses index 1.
		currentYellowCase = UnityEngine.Object.Instantiate(easyCases[(easyCaseIndex + 1) % 3], base.transform);
		currentYellowCase.cost = new Currency(0, 100, 0, 0);
		currentYellowCase.type = CaseHandler.CaseType.Yellow;
		currentYellowCase.name = "Current Yellow Case";
		currentRedCase = UnityEngine.Object.Instantiate(easyCases[(easyCaseIndex + 2) % 3], base.transform);
		currentRedCase.cost = new Currency(0, 0, 50, 0);
		currentRedCase.type = CaseHandler.CaseType.Red;
		currentRedCase.name = "Current Red Case";
		currentMultiCase = UnityEngine.Object.Instantiate(hardCases[multiCaseIndex], base.transform);
		// The clones stay hidden; other scenes clone them again for display.
		currentGreenCase.gameObject.SetActive(value: false);
		currentYellowCase.gameObject.SetActive(value: false);
		currentRedCase.gameObject.SetActive(value: false);
		currentMultiCase.gameObject.SetActive(value: false);
		// Prizes are rolled only after the cases exist.
		PopulateCasePrizes();
	}

	public void PopulateCasePrizes()
	{
		// Tiers and weights are parallel lists, so the tier at position i goes with the weight at
		// position i. Small draws use Common 2, Rare 3, Epic 1; big draws use Rare 1, Epic 2.
		List<RewardTier> easySmallTiers = new List<RewardTier>();
		List<RewardTier> easyBigTiers = new List<RewardTier>();
		List<int> easySmallWeights = new List<int>();
		List<int> easyBigWeights = new List<int>();
		easySmallTiers.Add(RewardTier.Common);
		easySmallWeights.Add(2);
		easySmallTiers.Add(RewardTier.Rare);
		easySmallWeights.Add(3);
		easySmallTiers.Add(RewardTier.Epic);
		easySmallWeights.Add(1);
		easyBigTiers.Add(RewardTier.Rare);
		easyBigWeights.Add(1);
		easyBigTiers.Add(RewardTier.Epic);
		easyBigWeights.Add(2);
		// Each easy case gets three slots, two small draws and then one big draw.
		currentGreenPrizes = new List<RewardObject>();
		currentGreenPrizes.Add(RewardsManager.instance.GetRandomReward(easySmallTiers, easySmallWeights));
		currentGreenPrizes.Add(RewardsManager.instance.GetRandomReward(easySmallTiers, easySmallWeights));
		currentGreenPrizes.Add(RewardsManager.instance.GetRandomReward(easyBigTiers, easyBigWeights));
		// The saved list is rebuilt from scratch with ids in prize order, so slot i in memory and
		// in save refer to the same prize.
		SaveManager.instance.saveData.greenCaseRewards = new List<string>();
		for (int i = 0; i < currentGreenPrizes.Count; i++)
		{
			SaveManager.instance.saveData.greenCaseRewards.Add(currentGreenPrizes[i].unlockId);
		}
		currentYellowPrizes = new List<RewardObject>();
		currentYellowPrizes.Add(RewardsManager.instance.GetRandomReward(easySmallTiers, easySmallWeights));
		currentYellowPrizes.Add(RewardsManager.instance.GetRandomReward(easySmallTiers, easySmallWeights));
		currentYellowPrizes.Add(RewardsManager.instance.GetRandomReward(easyBigTiers, easyBigWeights));
		SaveManager.instance.saveData.yellowCaseRewards = new List<string>();
		for (int j = 0; j < currentYellowPrizes.Count; j++)
		{
			SaveManager.instance.saveData.yellowCaseRewards.Add(currentYellowPrizes[j].unlockId);
		}
		currentRedPrizes = new List<RewardObject>();
		currentRedPrizes.Add(RewardsManager.instance.GetRandomReward(easySmallTiers, easySmallWeights));
		currentRedPrizes.Add(RewardsManager.instance.GetRandomReward(easySmallTiers, easySmallWeights));
		currentRedPrizes.Add(RewardsManager.instance.GetRandomReward(easyBigTiers, easyBigWeights));
		SaveManager.instance.saveData.redCaseRewards = new List<string>();
		for (int k = 0; k < currentYellowPrizes.Count; k++)
		{
			SaveManager.instance.saveData.redCaseRewards.Add(currentRedPrizes[k].unlockId);
		}
		// The multi pool is one tier higher: small draws use Rare 2, Epic 3, Legendary 1, and big
		// draws use Epic and Legendary at equal weight.
		List<RewardTier> multiSmallTiers = new List<RewardTier>();
		List<RewardTier> multiBigTiers = new List<RewardTier>();
		List<int> multiSmallWeights = new List<int>();
		List<int> multiBigWeights = new List<int>();
		multiSmallTiers.Add(RewardTier.Rare);
		multiSmallWeights.Add(2);
		multiSmallTiers.Add(RewardTier.Epic);
		multiSmallWeights.Add(3);
		multiSmallTiers.Add(RewardTier.Legendary);
		multiSmallWeights.Add(1);
		multiBigTiers.Add(RewardTier.Epic);
		multiBigWeights.Add(1);
		multiBigTiers.Add(RewardTier.Legendary);
		multiBigWeights.Add(1);
		currentMultiPrizes = new List<RewardObject>();
		// The multi case gets six slots, four small draws followed by two big draws.
		for (int l = 0; l < 4; l++)
		{
			currentMultiPrizes.Add(RewardsManager.instance.GetRandomReward(multiSmallTiers, multiSmallWeights));
		}
		for (int m = 0; m < 2; m++)
		{
			currentMultiPrizes.Add(RewardsManager.instance.GetRandomReward(multiBigTiers, multiBigWeights));
		}
		SaveManager.instance.saveData.multiCaseRewards = new List<string>();
		for (int n = 0; n < currentMultiPrizes.Count; n++)
		{
			SaveManager.instance.saveData.multiCaseRewards.Add(currentMultiPrizes[n].unlockId);
		}
	}

	public void PullFromSave()
	{
		// The cases are rebuilt with the same index offsets, costs, types and names that
		// GenerateNewCases used.
		currentGreenCase = UnityEngine.Object.Instantiate(easyCases[SaveManager.instance.saveData.startEasyCaseIndex], base.transform);
		currentGreenCase.gameObject.SetActive(value: false);
		currentGreenCase.type = CaseHandler.CaseType.Green;
		currentGreenCase.cost = new Currency(100, 0, 0, 0);
		currentGreenCase.name = "Current Green Case";
		for (int i = 0; i < SaveManager.instance.saveData.greenCaseRewards.Count; i++)
		{
			// A "CLAIMED" slot becomes null so later slots keep their positions. Any other id is
			// looked up by unlockId, and List.Find yields null when nothing matches.
			if (SaveManager.instance.saveData.greenCaseRewards[i] != "CLAIMED")
			{
				// Find runs at once inside the loop, so the lambda reads the current value of i.
				currentGreenPrizes.Add(UnlocksManager.instance.GetAllRewards().Find((RewardObject reward) => reward.unlockId == SaveManager.instance.saveData.greenCaseRewards[i]));
			}
			else
			{
				currentGreenPrizes.Add(null);
			}
		}
		currentYellowCase = UnityEngine.Object.Instantiate(easyCases[(SaveManager.instance.saveData.startEasyCaseIndex + 1) % 3], base.transform);
		currentYellowCase.gameObject.SetActive(value: false);
		currentYellowCase.type = CaseHandler.CaseType.Yellow;
		currentYellowCase.cost = new Currency(0, 100, 0, 0);
		currentYellowCase.name = "Current Yellow Case";
		for (int j = 0; j < SaveManager.instance.saveData.yellowCaseRewards.Count; j++)
		{
			if (SaveManager.instance.saveData.yellowCaseRewards[j] != "CLAIMED")
			{
				currentYellowPrizes.Add(UnlocksManager.instance.GetAllRewards().Find((RewardObject reward) => reward.unlockId == SaveManager.instance.saveData.yellowCaseRewards[j]));
			}
			else
			{
				currentYellowPrizes.Add(null);
			}
		}
		currentRedCase = UnityEngine.Object.Instantiate(easyCases[(SaveManager.instance.saveData.startEasyCaseIndex + 2) % 3], base.transform);
		currentRedCase.gameObject.SetActive(value: false);
		currentRedCase.type = CaseHandler.CaseType.Red;
		currentRedCase.cost = new Currency(0, 0, 50, 0);
		currentRedCase.name = "Current Red Case";
		for (int k = 0; k < SaveManager.instance.saveData.redCaseRewards.Count; k++)
		{
			if (SaveManager.instance.saveData.redCaseRewards[k] != "CLAIMED")
			{
				currentRedPrizes.Add(UnlocksManager.instance.GetAllRewards().Find((RewardObject reward) => reward.unlockId == SaveManager.instance.saveData.redCaseRewards[k]));
			}
			else
			{
				currentRedPrizes.Add(null);
			}
		}
		// Only the type is set on the multi clone here; its cost and name come from the prefab.
		currentMultiCase = UnityEngine.Object.Instantiate(hardCases[SaveManager.instance.saveData.multiCaseIndex], base.transform);
		currentMultiCase.gameObject.SetActive(value: false);
		currentMultiCase.type = CaseHandler.CaseType.Multi;
		for (int l = 0; l < SaveManager.instance.saveData.multiCaseRewards.Count; l++)
		{
			if (SaveManager.instance.saveData.multiCaseRewards[l] != "CLAIMED")
			{
				currentMultiPrizes.Add(UnlocksManager.instance.GetAllRewards().Find((RewardObject reward) => reward.unlockId == SaveManager.instance.saveData.multiCaseRewards[l]));
			}
			else
			{
				currentMultiPrizes.Add(null);
			}
		}
	}

	public int GetPrizesLeft(CaseHandler.CaseType type)
	{
		// The result counts saved entries other than "CLAIMED": ["CLAIMED", "a", "b"] gives 2. A
		// type with no case here returns 0.
		int prizesLeft = 0;
		switch (type)
		{
		case CaseHandler.CaseType.Green:
		{
			for (int k = 0; k < SaveManager.instance.saveData.greenCaseRewards.Count; k++)
			{
				if (SaveManager.instance.saveData.greenCaseRewards[k] != "CLAIMED")
				{
					prizesLeft++;
				}
			}
			break;
		}
		case CaseHandler.CaseType.Yellow:
		{
			for (int j = 0; j < SaveManager.instance.saveData.yellowCaseRewards.Count; j++)
			{
				if (SaveManager.instance.saveData.yellowCaseRewards[j] != "CLAIMED")
				{
					prizesLeft++;
				}
			}
			break;
		}
		case CaseHandler.CaseType.Red:
		{
			for (int i = 0; i < SaveManager.instance.saveData.redCaseRewards.Count; i++)
			{
				if (SaveManager.instance.saveData.redCaseRewards[i] != "CLAIMED")
				{
					prizesLeft++;
				}
			}
			break;
		}
		case CaseHandler.CaseType.Multi:
		{
			for (int l = 0; l < SaveManager.instance.saveData.multiCaseRewards.Count; l++)
			{
				if (SaveManager.instance.saveData.multiCaseRewards[l] != "CLAIMED")
				{
					prizesLeft++;
				}
			}
			break;
		}
		}
		return prizesLeft;
	}

	/// <summary>
	/// Replaces one easy case's prizes with a given list and saves it; the battery state picks the
	/// case: GreenBattery, YellowBattery or RedBattery.
	/// </summary>
	public void ForceGeneratePrizes(BatteryState _color, List<RewardObject> _prizes)
	{
		switch (_color)
		{
		case BatteryState.GreenBattery:
			// The caller's list is stored as is, so one list object can end up shared by several
			// cases.
			currentGreenPrizes = _prizes;
			SaveManager.instance.saveData.greenCaseRewards = new List<string>();
			for (int l = 0; l < currentGreenPrizes.Count; l++)
			{
				// Every prize must be non-null, since its unlockId is read to fill the saved list.
				SaveManager.instance.saveData.greenCaseRewards.Add(currentGreenPrizes[l].unlockId);
			}
			break;
		case BatteryState.YellowBattery:
			currentYellowPrizes = _prizes;
			SaveManager.instance.saveData.yellowCaseRewards = new List<string>();
			for (int k = 0; k < currentYellowPrizes.Count; k++)
			{
				SaveManager.instance.saveData.yellowCaseRewards.Add(currentYellowPrizes[k].unlockId);
			}
			break;
		case BatteryState.RedBattery:
			currentRedPrizes = _prizes;
			SaveManager.instance.saveData.redCaseRewards = new List<string>();
			for (int j = 0; j < currentRedPrizes.Count; j++)
			{
				SaveManager.instance.saveData.redCaseRewards.Add(currentRedPrizes[j].unlockId);
			}
			break;
		}
	}
}
