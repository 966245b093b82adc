/*
 * One row in the track list: Setup sizes it, joins the track toggle group and turns it on for the
 * selected character's track. It shows a new marker and, when locked, a lock and a purchase
 * button. Purchasing opens the purchase popup, Unlock clears the lock and selects the row, and
 * selecting an unlocked row applies its track.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrackTogglePrefab : MonoBehaviour 
{
	public RectTransform rectTransform;
	public LayoutElement layoutElement;
	public Toggle toggle;
	public Image icon;
	public Image newIndicator;

	public Text title;
	public Image selected, unselected, locked;
	public Button purchase;

	bool isLocked;
	
	public string unlockId;
	
	
	public void Setup(string _unlockId, string _name, Sprite _icon)
	{
		unlockId = _unlockId;
		
		rectTransform.localScale = Vector3.one;
		// The base size of 750x125 is scaled by canvas height over heightReference.
		layoutElement.preferredHeight = 125 * (CharacterSelect.instance.masterCanvas.sizeDelta.y / CharacterSelect.heightReference);
		layoutElement.preferredWidth = 750 * (CharacterSelect.instance.masterCanvas.sizeDelta.y / CharacterSelect.heightReference);
		toggle.group = CharacterSelect.instance.trackSelectParent.GetComponent<ToggleGroup>();
		
		toggle.isOn = unlockId == CharacterSelect.instance.selectedCharData.character_track;
		
		title.text = _name;
		icon.sprite = _icon;
		
		if(UnlocksManager.instance.newItems.Contains(unlockId))
		{
			newIndicator.gameObject.SetActive(true);
		}
		else
		{
			newIndicator.gameObject.SetActive(false);
		}
		
		// The lock state is read once here; later changes are reflected only through Unlock or
		// another Setup.
		isLocked = !UnlocksManager.instance.CheckUnlocked(unlockId, false);
		locked.gameObject.SetActive(isLocked);
		purchase.gameObject.SetActive(isLocked);
	}
	
	public void Unlock()
	{
		// isLocked is cleared before isOn is set, since OnValueChanged ignores changes while
		// locked.
		isLocked = false;
		locked.gameObject.SetActive(isLocked);

		toggle.isOn = true;
		
		unselected.gameObject.SetActive(false);
	}
	
	public void OnValueChanged()
	{
		// Locked rows ignore toggling, so their track is never applied.
		if(!isLocked)
		{
			unselected.gameObject.SetActive(!toggle.isOn);
			
			if(toggle.isOn)
			{
				// Selecting a track clears its new marker and applies the track to the character.
				newIndicator.gameObject.SetActive(false);
				CharacterSelect.instance.OnChangeItem(unlockId);
				
			}
		}
	}
	
	public void OnPurchase()
	{
		PurchasePopup.instance.Setup(unlockId, true);
	}
}
