/*
 * Named, serializable list of character rewards that is indexed like an array; setting Count has
 * no effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CharacterGroup
{
	public string label;

	public List<CharacterRewardObject> charList;

	public int Count
	{
		get
		{
			return charList.Count;
		}
		private set
		{
		}
	}

	public CharacterRewardObject this[int key]
	{
		get
		{
			return charList[key];
		}
		set
		{
			charList[key] = value;
		}
	}
}
