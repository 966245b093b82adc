using UnityEngine;
using UnityEngine.UI;

public class ThemeButtonPrefab : MonoBehaviour 
{
	public RectTransform rectTransform;
	public LayoutElement layoutElement;
	public Toggle toggle;
	public Image icon;
	public Image newIndicator;

	public int themeIndex;
	
	public void Setup(int _themeIndex)
	{
		themeIndex = _themeIndex;
		
		rectTransform.localScale = Vector3.one;
		// Multiplies the current preferred height, so a second Setup on one instance scales twice.
		// E.g. 100 at canvas 1920 with reference 1280 gives 150. Width matches, for a square.
		float height = layoutElement.preferredHeight * (CharacterSelect.instance.masterCanvas.sizeDelta.y / CharacterSelect.heightReference);
		layoutElement.preferredHeight = height;
		layoutElement.preferredWidth = height;
		toggle.group = CharacterSelect.instance.themeSelectParent.GetComponent<ToggleGroup>();
		
		// Theme 0 starts selected.
		toggle.isOn = themeIndex == 0;
		
		icon.sprite = toggle.isOn ? CharacterSelect.instance.themes[themeIndex].selected : CharacterSelect.instance.themes[themeIndex].unselected;
	}
	
	public void OnValueChanged()
	{
		
		if(toggle.isOn)
		{
			
			icon.sprite = CharacterSelect.instance.themes[themeIndex].selected;
			
			CharacterSelect.instance.OnChangeTheme(themeIndex);
		}
		else
		{
			icon.sprite = CharacterSelect.instance.themes[themeIndex].unselected;
		}
	}
}
