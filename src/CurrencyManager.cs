/*
 * Holds the player's four-part currency balance, keeps it in SaveManager's data and animates the
 * counters in PersistentUI. The persistent singleton loads the saved balance in Start. AddCurrency
 * and RemoveCurrency tween the counters from the old balance toward the new one before changing
 * it. AddCurrency also saves and can play a sound. While gameplay tracking is on, additions are
 * also summed in gameplayCurrency.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrencyManager : MonoBehaviour
{
    public GameObject currencyPrefab;
    /// <summary>
    /// Indices 0 to 3 are read as green, yellow, red and universal coin sprites by BundleUI.
    /// </summary>
    public Sprite[] coinSprites;

    public Currency Currency { get; private set; }

    public Currency gameplayCurrency { get; private set; }
    private bool isTrackingGameplay;
    
    public static CurrencyManager instance;

    private void Awake()
    {
        if (!instance)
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
        Currency = SaveManager.instance.saveData.player_currency;

        PersistentUI.instance.greenCurrency.text = Currency.green.ToString();
        PersistentUI.instance.yellowCurrency.text = Currency.yellow.ToString();
        PersistentUI.instance.redCurrency.text = Currency.red.ToString();
        PersistentUI.instance.universalCurrency.text = Currency.universal.ToString();
    }

    public void AddCurrency(Currency _amount, bool playSFX = true, bool playAnimation = true)
    {
        if(playAnimation)
        {
            // Runs before Currency changes, so the tween starts from the old balance.
            CoinAnimation(true, Currency, _amount, 1f);
        }
        
        if(isTrackingGameplay)
        {
            gameplayCurrency += _amount;
        }
        
        Currency += _amount;
        // AddCurrency saves at once, while RemoveCurrency only updates saveData.
        SaveManager.instance.saveData.player_currency = Currency;
        SaveManager.instance.Save();

        if(playSFX)
        {
            AudioManager.instance.PlayAudioClip(SFXType.Collect, 1);
        }
    }
    public void RemoveCurrency(Currency _amount)
    {
        CoinAnimation(false, Currency, _amount, 1f);
        Currency -= _amount;
        SaveManager.instance.saveData.player_currency = Currency;
    }

    private void CoinAnimation(bool isAdding, Currency currentCoins, Currency amount, float time)
    {
        LeanTweenType easeType;
        int multiplier;
        if(isAdding)
        {
            multiplier = 1;
            easeType = LeanTweenType.easeInSine;
        }
        else
        {
            multiplier = -1;
            easeType = LeanTweenType.easeOutSine;
        }
        
        // Only positive parts animate. The multiplier of -1 makes a removal count down, with
        // sine-in easing for gains and sine-out for losses.
        if(amount.green > 0)
        {
            CoinTextTween(PersistentUI.instance.greenCurrency, currentCoins.green, amount.green * multiplier, time, easeType);
        }
        if(amount.yellow > 0)
        {
            CoinTextTween(PersistentUI.instance.yellowCurrency, currentCoins.yellow, amount.yellow * multiplier, time, easeType);
        }
        if(amount.red > 0)
        {
            CoinTextTween(PersistentUI.instance.redCurrency, currentCoins.red, amount.red * multiplier, time, easeType);
        }
        if(amount.universal > 0)
        {
            CoinTextTween(PersistentUI.instance.universalCurrency, currentCoins.universal, amount.universal * multiplier, time, easeType);
        }
    }

    private void CoinTextTween(Text target, int from, int amount, float time, LeanTweenType easeType)
    {
        // A change of two coins or fewer jumps at once. Adding 2 to 10 shows 12 immediately, while
        // adding 3 counts up over the given time.
        if(amount <= 2 && amount >= -2)
            time = 0f;
        
        int scaleTweenID = -1;

        LeanTween.value(gameObject, (float coinValue) =>
        {
            target.text = coinValue.ToString("0");

            // Each text update cancels the previous pulse and resets the scale before starting a
            // new 0.05 s ping-pong to 1.1x on the parent, so pulses never stack.
            LeanTween.cancel(scaleTweenID);
            target.transform.parent.localScale = Vector3.one;
            scaleTweenID = LeanTween.scale(target.transform.parent.gameObject, Vector3.one * 1.1f, 0.05f).setEase(LeanTweenType.easeInSine).setLoopPingPong(1).uniqueId;
        }, from, from + amount, time).setEase(easeType);
    }

    public void SetGameplayTrackingState(bool state)
    {
        // Turning tracking on starts a fresh zero total. Turning it off keeps the last total
        // readable.
        isTrackingGameplay = state;
        if(isTrackingGameplay)
        {
            gameplayCurrency = new Currency();
        }
    }
}
