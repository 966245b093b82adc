using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coins fly from where they were won to the coin counter and play the collect sound there.
/// Play's callback runs when its coin arrives; PlayMany credits the coins itself.
/// </summary>
public class CoinCollectionAnimation : MonoBehaviour
{
	public static CoinCollectionAnimation instance;

	[Header("Coins")]
	[Tooltip("Copied for each flying coin; its sprite is set from CurrencyManager.coinSprites.")]
	public Image coinPrefab;
	public RectTransform target;
	public float flightTime = 0.5f;

	void Awake()
	{
		instance = this;
	}

	public void Play(Vector3 screenPosition, BatteryState state, Action onComplete)
	{
		// Coroutines cannot run on an inactive object, so the callback runs at once.
		if (!isActiveAndEnabled)
		{
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}

		StartCoroutine(FlyRoutine(screenPosition, state, onComplete));
	}

	/// <summary>
	/// Credits amount at once, so the coins are not lost if the scene closes mid-flight, and sends
	/// one coin of each colour in it.
	/// </summary>
	public void PlayMany(Currency amount, Vector3 screenPosition)
	{
		if (amount == null || (amount.green == 0 && amount.yellow == 0 && amount.red == 0 && amount.universal == 0))
		{
			return;
		}

		// Each coin plays the collect sound as it arrives.
		CurrencyManager.instance.AddCurrency(amount, false);

		if (amount.green > 0)
		{
			Play(screenPosition, BatteryState.GreenBattery, null);
		}
		if (amount.yellow > 0)
		{
			Play(screenPosition, BatteryState.YellowBattery, null);
		}
		if (amount.red > 0)
		{
			Play(screenPosition, BatteryState.RedBattery, null);
		}
		if (amount.universal > 0)
		{
			Play(screenPosition, BatteryState.None, null);
		}
	}

	IEnumerator FlyRoutine(Vector3 from, BatteryState state, Action onComplete)
	{
		Image coin = Instantiate(coinPrefab, transform);
		coin.sprite = GetCoinSprite(state);
		coin.gameObject.SetActive(true);
		coin.transform.position = from;

		Vector3 to = target.position;
		float time = 0f;

		while (time < flightTime)
		{
			yield return null;
			time += Time.deltaTime;
			coin.transform.position = from + (to - from) * Mathf.Clamp01(time / flightTime);
		}

		Destroy(coin.gameObject);

		AudioManager.instance.PlayAudioClip(SFXType.Collect);

		if (onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>
	/// Sprites are green, yellow, red, then universal at index 3.
	/// </summary>
	Sprite GetCoinSprite(BatteryState state)
	{
		int index = state == BatteryState.None ? 3 : (int)state;
		return CurrencyManager.instance.coinSprites[index];
	}
}
