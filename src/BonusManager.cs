using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent prize wheel controller with six 60-degree slots. wheelPrizes needs at least six
/// entries, indexed 0 to 5, both when filling prizes and when reading the landing angle.
/// </summary>
public class BonusManager : MonoBehaviour
{
    //Instance
    public static BonusManager instance = null;

    //UI References
    [Header("Spinner UI")]
    public CanvasGroup prizeWheelPanel;
    public WheelMovement wheelMovement;
    public List<WheelItem> wheelPrizes;
    public GameObject spinButton;


    /// <summary>
    /// Functions which perform task upon creation of this object instance.
    /// </summary>
    void Awake()
    {
        //Instancing
        if (!instance)
        {
            instance = this;
            // Passing the component still keeps its whole GameObject across scene loads.
            DontDestroyOnLoad(this);
        }

        //Destroying extras
        else
        {
            Destroy(gameObject);
        }
    }


	/// <summary>
	/// Functions which will be called every frame.
	/// </summary>
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            ShowWheelPanel();
        }
	}


    /// <summary>
    /// Generates the prizes to go around the wheel.
    /// </summary>
    /// <param name="_wheelType"></param>
    void GeneratePrizes(WheelType _wheelType)
    {
        switch (_wheelType)
        {
            case WheelType.NormalCoins:
                // Slot order here is the order around the wheel that the landing index in
                // FinishedSpinningRoutine reads.
                wheelPrizes[0].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.GreenBattery, 30);
                wheelPrizes[1].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.YellowBattery, 30);
                wheelPrizes[2].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.None, 30);
                wheelPrizes[3].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.RedBattery, 30);
                wheelPrizes[4].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.None, 60);
                wheelPrizes[5].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.None, 30);
                break;
            case WheelType.LargeCoins:
                wheelPrizes[0].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.GreenBattery, 100);
                wheelPrizes[1].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.YellowBattery, 100);
                wheelPrizes[2].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.GreenBattery, 100);
                wheelPrizes[3].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.RedBattery, 50);
                wheelPrizes[4].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.GreenBattery, 100);
                wheelPrizes[5].Setup(ScriptableObject.CreateInstance<CoinRewardObject>(), BatteryState.YellowBattery, 100);
                break;
            case WheelType.Rentals:
                //Determining Possibilities
                List<RewardObject> possiblePrizes = UnlocksManager.instance.GetPossibleNewPrizes(true);

                //if at least as many prizes as wheel slots, set them all up, no repeats
                if (possiblePrizes.Count >= wheelPrizes.Count)
                {
                    //Randomize
                    Shuffle<RewardObject>(possiblePrizes);

                    //Spawn Prizes
                    for (int i = 0; i < wheelPrizes.Count; i++)
                    {
                        // Enough distinct unlocks: shuffle and take the first wheelPrizes.Count,
                        // so no prize repeats.
                        wheelPrizes[i].Setup(possiblePrizes[i]);
                    }
                }

                //if not, repeat the unique prizes around the wheel
                else if (possiblePrizes.Count > 0)
                {
                    for (int i = 0; i < wheelPrizes.Count; i++)
                    {
                        // Fewer unlocks than slots: cycle through them, so 4 unlocks on 6 slots
                        // gives 0, 1, 2, 3, 0, 1.
                        wheelPrizes[i].Setup(possiblePrizes[i % possiblePrizes.Count]);
                    }
                }

                // We don't have enough unlocks to magically make it alright, just make it normal coins
                else
                {
                    // No unlocks left, so the wheel falls back to the normal coin layout.
                    GeneratePrizes(WheelType.NormalCoins);
                }
                break;
        }
    }


    /// <summary>
    /// Shuffles the items in a list. used for randomizing the prizes.
    /// </summary>
    /// <param name="_rewards">The prizes.</param>
    public void Shuffle<T>(IList<T> _rewards)
    {
        // Grabbing amount of items
        int amt = _rewards.Count;

        //Cache for integers for storing random indexes
        int randomIndex;
        // Fisher-Yates: position currentIndex swaps with a random index from itself to the end. Empty
        // or one-item lists are left as is because the loop never runs.
        int currentIndex = 0;

        //Swapping Variable
        T cache;

        //Shuffling Selection List
        for (int i = amt - 1; currentIndex < i; currentIndex++)
        {
            //Random INdex
            randomIndex = UnityEngine.Random.Range(currentIndex, amt);

            //Cacheing Key
            cache = _rewards[currentIndex];

            //Randomizing
            _rewards[currentIndex] = _rewards[randomIndex];
            _rewards[randomIndex] = cache;
        }
    }


	/// <summary>
	/// Functions which shows the prize wheel panel.
	/// </summary>
	public void ShowWheelPanel(WheelType _wheelType = WheelType.NormalCoins)
    {
        //Hiding title
        LoadingManager.instance.HideTitleAnimation();

        //Randomizing prizes around the wheel
        GeneratePrizes(_wheelType);

        //Renabling tsize  canvas
        prizeWheelPanel.interactable = true;
        prizeWheelPanel.blocksRaycasts = true;
        LeanTween.alphaCanvas(prizeWheelPanel, 1, 0.5f).setEase(LeanTweenType.easeOutSine);
        for (int i = 0; i < wheelPrizes.Count; i++)
        {
            // Clears highlights left from the previous spin.
            wheelPrizes[i].ResetHighlight();
        }

        //Untilt the wheel
        wheelMovement.prizeWheel.transform.localEulerAngles = (UnityEngine.Random.Range(1, 7) * 60 + 30) * Vector3.forward;

        //Resets the wheel's bools
        wheelMovement.isSpinning = false;
        wheelMovement.finishedSpinning = false;

        //enables the spinbutton again
        spinButton.gameObject.SetActive(true);
    }


	/// <summary>
	/// Functions which hides the prize wheel panel.
	/// </summary>
	public void HideWheelPanel()
    {
        //Hiding the canvas
        prizeWheelPanel.interactable = false;
        prizeWheelPanel.blocksRaycasts = false;
        LeanTween.alphaCanvas(prizeWheelPanel, 0, 0.5f).setEase(LeanTweenType.easeOutSine);
    }


    /// <summary>
    /// functions that deactivates the button to spin the wheel
    /// </summary>
    public void StartedSpinning()
    {
        //Deativates the spinbutton
        spinButton.gameObject.SetActive(false);
    }


    /// <summary>
    /// Callback function for when we have finished spinning.
    /// </summary>
    public void FinishedSpinning()
    {
        //Starting routine
        StartCoroutine(FinishedSpinningRoutine());
    }


    /// <summary>
    /// Performs the actual Finished spinning.
    /// </summary>
    private IEnumerator FinishedSpinningRoutine()
    {
        //All omncoming action items
        List<RewardObject> items = new List<RewardObject>();
        List<System.Action> onActionsCoins = new List<System.Action>();
        List<string> equipStringCoins = new List<string>();
        List<int> itemCosts = new List<int>();

        //Grabbing Wheel item we landed on
        WheelItem cache = wheelPrizes[Mathf.RoundToInt(wheelMovement.prizeWheel.transform.localEulerAngles.z + 390) % 360 / 60];

        //Waitign delay
        yield return new WaitForSeconds(0.25f);

        //Performing the lighting in order
        for (int i = 0; i < wheelPrizes.Count; i++)
        {
            ///Turning off the last item
            if (wheelPrizes[i] != cache)
            {
                // cache is the landed slot: index = round(z + 390) % 360 / 60. So z from 330 up to
                // 30 gives slot 0, z = 30 gives 1 and z = 90 gives 2. Every other slot is dimmed.
                wheelPrizes[i].Highlight(false, 0.25f);
            }
            else
            {
                wheelPrizes[i].Highlight(true, 0.25f);
            }
        }

        //Playing pop goign to prize sound
        AudioManager.instance.PlayAudioClip(SFXType.pb_bumper, 0.5f);

        //Waiting Delay
        yield return new WaitForSeconds(1f);


        //Analytics claime
        if (cache.reward is CoinRewardObject)
        {
            //Creating a temp currency gift for analytics
            CoinRewardObject data = cache.reward as CoinRewardObject;
            int coinAmount = data.amount;
            BatteryState coinColor = data.color;
            Currency cacheShopMenuPack = new Currency();
            switch (coinColor)
            {
                case BatteryState.None:
                    // Currency arguments are ordered green, yellow, red, universal; only the landed
                    // colour receives the amount, so 60 None becomes (0, 0, 0, 60).
                    cacheShopMenuPack = new Currency(0, 0, 0, coinAmount);
                    break;
                case BatteryState.GreenBattery:
                    cacheShopMenuPack = new Currency(coinAmount, 0, 0, 0);
                    break;
                case BatteryState.YellowBattery:
                    cacheShopMenuPack = new Currency(0, coinAmount, 0, 0);
                    break;
                case BatteryState.RedBattery:
                    cacheShopMenuPack = new Currency(0, 0, coinAmount, 0);
                    break;
            }
            AnalyticsManager.instance.ClaimWheel(cacheShopMenuPack);
        }

        //Hiding this wheel
        HideWheelPanel();

        //Setting it up for the prize manager
        items.Add(cache.reward);
        onActionsCoins = new List<System.Action>();
        equipStringCoins = new List<string>();
        itemCosts = new List<int>();

        //Setting up buttons
        onActionsCoins.Add(PrizeManager.instance.Hide);
        // Button actions and labels are parallel lists: Continue is always first, and cosmetic
        // prizes add Equip second.
        equipStringCoins.Add(LanguageController.instance.continueString[(int)LanguageController.language]);

        //If its a cosmetic reward
        if (!(cache.reward is CoinRewardObject))
        {
            onActionsCoins.Add(PrizeManager.instance.EquipButton);
            equipStringCoins.Add(LanguageController.instance.equipString[(int)LanguageController.language]);
            // _rental is true only for cosmetic prizes; itemCosts and the last string list stay
            // empty here.
            PrizeManager.instance.Show(onActionsCoins, equipStringCoins, itemCosts, items, new List<string>() , _rental: true, _noDuplicate: false);
        }

        //if its a coin prize
        else
        {
            PrizeManager.instance.Show(onActionsCoins, equipStringCoins, itemCosts, items, new List<string>(), _rental: false, _noDuplicate: false);
        }
    }
}
