/*
 * A theme toggle: Setup sizes it to the canvas, joins the theme toggle group and turns on only
 * theme 0. Toggling swaps the sprite and tells CharacterSelect.
 */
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
	ThemeSelect theme;
	
	public void Setup(int _themeIndex)
	{
		themeIndex = _themeIndex;
		theme = CharacterSelect.instance.themedRewardsThemes[themeIndex];
		
		rectTransform.localScale = Vector3.one;
		// Scales by canvas height over heightReference. Because the current preferredHeight is
		// scaled in place, calling Setup again scales it again.
		float height = layoutElement.preferredHeight * (CharacterSelect.instance.masterCanvas.sizeDelta.y / CharacterSelect.heightReference);
		layoutElement.preferredHeight = height;
		layoutElement.preferredWidth = height;
		toggle.group = CharacterSelect.instance.themeSelectParent.GetComponent<ToggleGroup>();
		
		toggle.isOn = themeIndex == 0;
		
		icon.sprite = toggle.isOn ? theme.selected : theme.unselected;
	}
	
	public void OnValueChanged()
	{
		
		// Only the toggle turning on changes the theme; turning off just swaps the sprite.
		if(toggle.isOn)
		{
			
			icon.sprite = theme.selected;
			
			CharacterSelect.instance.OnChangeTheme(themeIndex);
		}
		else
		{
			icon.sprite = theme.unselected;
		}
	}
}
