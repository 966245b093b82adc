/*
 * Character-select carousel with one rotating platform per character group, stacked downward.
 * Horizontal drags spin the current platform and vertical drags move the whole holder between
 * platforms. dragPercentage holds the holder's height and each platform's rotationPercentage holds
 * its angle in degrees. CalculateSnapTo or the arrow methods round these to a platform and
 * character slot, and SnapTo tweens there. Highlighting a slot updates CharacterManager without
 * saving, the select screen, the song and the camera background. Snapping stays blocked until the
 * opening tween in StartSnap completes and sets canSpin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterPlatformHolder : MonoBehaviour
{
	public enum PlatformMovementType
	{
		none,
		Horizontal,
		Vertical
	}

	public Vector3 selectedPlatformPosition;

	public float platformDistance;

	public CharacterRotatingPlatform basePlatformPrefab;

	public GameObject platformCoilPrefab;

	private List<CharacterRotatingPlatform> characterPlatformChildren;

	private List<GameObject> platformCoilChildren;

	public CharacterRotatingPlatform currentCharacterPlatform;

	private CharacterRewardObject currentCharacter;

	private int currentPlatformIndex;

	private int currentCharacterIndex;

	/// <summary>
	/// One entry per platform: the last slot highlighted there, so that moving up or down returns
	/// to it.
	/// </summary>
	private List<int> pastCharacterIndices;

	/// <summary>
	/// Holder height in world units: 0 is the first platform, and each later platform adds
	/// platformDistance.
	/// </summary>
	private float dragPercentage;

	private PlatformMovementType movementType;

	private LTDescr tweenID;

	private bool touchStartedFromDragArea;

	/// <summary>
	/// Static gate shared by all holders; while it is false, SnapTo does nothing.
	/// </summary>
	public static bool canSpin;

	public bool isSnapping;

	private void Start()
	{
		characterPlatformChildren = new List<CharacterRotatingPlatform>();
		platformCoilChildren = new List<GameObject>();
		pastCharacterIndices = new List<int>();
		for (int i = 0; i < CharacterManager.instance.characters.Count; i++)
		{
			CharacterRotatingPlatform characterRotatingPlatform = UnityEngine.Object.Instantiate(basePlatformPrefab, base.transform);
			characterRotatingPlatform.characters = new List<CharacterRewardObject>();
			// Coils go only at odd indices, i platform distances down and one unit above their
			// platform, e.g. with distance 5 the coil for i = 1 sits at -5 and platform 1 at -6
			// relative to selectedPlatformPosition.
			if (i % 2 != 0)
			{
				GameObject coil = UnityEngine.Object.Instantiate(platformCoilPrefab, base.transform);
				coil.transform.localPosition = selectedPlatformPosition + Vector3.down * (platformDistance * i);
				platformCoilChildren.Add(coil);
			}
			for (int j = 0; j < CharacterManager.instance.characters[i].Count; j++)
			{
				characterRotatingPlatform.characters.Add(CharacterManager.instance.characters[i][j]);
			}
			characterRotatingPlatform.transform.localPosition = selectedPlatformPosition + Vector3.down * (1f + platformDistance * i);
			characterRotatingPlatform.SetupPlatform();
			characterPlatformChildren.Add(characterRotatingPlatform);
			pastCharacterIndices.Add(0);
		}
		StartSnap();
	}

	private void StartSnap()
	{
		// Starts one platform distance up; the tween below then moves the holder to the selected
		// platform's height.
		base.transform.localPosition = Vector3.up * platformDistance;
		currentCharacter = CharacterManager.instance.currentCharacterObject;
		int platformIndex = 0;
		int characterIndex = 0;
		// Finds the current character's platform and slot; both stay 0 when the character is on no
		// platform.
		for (int i = 0; i < characterPlatformChildren.Count; i++)
		{
			for (int j = 0; j < characterPlatformChildren[i].characters.Count; j++)
			{
				if (currentCharacter.unlockId == characterPlatformChildren[i].characters[j].unlockId)
				{
					platformIndex = i;
					characterIndex = j;
					break;
				}
			}
		}
		HighlightCharacter(platformIndex, characterIndex);
		SelectPlatform(platformIndex);
		float targetHeight = platformIndex * platformDistance;
		// Height tween: 0.6 s after a 0.3 s delay. Completing it, or the rotation tween below,
		// sets canSpin.
		LeanTween.value(base.gameObject, base.transform.localPosition.y, targetHeight, 0.6f).setDelay(0.3f).setOnStart(delegate
		{
			isSnapping = true;
		})
			.setOnUpdate(delegate(float newVal)
			{
				dragPercentage = newVal;
				base.transform.position = Vector3.up * newVal;
			})
			.setOnComplete(delegate
			{
				isSnapping = false;
				canSpin = true;
			})
			.setEaseSpring();
		// Each slot covers 360 / count degrees, e.g. slot 2 of 4 sits at 180.
		float targetAngle = characterIndex * 360f / currentCharacterPlatform.characters.Count;
		LeanTween.value(base.gameObject, currentCharacterPlatform.rotationPercentage, targetAngle, 0.25f).setOnStart(delegate
		{
			isSnapping = true;
		})
			.setOnUpdate(delegate(float newVal)
			{
				currentCharacterPlatform.rotationPercentage = newVal;
				currentCharacterPlatform.transform.eulerAngles = Vector3.up * newVal;
			})
			.setOnComplete(delegate
			{
				isSnapping = false;
				canSpin = true;
			})
			.setEaseSpring();
	}

	private void OnDestroy()
	{
		// Stops tweens tied to the holder and the current platform without running their
		// completion callbacks.
		LeanTween.cancel(base.gameObject, false);
		LeanTween.cancel(currentCharacterPlatform.gameObject, false);
	}

	public void RotatePlatform(Vector3 deltaPosition)
	{
		// A drag across the full screen width turns one slice, e.g. with 4 characters a slice is
		// 90°, and a 540-pixel drag right on a 1080-pixel screen subtracts 45°.
		float sliceAngle = 360 / currentCharacterPlatform.characters.Count;
		float screenFraction = deltaPosition.x / Screen.width;
		currentCharacterPlatform.rotationPercentage -= screenFraction * sliceAngle;
		currentCharacterPlatform.transform.eulerAngles = Vector3.up * currentCharacterPlatform.rotationPercentage;
	}

	public void DragCamera(Vector3 deltaPosition)
	{
		float screenFraction = deltaPosition.y / Screen.height;
		// A full-height drag moves 2.5 units; the result is clamped between the first and last
		// platform heights.
		dragPercentage += screenFraction * 2.5f;
		dragPercentage = Mathf.Clamp(dragPercentage, 0f, platformDistance * (characterPlatformChildren.Count - 1));
		base.transform.position = Vector3.up * dragPercentage;
		// Switches the current platform to the one nearest the new height, e.g. distance 5 and
		// height 7.4 give index 1.
		if (Mathf.RoundToInt(base.transform.position.y / platformDistance) < characterPlatformChildren.Count && currentCharacterPlatform != characterPlatformChildren[Mathf.RoundToInt(base.transform.position.y / platformDistance)])
		{
			SelectPlatform(Mathf.RoundToInt(base.transform.position.y / platformDistance));
		}
	}

	private void SelectPlatform(int _index)
	{
		currentCharacterPlatform = characterPlatformChildren[_index];
	}

	public void CalculateSnapTo()
	{
		// Truncates down to a platform height, then moves up one if that is nearer: with distance
		// 5, height 7.4 stays at 5 (index 1), while 8 goes to 10 (index 2).
		float snapHeight = (int)(dragPercentage / platformDistance) * platformDistance;
		if (Mathf.Abs(snapHeight - dragPercentage) > Mathf.Abs(snapHeight + platformDistance - dragPercentage))
		{
			snapHeight += platformDistance;
		}
		int platformIndex = Mathf.RoundToInt(snapHeight / platformDistance);
		CharacterRotatingPlatform characterRotatingPlatform = characterPlatformChildren[platformIndex];
		// A zero or negative angle is lifted by a full turn, so the slot arithmetic below works on
		// positive degrees.
		if (characterRotatingPlatform.rotationPercentage <= 0f)
		{
			characterRotatingPlatform.rotationPercentage += 360f;
		}
		// Same rounding for the angle: with 4 characters a rotation of 130 stays at 90 (slot 1),
		// while 170 moves to 180 (slot 2).
		float snapAngle = ((int)characterRotatingPlatform.rotationPercentage / (360 / characterRotatingPlatform.characters.Count)) * 360f / characterRotatingPlatform.characters.Count;
		if (Mathf.Abs(snapAngle - characterRotatingPlatform.rotationPercentage) > Mathf.Abs(snapAngle + (360 / characterRotatingPlatform.characters.Count) - characterRotatingPlatform.rotationPercentage))
		{
			snapAngle += 360 / characterRotatingPlatform.characters.Count;
		}
		if (snapAngle < 0f)
		{
			snapAngle = snapAngle % 360f + 360f;
		}
		int character = Mathf.RoundToInt(snapAngle / (360f / characterRotatingPlatform.characters.Count));
		// A full turn wraps to slot 0, e.g. 360 with 4 characters gives 4, which becomes 0.
		character %= characterRotatingPlatform.characters.Count;
		SnapTo(platformIndex, character);
	}

	/// <summary>
	/// Does nothing when the character is on no platform.
	/// </summary>
	public void SnapTo(CharacterRewardObject _character)
	{
		for (int i = 0; i < characterPlatformChildren.Count; i++)
		{
			for (int j = 0; j < characterPlatformChildren[i].characters.Count; j++)
			{
				if (_character.unlockId == characterPlatformChildren[i].characters[j].unlockId)
				{
					SnapTo(i, j);
					return;
				}
			}
		}
	}

	private void SnapTo(int _platform, int _character)
	{
		if (!canSpin)
		{
			return;
		}
		HighlightCharacter(_platform, _character);
		// Both the height and rotation tweens are registered on the holder, so this stops any
		// earlier snap before the new ones start.
		LeanTween.cancel(base.gameObject);
		float targetHeight = _platform * platformDistance;
		SelectPlatform(_platform);
		LeanTween.value(base.gameObject, dragPercentage, targetHeight, 0.25f).setOnStart(delegate
		{
			isSnapping = true;
		}).setOnUpdate(delegate(float newVal)
		{
			dragPercentage = newVal;
			base.transform.position = Vector3.up * newVal;
		})
			.setOnComplete(delegate
			{
				isSnapping = false;
			})
			.setEaseSpring();
		float targetAngle = _character * 360f / currentCharacterPlatform.characters.Count;
		// Reduces the angle to whole degrees modulo 360, then adds a turn if the result is
		// negative, e.g. -30 becomes 330.
		if (currentCharacterPlatform.transform.localEulerAngles.y >= 0f)
		{
			currentCharacterPlatform.transform.localEulerAngles = new Vector3(currentCharacterPlatform.transform.localEulerAngles.x, (int)currentCharacterPlatform.transform.localEulerAngles.y % 360, currentCharacterPlatform.transform.localEulerAngles.z);
			currentCharacterPlatform.rotationPercentage = (int)currentCharacterPlatform.rotationPercentage % 360;
		}
		if (currentCharacterPlatform.rotationPercentage < 0f)
		{
			currentCharacterPlatform.rotationPercentage += 360f;
		}
		// Turns the short way across 0°: with 4 characters, a target of 0 from 300 becomes 360,
		// and a target of 270 from 20 becomes -90.
		if (currentCharacterPlatform.rotationPercentage > 180f && targetAngle == 0f)
		{
			targetAngle = 360f;
		}
		else if (currentCharacterPlatform.rotationPercentage < 180f && targetAngle == (currentCharacterPlatform.characters.Count - 1) * 360f / currentCharacterPlatform.characters.Count)
		{
			targetAngle -= 360f;
		}
		LeanTween.value(base.gameObject, currentCharacterPlatform.rotationPercentage, targetAngle, 0.25f).setOnStart(delegate
		{
			isSnapping = true;
		}).setOnUpdate(delegate(float newVal)
		{
			currentCharacterPlatform.rotationPercentage = newVal;
			currentCharacterPlatform.transform.eulerAngles = Vector3.up * newVal;
		})
			.setOnComplete(delegate
			{
				isSnapping = false;
			})
			.setEaseSpring();
	}

	public void HighlightCharacter(int _platform, int _characterIndex)
	{
		// This is a reference comparison. Only a different character updates the manager without
		// saving, rebuilds the select screen and changes the song.
		if (currentCharacter != characterPlatformChildren[_platform].characters[_characterIndex])
		{
			currentCharacter = characterPlatformChildren[_platform].characters[_characterIndex];
			CharacterManager.instance.SetCurrentCharacter(currentCharacter.unlockId, false);
			CharacterSelect.instance.SetupSelectScreen();
			RhythmManager.instance.ChangeSong(CharacterManager.instance.currentCharacter.track, false);
		}
		currentPlatformIndex = _platform;
		currentCharacterIndex = _characterIndex;
		// Remembered so that UpPlatform and DownPlatform return to this slot.
		pastCharacterIndices[currentPlatformIndex] = _characterIndex;
		SetVerticalPlatformArrows();
		Camera.main.backgroundColor = currentCharacter.backgroundColor;
	}

	public void SetVerticalPlatformArrows()
	{
		// platformArrows[0] hides when no platform has a lower index, and platformArrows[1] hides
		// when none has a higher one.
		if (currentPlatformIndex - 1 < 0)
		{
			CharacterSelect.instance.platformArrows[0].SetActive(false);
			CharacterSelect.instance.platformArrows[1].SetActive(true);
		}
		else if (currentPlatformIndex + 1 >= characterPlatformChildren.Count)
		{
			CharacterSelect.instance.platformArrows[0].SetActive(true);
			CharacterSelect.instance.platformArrows[1].SetActive(false);
		}
		else
		{
			CharacterSelect.instance.platformArrows[0].SetActive(true);
			CharacterSelect.instance.platformArrows[1].SetActive(true);
		}
	}

	public CharacterRig GetCurrentCharacterRig()
	{
		// Uses the indices from the last highlight, not from a drag in progress.
		return characterPlatformChildren[currentPlatformIndex].characterRigs[currentCharacterIndex];
	}

	public CharacterRig GetCharacterRig(CharacterRewardObject _character)
	{
		for (int i = 0; i < characterPlatformChildren.Count; i++)
		{
			for (int j = 0; j < characterPlatformChildren[i].characters.Count; j++)
			{
				if (_character.unlockId == characterPlatformChildren[i].characters[j].unlockId)
				{
					return characterPlatformChildren[i].characterRigs[j];
				}
			}
		}
		// A character that is on no platform gets the first platform's first rig.
		return characterPlatformChildren[0].characterRigs[0];
	}

	public void NextCharacter()
	{
		// Wraps past the last slot to the first.
		SnapTo(currentPlatformIndex, (currentCharacterIndex + 1) % characterPlatformChildren[currentPlatformIndex].characters.Count);
	}

	public void PreviousCharacter()
	{
		int previousIndex = currentCharacterIndex - 1;
		if (previousIndex < 0)
		{
			// Wraps below slot 0 to the last slot, e.g. to 3 with 4 characters.
			previousIndex += characterPlatformChildren[currentPlatformIndex].characters.Count;
		}
		SnapTo(currentPlatformIndex, previousIndex);
	}

	public void UpPlatform()
	{
		int platformAbove = currentPlatformIndex - 1;
		// Does nothing at the first platform; otherwise it restores the slot last highlighted on
		// the platform above.
		if (platformAbove >= 0)
		{
			SnapTo(platformAbove, pastCharacterIndices[platformAbove]);
		}
	}

	public void DownPlatform()
	{
		int platformBelow = currentPlatformIndex + 1;
		// Does nothing at the last platform.
		if (platformBelow < characterPlatformChildren.Count)
		{
			SnapTo(platformBelow, pastCharacterIndices[platformBelow]);
		}
	}
}
