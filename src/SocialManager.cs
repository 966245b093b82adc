/*
 * Wraps Unity's Social API as a persistent singleton: Awake activates the Google Play Games
 * platform and starts TestFairy, and Start authenticates the local user. Callers pass achievements
 * and leaderboards as enums, which lookup tables translate into platform ID strings; the report
 * methods read the Google tables. Reports and score loads complete through callbacks that either
 * log the outcome or fill a list. GetFriendScores builds FriendScore entries from the loaded
 * leaderboard scores.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialManager : MonoBehaviour {
	public enum Achievements
	{
		None = -1,
		BatteryBaby = 0,
		BatteryBoy,
		BatteryMan,
		ForgotToCharge,
		ThreesAParty,
		Whoops,
		PyramidScheme,
		Collector
	}

	public enum Leaderboards {
		None = -1,
		Score = 0,
		Level = 1
	}

	public static SocialManager instance;
	
	public Sprite defaultUserSprite;
	public string rateUsAndroidLink;
	public string rateUsIOSLink;
	
	/// <summary>
	/// Maps each enum value to its Google Play ID; None has no entry.
	/// </summary>
	private Dictionary<Achievements, string> googleAchievementIDs = new Dictionary<Achievements, string>()
	{
		{ Achievements.BatteryBaby, "GOOGLE_ACHIEVEMENT_ID_BATTERY_BABY"},
		{ Achievements.BatteryBoy, "GOOGLE_ACHIEVEMENT_ID_BATTERY_BOY"},
		{ Achievements.BatteryMan, "GOOGLE_ACHIEVEMENT_ID_BATTERY_MAN"},
		{ Achievements.ForgotToCharge, "GOOGLE_ACHIEVEMENT_ID_FORGOT_TO_CHARGE"},
		{ Achievements.ThreesAParty, "GOOGLE_ACHIEVEMENT_ID_THREES_A_PARTY"},
		{ Achievements.Whoops, "GOOGLE_ACHIEVEMENT_ID_WHOOPS"},
		{ Achievements.PyramidScheme, "GOOGLE_ACHIEVEMENT_ID_PYRAMID_SCHEME"},
		{ Achievements.Collector, "GOOGLE_ACHIEVEMENT_ID_COLLECTOR"}
	};
	
	private Dictionary<Achievements, string> appleAchievementIDs = new Dictionary<Achievements, string>()
	{
		{ Achievements.BatteryBaby, "bb_batteryBaby"},
		{ Achievements.BatteryBoy, "bb_batteryBoy"},
		{ Achievements.BatteryMan, "bb_batteryMan"},
		{ Achievements.ForgotToCharge, "bb_forgotToCharge"},
		{ Achievements.ThreesAParty, "bb_threesAParty"},
		{ Achievements.Whoops, "bb_whoops"},
		{ Achievements.PyramidScheme, "bb_pyramidScheme"},
		{ Achievements.Collector, "bb_forgotToCharge"}
	};

	private Dictionary<Leaderboards, string> googleLeaderboardIDs = new Dictionary<Leaderboards, string>()
	{
		{ Leaderboards.Score, "GOOGLE_LEADERBOARD_ID_SCORE"},
		{ Leaderboards.Level, "GOOGLE_LEADERBOARD_ID_LEVEL"}
		
	};
	
	private Dictionary<Leaderboards, string> appleLeaderboardIDs = new Dictionary<Leaderboards, string>()
	{
		{ Leaderboards.Score, "battery_boy_score_leaderboard"},
		{ Leaderboards.Level, "battery_boy_level_leaderboard"}
		
	};

	void Awake () {
		if (!instance) {
			instance = this;
			DontDestroyOnLoad (gameObject);
			// Activating Play Games makes it the active Social platform, so the later Social calls
			// in this class go to Google Play.
			GooglePlayGames.PlayGamesPlatform.Activate();

			TestFairyUnity.TestFairy.begin("TESTFAIRY_APP_TOKEN");
		} else {
			Destroy (gameObject);
		}
	}

	void Start () {
		Social.localUser.Authenticate ((bool success) => {
		});
	}

	public void ReportAchievement(Achievements _achievement, float _percentOf100 = 100f)
	{
		string achievementID = string.Empty;
		
		// For a key with no entry, such as Achievements.None, TryGetValue sets achievementID to
		// null, so the null check below skips reporting.
		googleAchievementIDs.TryGetValue(_achievement, out achievementID);
		
		if (achievementID != null)
		{
			if (achievementID != string.Empty)
			{
				// _percentOf100 is on a 0 to 100 scale; the default of 100 reports the achievement
				// as complete.
				Social.ReportProgress(achievementID, _percentOf100, (bool success) => {
					if (success) {
						Debug.Log("Reported achievement");
					} else {
						Debug.Log("Failed to report achievement");
					}
				});
			}
		}
	}
	
	public void ReportScore (Leaderboards _leaderboard, int _value) {
		string boardID = string.Empty;

		// The lookup works as in ReportAchievement: Leaderboards.None yields null, and nothing is
		// sent.
		googleLeaderboardIDs.TryGetValue(_leaderboard, out boardID);
		
		if (boardID != null)
		{
			if (boardID != string.Empty)
			{
				Social.ReportScore(_value, boardID, (success) => {
					if (success) {
						Debug.Log("Reported Score");
					} else {
						Debug.Log("Failed to report score");
					}
				});
			}
		}
	}
	
	public void ShowLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}
	
	public List<FriendScore> GetFriendScores()
	{
		List<FriendScore> friends = new List<FriendScore>();
		
		ILeaderboard board = Social.CreateLeaderboard();
		
		string boardID = string.Empty;
		googleLeaderboardIDs.TryGetValue(Leaderboards.Score, out boardID);
		
		if (boardID != string.Empty)
		{
			board.id = boardID;
		}
		
		// Scores arrive in this callback, so entries are added to the returned list when loading
		// completes rather than before the method returns.
		board.LoadScores((bool result) => {
			Debug.Log("Received " + board.scores.Length + " scores");
			
			for (int i = 0; i < board.scores.Length; ++i)
			{
				IScore score = board.scores[i];
				
				// The score value is a long, and this cast narrows it to int.
				friends.Add(new FriendScore("Test", score.userID, (int)score.value, defaultUserSprite, true));
			}
		});
		
		return friends;
	}

	public void RateUs()
	{
		// Opens the Android store link that is set on this component.
		Application.OpenURL(rateUsAndroidLink);
	}
}
