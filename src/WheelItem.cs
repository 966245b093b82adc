/*
 * One slot on the prize wheel. Setup fills it either as a coin prize with a count and a
 * battery-colored coin sprite, or as an item with its own icon and a timer badge. Highlight then
 * moves it between a selected look and a dimmed one, instantly or by tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class WheelItem : MonoBehaviour
{
    [HideInInspector] public RewardObject reward;
    public Image icon;
    public Text countText;
    public Image timerIcon;
    CanvasGroup canvasGroup;
    public CanvasGroup highlightGroup;
    /// <summary>
    /// Coin icons are drawn 150 units square and item icons 250.
    /// </summary>
    float coinSize = 150;
    float itemSize = 250;
    /// <summary>
    /// Alpha of the whole item while it is not highlighted.
    /// </summary>
    float deselectedAlpha = 0.25f;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Writes amount and color into the passed asset itself and keeps that reference, so every
    /// holder of the same CoinRewardObject sees the latest values; an amount of 50 shows "x50".
    /// </summary>
    public void Setup(CoinRewardObject _coins, BatteryState _color, int _amount)
    {
        _coins.amount = _amount;
        _coins.color = _color;
        reward = _coins;
        timerIcon.gameObject.SetActive(false);
        countText.gameObject.SetActive(true);
        countText.text = "x" + _amount;

        // The coin sprite order is GreenBattery, YellowBattery, RedBattery, then None at index 3, which
        // differs from the order of the switch cases.
        switch (_color)
        {
            case BatteryState.None:
                icon.sprite = CurrencyManager.instance.coinSprites[3];
                break;
            case BatteryState.GreenBattery:
                icon.sprite = CurrencyManager.instance.coinSprites[0];
                break;
            case BatteryState.YellowBattery:
                icon.sprite = CurrencyManager.instance.coinSprites[1];
                break;
            case BatteryState.RedBattery:
                icon.sprite = CurrencyManager.instance.coinSprites[2];
                break;
        }

        icon.rectTransform.sizeDelta = new Vector2(coinSize, coinSize);
    }
    /// <summary>
    /// Item prizes show their own icon and the timer badge instead of a count.
    /// </summary>
    public void Setup(RewardObject _rental)
    {
        reward = _rental;
        icon.sprite = _rental.icon;
        timerIcon.gameObject.SetActive(true);
        countText.gameObject.SetActive(false);
        icon.rectTransform.sizeDelta = new Vector2(itemSize, itemSize);
    }

    /// <summary>
    /// A time of zero or less applies the state at once; otherwise both groups tween over _time
    /// with an ease-out sine. Deselected keeps the item at 0.25 alpha rather than hiding it.
    /// </summary>
    public void Highlight(bool _highlighted, float _time = 0)
    {
        if (_time <= 0)
        {
            if (_highlighted)
            {
                highlightGroup.alpha = 1;
                canvasGroup.alpha = 1;
            }
            else
            {
                highlightGroup.alpha = 0;
                canvasGroup.alpha = deselectedAlpha;
            }
            return;
        }

        if (_highlighted)
        {
            LeanTween.alphaCanvas(highlightGroup, 1, _time).setEase(LeanTweenType.easeOutSine);
            LeanTween.alphaCanvas(canvasGroup, 1, _time).setEase(LeanTweenType.easeOutSine);
        }
        else
        {
            LeanTween.alphaCanvas(highlightGroup, 0, _time).setEase(LeanTweenType.easeOutSine);
            LeanTween.alphaCanvas(canvasGroup, deselectedAlpha, _time).setEase(LeanTweenType.easeOutSine);
        }
    }

    /// <summary>
    /// Unlike Highlight(false), this leaves the item fully opaque with no highlight.
    /// </summary>
    public void ResetHighlight()
    {
        highlightGroup.alpha = 0;
        canvasGroup.alpha = 1;
    }
}
