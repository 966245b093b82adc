/*
 * Serializable pairing of a reward theme with name entries and selected/unselected sprites.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ThemeSelect
{
	public List<string> themeName;
	public RewardTheme theme;
	public Sprite selected, unselected;
}
