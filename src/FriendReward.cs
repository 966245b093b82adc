/*
 * A marker on the track for one leaderboard entry, either a friend's or the local user's. Setup
 * fills its colors, icon, name and score. When the player enters its trigger before game over, it
 * raises OnFriendScorePassed and plays a coin animation that adds one unit of currency when it
 * finishes. It counts non-local friends passed, animates the bars and disables its collider so it
 * fires only once.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;

public class FriendReward : MonoBehaviour
{
	public Image leftBar;
	public Image rightBar;
	public Image icon;

	public Collider localCollider;
	public CanvasGroup alphaFadeGroup;
	
	public Color friendRewardColor;
	public Color localUserColor;
	
	public Text friendName;
	public Text scoreText;
	
	FacebookManager.FBUserScore friendInfo;
	public FacebookManager.FBUserScore FriendInfo { get { return friendInfo; } }
	
	public static Action<FacebookManager.FBUserScore, bool> OnFriendScorePassed;
	
	void Awake()
	{
		// Awake tags the object and makes its collider a trigger so OnTriggerEnter receives the
		// player.
		tag = "Friend";
		localCollider.isTrigger = true;
	}
	
	public void Setup(FacebookManager.FBUserScore _friendInfo)
	{
		friendInfo = _friendInfo;
		
		leftBar.color = rightBar.color = friendInfo.isLocalUser ? localUserColor : friendRewardColor;
		
		// When logged out, the icon comes from the character saved with the high score. If that id
		// resolves to nothing, the current character is used and its id is written back to the
		// save.
		if(FacebookManager.instance.IsLoggedIn)
			icon.sprite = _friendInfo.picture;
		else
		{
			CharacterRewardObject c = (CharacterRewardObject)UnlocksManager.instance.GetUnlockWithID(SaveManager.instance.saveData.player_highscore_character);
			
			if(c == null)
			{
				c = CharacterManager.instance.currentCharacterObject;
				
				SaveManager.instance.saveData.player_highscore_character = c.unlockId;
			}
			
			icon.sprite = c.icon;
		}
		
		friendName.text = _friendInfo.name;
		// "n0" groups thousands with no decimals, e.g. 12345 becomes "12,345" in an English
		// culture.
		scoreText.text = _friendInfo.score.ToString("n0");
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player") && !Player.instance.gameOver)
		{
			if(OnFriendScorePassed != null)
				OnFriendScorePassed(FriendInfo, friendInfo.isLocalUser);
			
			//Give out rewards
			Currency rewardAmount = new Currency();
			
			rewardAmount.SetToState(BatteryState.None, 1);
			
			// The currency is added only in the animation's completion callback, not at the moment
			// of contact.
			CoinCollectionAnimation.instance.Play(
				Camera.main.WorldToScreenPoint(transform.position), 
				BatteryState.None,
				() => CurrencyManager.instance.AddCurrency(rewardAmount, true, true));
			
			if(!friendInfo.isLocalUser)
				SaveManager.instance.saveData.friendsPassed++;
			
			StartCoroutine(AnimateReward());
			
			localCollider.enabled = false;
		}
	}
	
	IEnumerator AnimateReward()
	{		
		// The bars flash toward white and back in a ping-pong that repeats twice, 0.25 s per leg.
		LeanTween.value(gameObject, leftBar.color, Color.white, .25F).
			setOnUpdate((Color color) => leftBar.color = rightBar.color = color).
			setEase(LeanTweenType.easeInQuad).
			setLoopPingPong().
			setRepeat(2);
		
		LeanTween.alphaCanvas(alphaFadeGroup, 0, .5F).
			setEase(LeanTweenType.easeOutQuad);
		
		// After 0.15 s, both bars drain from full to empty over 4 seconds.
		LeanTween.value(gameObject, 1, 0, 4).
			setDelay(.15F).
			setOnUpdate(
			(float fill) => 
			leftBar.fillAmount = rightBar.fillAmount = fill);
		
		
		// Plays four bumper sounds 0.05 s apart.
		for(int i = 0; i < 4; i++)
		{
			AudioManager.instance.PlayAudioClip(SFXType.pb_bumper, 1);
			
			yield return new WaitForSeconds(.05F);
		}
	}
	
	
	
	void OnDestroy()
	{
		// Cancels this object's tweens so their callbacks stop touching its bars after
		// destruction.
		LeanTween.cancel(gameObject, false);
	}
}
