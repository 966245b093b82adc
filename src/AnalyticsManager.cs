/*
 * Persistent singleton that turns game events into GameAnalytics design, resource and business
 * events. Tutorial and pinball methods stamp Time.time at a start call and report the elapsed
 * seconds from the matching end call. BeginAd and EndAd time ads with a Stopwatch. Currency totals
 * are split per colour into separate source or sink resource events. GameStart and GameEnd switch
 * gameplay currency tracking on CurrencyManager.instance on and off, so they should be called in
 * pairs.
 */
using System;
using System.Collections;
using System.Diagnostics;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class AnalyticsManager : MonoBehaviour
{
	public static AnalyticsManager instance;

	private float tutorialStartTime;

	private float gameStartTime;

	private float pinballStartTime;

	private Stopwatch adStopWatch;

	/// <summary>
	/// The first instance survives scene loads and owns the ad stopwatch; any later copy destroys
	/// its own GameObject, so only the surviving instance logs the app-open event.
	/// </summary>
	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			adStopWatch = new Stopwatch();
			GameAnalytics.NewDesignEvent("App Open:" + BatteryLevel.GetBatteryState());
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void OnApplicationQuit()
	{
		// Time.time here is seconds since startup, sent as the event value.
		GameAnalytics.NewDesignEvent("App Close", Time.time);
	}

	public void TutorialStep(TutorialStep step)
	{
		// Intro stores the start time and still sends a plain event; only Complete sends a value,
		// e.g. Intro at 10 s and Complete at 45 s report 35.
		bool sentWithValue = false;
		string message = "Tutorial:" + step;
		switch (step)
		{
		case global::TutorialStep.Intro:
			tutorialStartTime = Time.time;
			break;
		case global::TutorialStep.Complete:
			sentWithValue = true;
			GameAnalytics.NewDesignEvent(message, Time.time - tutorialStartTime);
			break;
		}
		if (!sentWithValue)
		{
			GameAnalytics.NewDesignEvent(message);
		}
	}

	public void GameStart(bool isContinue)
	{
		string message = (isContinue ? "Continue" : "Fresh");
		message += ":" + BatteryLevel.GetBatteryState();
		GameAnalytics.NewDesignEvent("Gameplay:Begin:" + message);
		gameStartTime = Time.time;
		// Starts the currency collection that GameEnd reads and then switches off.
		CurrencyManager.instance.SetGameplayTrackingState(true);
	}

	public void GameEnd(bool isContinue, int score, string characterName, int cameraIndex)
	{
		string message = (isContinue ? "Continue" : "Fresh");
		message = message + ":" + characterName;
		GameAnalytics.NewDesignEvent("Gameplay:End:Camera" + cameraIndex + ":" + message, score);
		// The currency gathered during the run is logged as earned before tracking is turned off.
		EarnCurrency("Gameplay", CurrencyManager.instance.gameplayCurrency);
		CurrencyManager.instance.SetGameplayTrackingState(false);
	}

	public void Equip(string itemName, string equippedFrom)
	{
		GameAnalytics.NewDesignEvent("Equip:" + equippedFrom + ":" + itemName);
	}

	public void PresentPinball()
	{
		GameAnalytics.NewDesignEvent("Pinball:Present");
	}

	public void EnterPinball()
	{
		GameAnalytics.NewDesignEvent("Pinball:Enter");
	}

	public void StartPinball(CaseHandler.CaseType caseType, Currency spend)
	{
		GameAnalytics.NewDesignEvent("Pinball:Begin:" + caseType);
		pinballStartTime = Time.time;
		SpendCurrency("Pinball", spend);
	}

	public void EndPinball(CaseHandler.CaseType caseType, string itemReward)
	{
		GameAnalytics.NewDesignEvent("Pinball:End:" + caseType + ":" + itemReward, Time.time - pinballStartTime);
	}

	public void DailyWheel()
	{
		GameAnalytics.NewDesignEvent("Wheel:Daily");
	}

	public void AdWheel(ShowResult _result)
	{
		GameAnalytics.NewDesignEvent("Wheel:Ad" + _result);
	}

	public void ClaimWheel(Currency amount)
	{
		EarnCurrency("Wheel", amount);
		GameAnalytics.NewDesignEvent("Wheel:Claim");
	}

	public void ReceivedRental(string _rewardName)
	{
		GameAnalytics.NewDesignEvent("Rental:" + _rewardName);
	}

	public void PresentRevive()
	{
		GameAnalytics.NewDesignEvent("Revive:Present");
	}

	public void ClaimRevive()
	{
		GameAnalytics.NewDesignEvent("Revive:Claim");
		// A revive counts as a continued run: it restarts the gameplay timer and tracking without
		// a GameEnd in between.
		GameStart(true);
	}

	public void SocialPlatformLogin(string platform)
	{
		GameAnalytics.NewDesignEvent("Social:Login:" + platform);
	}

	public void SocialPlatformLogout(string platform)
	{
		GameAnalytics.NewDesignEvent("Social:Logout:" + platform);
	}

	private void LogEarnCurrency(string acquiredFrom, string currencyType, int amount)
	{
		// The source name is passed as both item type and item id.
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currencyType, amount, acquiredFrom, acquiredFrom);
	}

	private void LogSpendCurrency(string spentOn, string currencyType, int amount)
	{
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currencyType, amount, spentOn, spentOn);
	}

	/// <summary>
	/// Each colour with a positive amount becomes its own resource event; zero or negative parts
	/// are skipped, e.g. green 5 and red 0 log one Green event of 5.
	/// </summary>
	public void EarnCurrency(string acquiredFrom, Currency amount)
	{
		if (amount.green > 0)
		{
			LogEarnCurrency(acquiredFrom, "Green", amount.green);
		}
		if (amount.yellow > 0)
		{
			LogEarnCurrency(acquiredFrom, "Yellow", amount.yellow);
		}
		if (amount.red > 0)
		{
			LogEarnCurrency(acquiredFrom, "Red", amount.red);
		}
		if (amount.universal > 0)
		{
			LogEarnCurrency(acquiredFrom, "Universal", amount.universal);
		}
	}

	/// <summary>
	/// Same per-colour split as EarnCurrency, logged as sinks.
	/// </summary>
	public void SpendCurrency(string spentOn, Currency spend)
	{
		if (spend.green > 0)
		{
			LogSpendCurrency(spentOn, "Green", spend.green);
		}
		if (spend.yellow > 0)
		{
			LogSpendCurrency(spentOn, "Yellow", spend.yellow);
		}
		if (spend.red > 0)
		{
			LogSpendCurrency(spentOn, "Red", spend.red);
		}
		if (spend.universal > 0)
		{
			LogSpendCurrency(spentOn, "Universal", spend.universal);
		}
	}

	public void VirtualPurchaseStep(string step)
	{
		GameAnalytics.NewDesignEvent("Virtual Purchase:" + step);
	}

	public void InAppPurchase(Product product, string itemType, string itemId, string cartType)
	{
		string currencyCode = product.metadata.isoCurrencyCode;
		// Price in smallest currency units, e.g. 1.99 becomes 199; decimal.ToInt32 drops any
		// fraction left after the multiply.
		int amountInSmallestUnits = decimal.ToInt32(product.metadata.localizedPrice * 100);
		// The receipt is JSON whose Payload field is itself a JSON string holding the store's json
		// data and signature, so it is decoded twice.
		Hashtable receipt = (Hashtable)GameAnalyticsSDK.Utilities.GA_MiniJSON.JsonDecode(product.receipt);
		Hashtable payload = (Hashtable)GameAnalyticsSDK.Utilities.GA_MiniJSON.JsonDecode((string)receipt["Payload"]);
		string cartData = (string)payload["json"];
		string signature = (string)payload["signature"];
		GameAnalytics.NewBusinessEventGooglePlay(currencyCode, amountInSmallestUnits, itemType, itemId, cartType, cartData, signature);
	}

	public void IAPStep(string step)
	{
		GameAnalytics.NewDesignEvent("IAP:" + step);
	}

	public void BeginAd(string _adType)
	{
		GameAnalytics.NewDesignEvent("Ad:Begin:" + _adType);
		// Restart zeroes and starts the watch, so a BeginAd with no EndAd before it simply begins
		// a fresh timing.
		adStopWatch.Restart();
	}

	public void EndAd(ShowResult result)
	{
		adStopWatch.Stop();
		float elapsedSeconds = (float)adStopWatch.Elapsed.TotalSeconds;
		// Elapsed time is capped at 150 s, e.g. 200 s is reported as 150.
		elapsedSeconds = Mathf.Min(elapsedSeconds, 150f);
		GameAnalytics.NewDesignEvent("Ad:End:" + result, elapsedSeconds);
	}
}
