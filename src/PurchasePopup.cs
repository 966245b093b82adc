/*
 * Slides in a popup for buying one reward. Setup looks the reward up, fills name, icon and rarity,
 * and picks either the premium layout with a real-money button or the virtual layout. The virtual
 * layout has one cost box per battery color, with any shortfall covered by universal currency
 * where possible. Show disables platform spinning and previews the item; Hide reverses this per
 * reward type. Purchase spends currency, shows the prize screen, refreshes character select and
 * saves, or opens the shop if the player cannot afford it. A completed store purchase refreshes
 * the popup while it is open.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class PurchasePopup : MonoBehaviour
{
	/// <summary>
	/// Per battery color, the objects that appear when universal currency fills part of that
	/// color's cost; indexed by (int)BatteryState.
	/// </summary>
	[System.Serializable]
	public class UniversalElementList
	{
		public List<GameObject> elementList;
	}
	
	public static PurchasePopup instance;
	
	public static readonly float animationTime = 0.3f;
	
	/// <summary>
	/// Set in Show and cleared at the end of Hide; UpdateMenus refreshes only while it is true.
	/// </summary>
	public bool IsOpen { get; private set; }
	
	public RectTransform masterCanvas;
	public RectTransform purchasePopupGroup;
	public GameObject purchaseScrim;
	
	[Header("General")]
	public Text itemName;
	public Image icon;
	public Button closeButton;
	public Text itemRarity;
	[Header("Virtual")]
	public GameObject virtualParent;
	public Button purchaseButton;
	public List<LanguageText> purchaseButtonText;
	public Image purchaseShopIcon;
	/// <summary>
	/// costBoxes, ownedColorText, ownedUniversalText and costColorText are all indexed by
	/// (int)BatteryState.
	/// </summary>
	public GameObject[] costBoxes;
	public Text[] ownedColorText;
	public Text[] ownedUniversalText;
	public Text[] costColorText;
	public List<UniversalElementList> universalElements;
	Color notEnoughColor = new Color(1, .5f, .5f);
	Color enoughColor = Color.white;
	/// <summary>
	/// Setup caches cost and use, the amount GetSpend returns for that cost. Purchase spends use,
	/// so Setup must run first.
	/// </summary>
	Currency cost;
	Currency use;
	
	[Header("Premium")]
	public IAPButton gentlemanButton;
	public Text itemDescriptionText;
	public GameObject premiumParent;
	RewardObject targetReward;
	
	public void Awake ()
	{
		// The first instance stays the singleton, and later ones do not replace it.
		if(instance == null)
		{
			instance = this;
		}
	}
	
	void OnEnable()
	{
		PurchaseHandler.OnPurchaseComplete += UpdateMenus;
	}
	
	void OnDisable()
	{
		PurchaseHandler.OnPurchaseComplete -= UpdateMenus;
	}
	
	void UpdateMenus ()
	{
		if(IsOpen)
		{
			// Re-runs Setup for the same reward so costs and buttons reflect the new balance, then
			// refreshes the matching selection screen.
			Setup(targetReward.unlockId, true);
			
			switch(targetReward.rewardType)
			{
			case RewardType.Accessory:
			case RewardType.Skin:
				CharacterSelect.instance.SetupThemedPopup();
				break;
			case RewardType.Character:
				CharacterSelect.instance.SetupSelectScreen();
				break;
			case RewardType.Track:
				CharacterSelect.instance.SetupTrackPopup();
				break;
			}
		}
	}
	
	
	
	public void Setup(string _unlockId, bool _show = false)
	{
		
		targetReward = UnlocksManager.instance.GetUnlockWithID(_unlockId);
		
		// Name and rarity lists are indexed by the current language; the rarity outer list and
		// colors are indexed by tier.
		itemName.text = targetReward.rewardName[(int)LanguageController.language];
		icon.sprite = targetReward.icon;
		
		itemRarity.text = LanguageController.instance.rarity[(int)targetReward.tier].strings[(int)LanguageController.language];
		itemRarity.color = ColorManager.instance.rarityColors[(int)targetReward.tier];
		
		if(targetReward.tier == RewardTier.Premium)
		{
			premiumParent.SetActive(true);
			virtualParent.SetActive(false);
			itemDescriptionText.text = "2x Coin Multiplier";
			gentlemanButton.gameObject.SetActive(true);
			RealMoneySetup();
		}
		else
		{
			premiumParent.SetActive(false);
			virtualParent.SetActive(true);

			cost = targetReward.cost;
			
			use = CurrencyManager.instance.Currency.GetSpend(cost);
			
			VirtualPurchaseSetup();
		}
		
		
		
		
		
		// With _show false, only the contents refresh and the popup's visibility is left alone.
		if(_show)
		{
			purchasePopupGroup.gameObject.SetActive(true);
			
			Show();
		}
	}
	
	void RealMoneySetup ()
	{
		purchaseButton.gameObject.SetActive(false);
		itemDescriptionText.gameObject.SetActive(true);
	}
	
	void VirtualPurchaseSetup()
	{
		purchaseButton.gameObject.SetActive(true);
		gentlemanButton.gameObject.SetActive(false);
		itemDescriptionText.gameObject.SetActive(false);
		
		// One universal pool is passed by ref through red, then yellow, then green, so earlier
		// colors claim it first. With 5 universal, red short 3 and yellow short 4: red is covered
		// (pool 2), yellow gets 2 and shows not enough, and green gets none.
		int coinPool = CurrencyManager.instance.Currency.universal;
		
		
		SetupCostBox(BatteryState.RedBattery, cost.red, CurrencyManager.instance.Currency.red, ref coinPool);
		SetupCostBox(BatteryState.YellowBattery, cost.yellow, CurrencyManager.instance.Currency.yellow, ref coinPool);
		SetupCostBox(BatteryState.GreenBattery, cost.green, CurrencyManager.instance.Currency.green, ref coinPool);

		// Text 0 shows when the player cannot afford the item, and text 1 when they can. The shop
		// icon appears only when they cannot.
		bool canPurchase = CurrencyManager.instance.Currency.CanPurchase(cost);
		//Toggle the purchase button between two states
		if(canPurchase)
		{
			purchaseButtonText[0].enabled = false;
			purchaseButtonText[1].enabled = true;
		}
		else
		{
			purchaseButtonText[0].enabled = true;
			purchaseButtonText[1].enabled = false;
		}

		purchaseShopIcon.gameObject.SetActive(!canPurchase);
	}
	
	void SetupCostBox(BatteryState color, int coinCost, int owned, ref int universalCounter)
	{
		// A zero cost hides the box. Otherwise the box shows owned / cost and colors the numbers
		// by whether owned plus any universal help covers the cost.
		if(coinCost > 0)
		{
			costBoxes[(int)color].SetActive(true);
			
			costColorText[(int)color].text = " / " + coinCost;
			
			ownedColorText[(int)color].text = owned.ToString();
			
			if(owned < coinCost)
			{
				// A full shortfall that fits the pool is subtracted from the pool and shown in the
				// universal text.
				if(universalCounter > 0 && universalCounter >= (coinCost - owned))
				{
					SetupUniversalCost(color, true);
					
					universalCounter -= (coinCost - owned);
					ownedUniversalText[(int)color].text = (coinCost - owned).ToString();
					
					ownedColorText[(int)color].color = ownedUniversalText[(int)color].color = enoughColor;
				}
				else if(universalCounter > 0)
				{
					SetupUniversalCost(color, true);
					
					ownedUniversalText[(int)color].text = universalCounter.ToString();
					
					universalCounter = 0;
					
					ownedColorText[(int)color].color = ownedUniversalText[(int)color].color = notEnoughColor;
				}
				else
				{
					SetupUniversalCost(color, false);
					
					ownedColorText[(int)color].color = notEnoughColor;
				}
			}
			else
			{
				SetupUniversalCost(color, false);
				
				ownedColorText[(int)color].color = enoughColor;
			}
		}
		else
		{
			costBoxes[(int)color].SetActive(false);
		}
	}
	
	void SetupUniversalCost(BatteryState color, bool isActive)
	{
		for (int i = 0; i < universalElements[(int)color].elementList.Count; i++) 
		{
			universalElements[(int)color].elementList[i].SetActive(isActive);
		}
	}
	
	public void Show()
	{
		IsOpen = true;
		
		AnalyticsManager.instance.VirtualPurchaseStep("Menu Open");
		
		BackButtonHandler.instance.SetButton(closeButton);
		
		// Stops PlatformDrag from rotating or swiping while the popup is open.
		CharacterPlatformHolder.canSpin = false;
		
		purchaseScrim.SetActive(true);

		// Slides the popup to x = 0 over animationTime.
		LeanTween.moveLocalX(purchasePopupGroup.gameObject, 0, animationTime);
		
		ShowPreview();
	}
	
	public void Hide()
	{
		purchaseScrim.SetActive(false);

		// Slides the popup 1300 units past half the canvas width to the left, then deactivates it
		// when the tween completes.
		LeanTween.moveLocalX(purchasePopupGroup.gameObject, -1300 - masterCanvas.sizeDelta.x / 2F, animationTime).setOnComplete(() => purchasePopupGroup.gameObject.SetActive(false));

		// Restores the current character's song.
		RhythmManager.instance.ChangeSong(CharacterManager.instance.currentCharacter.track, false);

		HidePreview();
		
		// Only character purchases re-enable spinning and zoom the camera out. The other types
		// hand the back button to the general popup's close button.
		switch (targetReward.rewardType) 
		{
			case RewardType.Character:
				CharacterPlatformHolder.canSpin = true;
				
				CameraMovement.CameraTween(Camera.main, CharacterSelect.instance.zoomedOutCam, .25F);
				break;
			case RewardType.Track:
				BackButtonHandler.instance.SetButton(CharacterSelect.instance.generalPopupCloseButton);
				break;
			case RewardType.Accessory:
			case RewardType.Skin:
				BackButtonHandler.instance.SetButton(CharacterSelect.instance.generalPopupCloseButton);
				break;
		}

		IsOpen = false;
	}
	
	public void Purchase()
	{
		// Affordability is checked again at click time; otherwise the shop opens.
		if(CurrencyManager.instance.Currency.CanPurchase(cost))
		{
			AnalyticsManager.instance.SpendCurrency(targetReward.rewardType.ToString(), use);
			
			AnalyticsManager.instance.VirtualPurchaseStep("Complete");
			
			CurrencyManager.instance.RemoveCurrency(use);
			
			// The prize screen shows this one item and a single continue button that hides it;
			// amounts and notes stay empty.
			List<System.Action> prizeCalls = new List<System.Action>();
			List<string> prizeCallLabels = new List<string>();
			
			List<int> prizeAmounts = new List<int>();
			List<RewardObject> prizeItems = new List<RewardObject>();
			List<string> prizeNotes = new List<string>();
			
			prizeItems.Add(targetReward);
			
			prizeCalls.Add(PrizeManager.instance.Hide);
			prizeCallLabels.Add(LanguageController.instance.continueString[(int)LanguageController.language]);

			PrizeManager.instance.Show(prizeCalls, prizeCallLabels, prizeAmounts, prizeItems, prizeNotes, false, false);
			
			switch (targetReward.rewardType) 
			{
				case RewardType.Accessory:
				case RewardType.Skin:
					CharacterSelect.instance.OnChangeItem(targetReward.unlockId);
					CharacterSelect.instance.SetupThemedPopup();
					break;
				case RewardType.Character:
					CharacterSelect.instance.platformHolder.GetCurrentCharacterRig().ShowUnlockedVisuals(true);
					CharacterSelect.instance.platformHolder.GetCurrentCharacterRig().ShowNewIndicator(true,CharacterSelect.instance.platformHolder.currentCharacterPlatform.newIndicatorPrefab);
					
					CharacterSelect.instance.SetupSelectScreen();
					break;
				case RewardType.Track:
					CharacterSelect.instance.OnChangeItem(targetReward.unlockId);
					CharacterSelect.instance.SetupTrackPopup();
					break;
			}
			
			// Hide runs after the selection screens refresh, and Save then persists the spend and
			// the unlock.
			Hide();
			
			SaveManager.instance.Save();
		}
		else
		{
			ShopUI.instance.ShowShop();
		}
	}

	public void ShowPreview()
	{
		// Accessory, skin and track rewards are applied to the character as a preview; characters
		// are not previewed.
		switch (targetReward.rewardType) 
		{
			case RewardType.Accessory:
			case RewardType.Skin:
			case RewardType.Track:
				CharacterSelect.instance.OnChangeItem(targetReward.unlockId);
				break;
		}
	}
	
	public void HidePreview()
	{
		// Puts back the selected character's saved item of the same type.
		switch (targetReward.rewardType) 
		{
			case RewardType.Accessory:
				CharacterSelect.instance.OnChangeItem(CharacterSelect.instance.selectedCharData.character_accessory);
				break;
			case RewardType.Skin:
				CharacterSelect.instance.OnChangeItem(CharacterSelect.instance.selectedCharData.character_skin);
				break;
			case RewardType.Track:
				CharacterSelect.instance.OnChangeItem(CharacterSelect.instance.selectedCharData.character_track);
				break;
		}
	}
	
}
