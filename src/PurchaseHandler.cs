/*
 * Turns completed in-app store purchases into on-screen rewards, with one public handler per item,
 * each taking the Unity IAP Product. Coin packs and the coin exchange build a single universal
 * CoinRewardObject and pass it to PrizeManager through UniversalCurrencyAnimation. The accessory
 * goes through GentlemanAnimation, and the welcome bundle is handed to BundleUI. After showing the
 * reward, each completion handler raises the static OnPurchaseComplete event and reports the sale
 * to AnalyticsManager. Apart from the exchange's RemoveCurrency call, no method here changes
 * balances or unlock state itself; the reward objects are passed on instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class PurchaseHandler : MonoBehaviour
{
    public AccessoryRewardObject gentleman;
    public BundleObject welcomeBundle;

    /// <summary>
    /// Static, so any listener can subscribe without a reference to this component. It is null when
    /// nobody listens, which is why every raise is guarded by a null check.
    /// </summary>
    public static System.Action OnPurchaseComplete;

    public List<RewardObject> prizesToGive;

    public void OnCoinSmallPurchaseComplete(Product product)
    {
        // The fourth constructor argument is the universal amount, since currency.universal is
        // what gets animated; the same Currency value is then reported as earned. The Small,
        // Medium, Large and Jumbo packs pass 200, 1200, 2500 and 6500 here.
        Currency currency = new Currency(0, 0, 0, 200);
        UniversalCurrencyAnimation(currency.universal);

        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete();
        }
        AnalyticsManager.instance.InAppPurchase(product, "Coin Pack", "Coins Small", "Shop");
        AnalyticsManager.instance.EarnCurrency("IAP", currency);
    }
    public void OnCoinMediumPurchaseComplete(Product product)
    {
        Currency currency = new Currency(0, 0, 0, 1200);
        UniversalCurrencyAnimation(currency.universal);

        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete();
        }
        AnalyticsManager.instance.InAppPurchase(product, "Coin Pack", "Coins Medium", "Shop");
        AnalyticsManager.instance.EarnCurrency("IAP", currency);
    }
    public void OnCoinLargePurchaseComplete(Product product)
    {
        Currency currency = new Currency(0, 0, 0, 2500);
        UniversalCurrencyAnimation(currency.universal);

        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete();
        }
        AnalyticsManager.instance.InAppPurchase(product, "Coin Pack", "Coins Large", "Shop");
        AnalyticsManager.instance.EarnCurrency("IAP", currency);
    }
    public void OnCoinJumboPurchaseComplete(Product product)
    {
        Currency currency = new Currency(0, 0, 0, 6500);
        UniversalCurrencyAnimation(currency.universal);

        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete();
        }
        AnalyticsManager.instance.InAppPurchase(product, "Coin Pack", "Coins Jumbo", "Shop");
        AnalyticsManager.instance.EarnCurrency("IAP", currency);
    }
    public void OnGentlemanPurchaseComplete(Product product)
    {
        GentlemanAnimation();

        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete();
        }
        // The purchase popup is hidden only in the CharacterSelect scene; in other scenes it is
        // left as it is.
        if(SceneManager.GetActiveScene().name=="CharacterSelect")
        {
            PurchasePopup.instance.Hide();
        }

        AnalyticsManager.instance.InAppPurchase(product, "Accessory", "Gentleman", "Shop");
    }
    public void OnCoinExchangePurchaseComplete(Product product)
    {
        Currency currency = CurrencyManager.instance.Currency;
        // The total is taken before RemoveCurrency runs, so it holds the pre-exchange balance:
        // green 10, yellow 5 and red 3 give 18 universal coins shown.
        int TotalCoins = currency.green + currency.yellow + currency.red;
        // Universal stays 0 in this removal, so only the full green, yellow and red amounts are
        // taken away.
        CurrencyManager.instance.RemoveCurrency(new Currency(currency.green, currency.yellow, currency.red, 0));

        UniversalCurrencyAnimation(TotalCoins);
        CameraMovement.instance.ShowCoinConversion(currency);

        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete();
        }

        AnalyticsManager.instance.InAppPurchase(product, "Exchange", "Coin Exchange", "Shop");
    }
    private void UniversalCurrencyAnimation(int amount)
    {
        // The shop is closed before the prize screen opens.
        ShopUI.instance.HideShop();

        // The action and button lists are parallel: the single Continue button at index 0 runs
        // PrizeManager.Hide. Its label comes from continueString, indexed by the current language
        // enum.
        List<System.Action> actionsList = new List<System.Action>();
        List<string> buttonsList = new List<string>();
        List<RewardObject> prizesList = new List<RewardObject>();
        actionsList.Add(PrizeManager.instance.Hide);
        buttonsList.Add(LanguageController.instance.continueString[(int)LanguageController.language]);

        CoinRewardObject reward = new CoinRewardObject();
        reward.amount = amount;
        // BatteryState.None is the universal coin reward.
        reward.color = BatteryState.None;
        prizesList.Add(reward);

        // Empty lists fill the remaining arguments; only the final flag differs from the one
        // GentlemanAnimation passes.
        PrizeManager.instance.Show(actionsList,buttonsList,new List<int>(),prizesList,new List<string>() ,false, false);
    }
    private void GentlemanAnimation()
    {
        ShopUI.instance.HideShop();

        List<System.Action> actionsList = new List<System.Action>();
        List<string> buttonsList = new List<string>();
        List<RewardObject> prizesList = new List<RewardObject>();
        actionsList.Add(PrizeManager.instance.Hide);
        buttonsList.Add(LanguageController.instance.continueString[(int)LanguageController.language]);

        // Shows the inspector-assigned gentleman accessory asset rather than a newly built reward
        // object.
        prizesList.Add(gentleman);

        PrizeManager.instance.Show(actionsList, buttonsList, new List<int>(), prizesList, new List<string>(), false, true);
    }

    public void OnWeclomeBundlePurchaseComplete(Product product)
    {
        WelcomeBundleAnimation();

        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete();
        }

        AnalyticsManager.instance.InAppPurchase(product, "Bundle", "Welcome Bundle", "Shop");
    }
    private void WelcomeBundleAnimation()
    {
        // The bundle panel is hidden before BundleUI.UnlockBundle receives the inspector-assigned
        // welcomeBundle.
        BundleUI.instance.Hide();
        BundleUI.instance.UnlockBundle(welcomeBundle);
    }

    public void OnAnyPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
    }
    /// <summary>
    /// Runs when a buy button is pressed, before the store returns a result, and only logs an
    /// analytics step.
    /// </summary>
    public void OnPurchaseInitiated()
    {
        AnalyticsManager.instance.IAPStep("Buy Button");
    }
}
