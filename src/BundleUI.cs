/*
 * Drives the bundle detail popup. Setup fills the banner, the title, an optional welcome-bundle
 * countdown, the purchase controls, a spotlight for the first reward and rows for the other
 * rewards and bonus coins, then slides the popup in. Purchase spends universal currency at a price
 * scaled by how much of the bundle is still locked. UnlockBundle then grants the bundle through
 * UnlocksManager, shows the prizes and tells BundleBannerUI to refresh. Show and Hide tween the
 * popup and scrim, and save and restore the scene fog setting. SetupPurchaseButton also reruns
 * whenever the shop hides, so the price display follows currency bought there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BundleUI : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only.
    /// </summary>
    public static BundleUI instance;
    public RectTransform masterCanvas;
    public RectTransform bundlePopup;
    public CanvasGroup scrim;

    [Header("UI")]
    public Image banner;
    public Text title;
    public Text timeLeft;
    public GradientColor menuAnimation;
    public Button closeButton;

    public Animator spotlightAnimation;
    public GameObject spotlightModelParent;
    public Image spotlightSprite;
    public Text spotlightText;

    public List<BundleRewardPiece> rewardPieces;

    public GameObject virtualPurchaseGroup;
    public Button virtualPurchaseButton;
    public Text currentAmount;
    public Text purchaseAmount;
    public Image purchaseShop;

    public Button welcomeBundlePurchaseButton;

    // Test variables
    public BundleObject testBundle;

    /// <summary>
    /// Duration in seconds of the scrim fade and popup slide in both Show and Hide.
    /// </summary>
    public static readonly float animationTime = 0.3f;

    /// <summary>
    /// Captured in Show and written back to RenderSettings.fog in Hide. Calling Hide before any
    /// Show writes false.
    /// </summary>
    private bool isFogEnabled;

    /// <summary>
    /// The bundle last passed to Setup. It is null until then, and SetupPurchaseButton returns
    /// early while it is null.
    /// </summary>
    private BundleObject bundle;
    /// <summary>
    /// Filled through the out parameter of GenerateCharacterGameObject for accessory, character and
    /// skin spotlights. Hide reads it to turn unlocked visuals back off.
    /// </summary>
    private CharacterRig currentCharacterRig;
    public bool IsOpen { get; private set; }

    /// <summary>
    /// Later instances are not registered, but unlike the other singletons here they are also not
    /// destroyed.
    /// </summary>
    public void Awake()
    {
        if(instance == null)
            instance = this;
    }

    /// <summary>
    /// Refreshes the price display whenever the shop closes, for example after buying currency. It
    /// unsubscribes in OnDisable, so a disabled popup gets no calls.
    /// </summary>
    private void OnEnable()
    {
        ShopUI.OnHideShop += SetupPurchaseButton;
    }

    private void OnDisable()
    {
        ShopUI.OnHideShop -= SetupPurchaseButton;
    }

    public void Setup(BundleObject _bundle)
    {
        bundle = _bundle;
        // Stops the countdown of an earlier Setup, so at most one countdown writes the label.
        StopAllCoroutines();

        banner.sprite = bundle.banner;
        title.text = bundle.bundleName[(int)LanguageController.language];

        // Welcome Bundle Timer
        if(bundle.unlockId == "B_1")
        {
            // The welcome bundle "B_1" runs for seven days from the first app open recorded in
            // BundleBannerUI.Awake. Opened 6 days 20 h ago, the span is 4 h, so the label shows
            // "04:00:00" and a countdown starts. With more than a day left only whole days show.
            // At zero or below no branch runs and the label keeps its previous text.
            TimeSpan span = SaveManager.instance.saveData.player_first_open.AddDays(7) - DateTime.Now;
            if(span.Days > 0)
            {
                timeLeft.text = string.Format("{0} " + LanguageController.instance.dayString[(int)LanguageController.language], span.Days);
            }
            else if(span.Hours > 0)
            {
                timeLeft.text = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
                StartCoroutine(CountdownRoutine(span));
            }
            else if(span.Minutes > 0 || span.Seconds > 0)
            {
                timeLeft.text = string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
                StartCoroutine(CountdownRoutine(span));
            }
        }
        else
        {
            timeLeft.text = string.Empty;
        }

        // Needs the bundle field assigned above, otherwise it returns without touching the
        // buttons.
        SetupPurchaseButton();

        // The first reward is the spotlight, so bundle.bundle must hold at least one item. The
        // reward rows below start at index 1.
        RewardObject spotlight = bundle.bundle[0];
        spotlightText.text = spotlight.rewardName[(int)LanguageController.language];
        
        // Vector3.left * 10 gives (-10, 0, 0), a fixed tilt about the X axis that is reapplied on
        // each Setup.
        spotlightModelParent.transform.localEulerAngles = Vector3.left * 10;
        if(spotlightModelParent.transform.childCount > 0)
            spotlightModelParent.transform.KillTheChildren();
        
        // The default is the animated 3D model view. Track and coin spotlights switch to the flat
        // sprite and stop the animator.
        spotlightModelParent.gameObject.SetActive(true);
        spotlightSprite.gameObject.SetActive(false);
        spotlightAnimation.enabled = true;


        if(spotlight is TrackRewardObject)
        {
            TrackRewardObject t = spotlight as TrackRewardObject;

            spotlightText.text = t.rewardName[(int)LanguageController.language];
            spotlightSprite.sprite = t.icon;
            spotlightAnimation.enabled = false;
            spotlightModelParent.gameObject.SetActive(false);
            spotlightSprite.gameObject.SetActive(true);
        }
        else if(spotlight is AccessoryRewardObject)
        {
            AccessoryRewardObject a = spotlight as AccessoryRewardObject;
            spotlightText.text = a.rewardName[(int)LanguageController.language];

            // An accessory is previewed on the first character of the first character list. Its
            // body model and particles are hidden so only the accessory shows, placed 0.4 units
            // below the prefab's local position.
            CharacterRewardObject sampleChar = UnlocksManager.instance.GetUnlockWithID(CharacterManager.instance.characters[0].charList[0].unlockId) as CharacterRewardObject;
            GameObject sampleCharacter = CharacterManager.instance.GenerateCharacterGameObject(sampleChar, out currentCharacterRig, spotlightModelParent.transform);
            currentCharacterRig.SetAccessory(a);
            currentCharacterRig.model.SetActive(false);
            currentCharacterRig.SetParticlesState(false);
            sampleCharacter.transform.localPosition = sampleChar.characterPrefab.transform.localPosition + Vector3.down * 0.4f;
            sampleCharacter.transform.localEulerAngles = Vector3.zero;
            sampleCharacter.transform.localScale = sampleChar.characterPrefab.transform.localScale;
            PrizeManager.instance.SetLayerRecursively(sampleCharacter, 12);
        }
        else if(spotlight is CharacterRewardObject)
        {
            CharacterRewardObject c = spotlight as CharacterRewardObject;
            spotlightText.text = c.rewardName[(int)LanguageController.language];

            GameObject sampleCharacter = CharacterManager.instance.GenerateCharacterGameObject(c, out currentCharacterRig, spotlightModelParent.transform);
            currentCharacterRig.ShowUnlockedVisuals(true);
            sampleCharacter.transform.localPosition = c.characterPrefab.transform.localPosition;
            sampleCharacter.transform.localEulerAngles = Vector3.zero;
            sampleCharacter.transform.localScale = c.characterPrefab.transform.localScale;
            PrizeManager.instance.SetLayerRecursively(sampleCharacter, 12);
        }
        else if(spotlight is SkinRewardObject)
        {
            SkinRewardObject s = spotlight as SkinRewardObject;
            spotlightText.text = s.rewardName[(int)LanguageController.language];
            
            GameObject sampleCharacter = CharacterManager.instance.GenerateCharacterGameObject(s.character, out currentCharacterRig, spotlightModelParent.transform);
            currentCharacterRig.ShowUnlockedVisuals(true);
            currentCharacterRig.SetSkin(s);
            sampleCharacter.transform.localPosition = s.character.characterPrefab.transform.localPosition;
            sampleCharacter.transform.localEulerAngles = Vector3.zero;
            sampleCharacter.transform.localScale = s.character.characterPrefab.transform.localScale;
            PrizeManager.instance.SetLayerRecursively(sampleCharacter, 12);
        }
        else if(spotlight is CoinRewardObject)
        {
            CoinRewardObject c = spotlight as CoinRewardObject;
            spotlightText.text = "x" + c.amount;

            // Coin colors pick a sprite by enum index. BatteryState.None uses sprite 3, the same
            // one the universal coin row uses below.
            if(c.color != BatteryState.None)
            {
                spotlightSprite.sprite = CurrencyManager.instance.coinSprites[(int)c.color];
            }
            else
            {
                spotlightSprite.sprite = CurrencyManager.instance.coinSprites[3];
            }

            spotlightAnimation.enabled = false;
            spotlightModelParent.gameObject.SetActive(false);
            spotlightSprite.gameObject.SetActive(true);
        }

        // Counts the rows filled so far. Coin rows go into the next free rows after the reward
        // rows.
        int rewardIndex = 0;

        // Row i shows reward i+1. With 4 rewards and 6 rows, rows 0 to 2 show rewards 1 to 3, rows
        // 3 to 5 are hidden, and rewardIndex ends at 3. Rewards beyond the row count are not
        // shown.
        for(int i = 0; i < rewardPieces.Count; i++)
        {
            if(i < bundle.bundle.Count - 1)
            {
                rewardPieces[i].gameObject.SetActive(true);
                // Resets the 0.8 scale that coin rows set on an earlier Setup.
                rewardPieces[i].image.transform.localScale = Vector3.one;
                rewardPieces[i].image.sprite = bundle.bundle[i+1].icon;
                rewardPieces[i].text.text = bundle.bundle[i+1].rewardName[(int)LanguageController.language];
                rewardIndex++;
            }
            else
            {
                rewardPieces[i].gameObject.SetActive(false);
            }
        }

        // Coin pieces
        if(rewardIndex < rewardPieces.Count && bundle.currency.green > 0)
        {
            // Coin rows are filled in the order green, yellow, red, universal, using sprites 0 to
            // 3 at 0.8 scale. Continuing the example, a bundle with green and universal bonuses
            // fills rows 3 and 4. Each coin row is skipped once the rows run out.
            rewardPieces[rewardIndex].image.transform.localScale = Vector3.one * 0.8f;
            rewardPieces[rewardIndex].gameObject.SetActive(true);
            rewardPieces[rewardIndex].image.sprite = CurrencyManager.instance.coinSprites[0];
            rewardPieces[rewardIndex].text.text = "x" + bundle.currency.green;
            rewardIndex++;
        }
        if(rewardIndex < rewardPieces.Count && bundle.currency.yellow > 0)
        {
            rewardPieces[rewardIndex].image.transform.localScale = Vector3.one * 0.8f;
            rewardPieces[rewardIndex].gameObject.SetActive(true);
            rewardPieces[rewardIndex].image.sprite = CurrencyManager.instance.coinSprites[1];
            rewardPieces[rewardIndex].text.text = "x" + bundle.currency.yellow;
            rewardIndex++;
        }
        if(rewardIndex < rewardPieces.Count && bundle.currency.red > 0)
        {
            rewardPieces[rewardIndex].image.transform.localScale = Vector3.one * 0.8f;
            rewardPieces[rewardIndex].gameObject.SetActive(true);
            rewardPieces[rewardIndex].image.sprite = CurrencyManager.instance.coinSprites[2];
            rewardPieces[rewardIndex].text.text = "x" + bundle.currency.red;
            rewardIndex++;
        }
        if(rewardIndex < rewardPieces.Count && bundle.currency.universal > 0)
        {
            rewardPieces[rewardIndex].image.transform.localScale = Vector3.one * 0.8f;
            rewardPieces[rewardIndex].gameObject.SetActive(true);
            rewardPieces[rewardIndex].image.sprite = CurrencyManager.instance.coinSprites[3];
            rewardPieces[rewardIndex].text.text = "x" + bundle.currency.universal;
            rewardIndex++;
        }

        // Runs last, so the popup slides in already filled.
        Show();
    }

    private void SetupPurchaseButton()
    {
        if(bundle == null)
        {
            return;
        }

        // Premium bundles hide the virtual-currency group. Here only "B_1" gets a purchase button,
        // and any other premium bundle shows neither control.
        if(bundle.isPremium)
        {
            virtualPurchaseGroup.gameObject.SetActive(false);
            switch(bundle.unlockId)
            {
                case "B_1":
                    welcomeBundlePurchaseButton.gameObject.SetActive(true);
                    break;
                default:
                    welcomeBundlePurchaseButton.gameObject.SetActive(false);
                    break;
            }
        }
        else
        {
            welcomeBundlePurchaseButton.gameObject.SetActive(false);
            virtualPurchaseGroup.gameObject.SetActive(true);
            // Shows "owned / price" in universal currency. The comparison below uses only the
            // universal part, tinting the owned amount red and showing the shop shortcut when it
            // is short.
            currentAmount.text = CurrencyManager.instance.Currency.universal + " ";
            purchaseAmount.text = "/ " + ActualBundleCost().universal;

            if(CurrencyManager.instance.Currency.universal < ActualBundleCost().universal)
            {
                currentAmount.color = new Color(1, 0.5f, 0.5f);
                purchaseShop.gameObject.SetActive(true);
            }
            else
            {
                currentAmount.color = Color.white;
                purchaseShop.gameObject.SetActive(false);
            }
        }
    }

    // NOTE: Calculates what's left of the bundle + what the cost would be after reducing the completed portion
    private Currency ActualBundleCost()
    {
        // CheckUnlocked gives how many rewards are already unlocked. With 4 rewards, 1 unlocked
        // and a universal cost of 100, percentLeft is 0.75, giving 75. With 3 rewards, 1 unlocked
        // and a cost of 10, the result is 6.67, which rounds to 7.
        float percentLeft = 1f - ((float)UnlocksManager.instance.CheckUnlocked(bundle) / bundle.bundle.Count);
        return new Currency(
            Mathf.RoundToInt(bundle.cost.green * percentLeft),
            Mathf.RoundToInt(bundle.cost.yellow * percentLeft),
            Mathf.RoundToInt(bundle.cost.red * percentLeft),
            Mathf.RoundToInt(bundle.cost.universal * percentLeft)
        );
    }

    public void Purchase()
    {
        // Premium bundles have no effect in this method.
        if(!bundle.isPremium)
        {
            // The price is recomputed in each call and gives the same value, because nothing
            // unlocks before UnlockBundle. RemoveCurrency only writes saveData, and the Save
            // inside UnlockBundle runs after it.
            if(CurrencyManager.instance.Currency.universal >= ActualBundleCost().universal)
            {
                AnalyticsManager.instance.SpendCurrency(bundle.bundleName[0], ActualBundleCost());
                AnalyticsManager.instance.VirtualPurchaseStep("Complete");
                CurrencyManager.instance.RemoveCurrency(ActualBundleCost());
                UnlockBundle(bundle);
                Hide();
            }
            else
            {
                // The spotlight model stays hidden until the next Setup reactivates it. When the
                // shop closes, OnHideShop reruns SetupPurchaseButton.
                spotlightModelParent.SetActive(false);
                // show shop
                ShopUI.instance.ShowShop();
            }
        }
    }

    public void UnlockBundle(BundleObject _bundle)
    {
        // Unlocks and saves before the prize screen is built.
        UnlocksManager.instance.Unlock(_bundle);

        SaveManager.instance.Save();

        List<Action> rewardActions = new List<Action>();
        List<string> rewardNames = new List<string>();
        // The prize screen gets a single button, labelled with the localized continue word, whose
        // action hides PrizeManager.
        rewardActions.Add(PrizeManager.instance.Hide);
        rewardNames.Add(LanguageController.instance.continueString[(int)LanguageController.language]);

        List<RewardObject> rewards = new List<RewardObject>();
        for(int i = 0; i < _bundle.bundle.Count; i++)
        {
            rewards.Add(_bundle.bundle[i]);
        }
        // Add currency
        if(_bundle.currency.universal > 0)
        {
            // Only the universal part of bundle.currency becomes a reward entry, as a coin reward
            // with no color.
            CoinRewardObject coinReward = new CoinRewardObject();
            coinReward.amount = _bundle.currency.universal;
            coinReward.color = BatteryState.None;
            rewards.Add(coinReward);
        }

        PrizeManager.instance.Show(rewardActions, rewardNames, new List<int>(), rewards, new List<string>(), false, true);

        // Clears UnlocksManager.currentBundle and reruns the banner's Start. The following Hide
        // then sees no current bundle.
        BundleBannerUI.instance.OnBundlePurchased();
    }

    private void Update()
    {
        
    }

    public void Show()
    {
        // Close character select popup if open
        if(CharacterSelect.instance)
            CharacterSelect.instance.OnClosePopup();
        
        // Remembers the fog state so Hide can restore it after the popup turns fog off.
        isFogEnabled = RenderSettings.fog;
        if(isFogEnabled)
        {
            RenderSettings.fog = false;
        }

        IsOpen = true;

        menuAnimation.enabled = true;

        LoadingManager.instance.HideTitleAnimation();

        scrim.LeanAlpha(1, animationTime);
        scrim.interactable = true;
        // While open, the scrim takes clicks so the menu behind cannot be used.
        scrim.blocksRaycasts = true;

        LeanTween.moveLocalX(bundlePopup.gameObject, 0f, animationTime);

        AnalyticsManager.instance.VirtualPurchaseStep("Menu Open");

        BackButtonHandler.instance.SetButton(closeButton);
    }

    public void Hide()
    {
        // Turns unlocked visuals off when the current bundle's first reward is a character that is
        // still locked. After a purchase currentBundle is already null, so this check is skipped.
        if(UnlocksManager.instance.currentBundle && UnlocksManager.instance.currentBundle.bundle[0] is CharacterRewardObject && !UnlocksManager.instance.CheckUnlocked(UnlocksManager.instance.currentBundle.bundle[0], false) && currentCharacterRig)
        {
            currentCharacterRig.ShowUnlockedVisuals(false);
        }

        IsOpen = false;
        RenderSettings.fog = isFogEnabled;
        menuAnimation.enabled = false;
        spotlightAnimation.enabled = false;

        scrim.LeanAlpha(0, animationTime);
        // Slides the popup to 1300 plus half the canvas width, so a 1080-wide canvas gives 1840.
        // The scrim keeps blocking input until the slide ends. The title animation returns only in
        // the "Main" scene.
        LeanTween.moveLocalX(bundlePopup.gameObject, 1300f + masterCanvas.sizeDelta.x / 2, animationTime).setOnComplete(()=>{
            if (SceneManager.GetActiveScene().name == "Main")
                LoadingManager.instance.ShowTitleAnimation();
            scrim.interactable = false;
            scrim.blocksRaycasts = false;
        });
    }

    /// <summary>
    /// Works like the banner's countdown but only changes the label and never closes the popup.
    /// Starting from 00:00:02 it shows "00:01", then "Expired".
    /// </summary>
    public IEnumerator CountdownRoutine(TimeSpan start)
    {
        TimeSpan count = start;

        bool done = false;
        while(!done)
        {
            yield return new WaitForSeconds(1);
            count = count.Add(new TimeSpan(0, 0, -1));
            if(count.Hours > 0)
            {
                timeLeft.text = string.Format("{0:D2}:{1:D2}:{2:D2}", count.Hours, count.Minutes, count.Seconds);
            }
            else if(count.Minutes > 0 || count.Seconds > 0)
            {
                timeLeft.text = string.Format("{0:D2}:{1:D2}", count.Minutes, count.Seconds);
            }
            else
            {
                timeLeft.text = "Expired";
                done = true;
            }
        }
    }
}
