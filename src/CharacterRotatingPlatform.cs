/*
 * Builds a ring of character models on a platform. SetupPlatform asks CharacterManager for each
 * character and its rig, places them evenly around a circle, keeps the rigs in a fresh list, and
 * marks newly unlocked ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterRotatingPlatform : MonoBehaviour
{
	public float rotationPercentage;

	public Vector3 startingLocalCenter;
	public float radius;
	public float offsetAngle;

	public List<CharacterRewardObject> characters;
	public List<CharacterRig> characterRigs;
	public MeshRenderer meshRenderer;

	public GameObject newIndicatorPrefab;

	private void Awake()
	{
		meshRenderer = GetComponent<MeshRenderer>();
	}

	//spawn characters
	public void SetupPlatform()
	{
		characterRigs = new List<CharacterRig>();

		for (int i = 0; i < characters.Count; i++)
		{
			CharacterRewardObject current = characters[i];

			CharacterRig rigOut;
			GameObject spawnedCharacter = CharacterManager.instance.GenerateCharacterGameObject(current, out rigOut);

			characterRigs.Add(rigOut);

			spawnedCharacter.transform.SetParent(transform, true);
			// Slot i sits at offsetAngle + 360/n·i degrees on the XZ circle; with n=4, offset 0
			// and radius 2, slot 1 lands at (cx, y, cz+2).
			spawnedCharacter.transform.localPosition = new Vector3(startingLocalCenter.x + (radius * Mathf.Cos((offsetAngle + ((360f / characters.Count) * i)) * Mathf.PI / 180f)), startingLocalCenter.y, startingLocalCenter.z + (radius * Mathf.Sin((offsetAngle + ((360f / characters.Count) * i)) * Mathf.PI / 180f)));
			// The yaw is 180 − 360/n·i degrees, so with n=4, slot 1 gets a yaw of 90.
			spawnedCharacter.transform.localEulerAngles = Vector3.up * (180f - ((360f / characters.Count) * i));

			// Dividing out the platform's world scale keeps each character's world size equal to
			// its prefab's; with platform scale 2 and prefab scale 1, the local scale becomes 0.5.
			Vector3 inverseScale = new Vector3(1f/ transform.lossyScale.x, 1f/ transform.lossyScale.y , 1f/ transform.lossyScale.z);
			spawnedCharacter.transform.localScale = Vector3.Scale(inverseScale, characters[i].characterPrefab.transform.lossyScale);

			rigOut.ShowNewIndicator(UnlocksManager.instance.newItems.Contains(current.unlockId),newIndicatorPrefab);
		}

	}
}
