/*
 * Applies an equipped skin and accessory to a character model. Awake creates the particle parent
 * and accessory list that SetSkin, SetAccessory and SetParticlesState rely on, so those calls must
 * come after it. SetSkin spawns the skin's particle systems under that parent, copies trail
 * settings onto the rig's trails, stores the skin's base and death materials and applies the base
 * one. SetMatAsBase and SetMatAsDead later swap the renderers between those two stored materials.
 * ShowUnlockedVisuals changes the shader on those same material objects, so it needs SetSkin to
 * have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CharacterRig : MonoBehaviour
{
	public GameObject parent, model;
	public List<Renderer> meshRenderer;
	public Animator animator;
	public PlayerAnimation playerAnimation;
	public List<AccessoryPositioner> accessoryPositioners;
	List<GameObject> spawnedAccessories;

	Material baseMat, deathMat;

	[HideInInspector]
	public CharacterParticle[] particles;
	GameObject particlesParent;

	public List<TrailRenderer> trail;

	public SkinRewardObject EquippedSkin { get; private set; }
	public AccessoryRewardObject EquippedAccessory { get; private set; }

	void OnValidate()
	{
	}

	void Awake()
	{
		spawnedAccessories = new List<GameObject>();
		playerAnimation.SetupAnimation(this);

		//reset particles parent
		particlesParent = new GameObject("Particles Parent");
		particlesParent.transform.SetParent(transform);
	}

	public void SetSkin(SkinRewardObject skinReward)
	{
		EquippedSkin = skinReward;

		//kill all initial particles
		particlesParent.transform.KillTheChildren();
		// Reset to an empty array so that a skin with no particles leaves no entries from the
		// previous skin.
		particles = new CharacterParticle[0];

		//setup character particles
		if (EquippedSkin.particles != null && EquippedSkin.particles.Length > 0)
		{
			particles = new CharacterParticle[EquippedSkin.particles.Length];

			for (int i = 0; i < EquippedSkin.particles.Length; i++)
			{
				CharacterParticle temp = new CharacterParticle();
				ParticleSystem spawnedPS = Instantiate(EquippedSkin.particles[i].system, particlesParent.transform);
				temp.system = spawnedPS;
				temp.emitStrength = EquippedSkin.particles[i].emitStrength;
				temp.animation = EquippedSkin.particles[i].animation;
				particles[i] = temp;
			}
		}

		//setup trail renderer
		if (trail != null)
		{
			for (int i = 0; i < trail.Count; i++)
			{
				// Only indices present in both lists are copied; with three rig trails and two
				// skin trails, trail 2 keeps its current settings.
				if (i < EquippedSkin.trailRenderer.Count)
				{

					trail[i].colorGradient = EquippedSkin.trailRenderer[i].colorGradient;
					trail[i].endColor = EquippedSkin.trailRenderer[i].endColor;
					trail[i].endWidth = EquippedSkin.trailRenderer[i].endWidth;
					trail[i].sharedMaterials = EquippedSkin.trailRenderer[i].sharedMaterials;
					trail[i].minVertexDistance = EquippedSkin.trailRenderer[i].minVertexDistance;
					trail[i].numCapVertices = EquippedSkin.trailRenderer[i].numCapVertices;
					trail[i].numCornerVertices = EquippedSkin.trailRenderer[i].numCornerVertices;
					trail[i].startColor = EquippedSkin.trailRenderer[i].startColor;
					trail[i].startWidth = EquippedSkin.trailRenderer[i].startWidth;
					trail[i].widthCurve = EquippedSkin.trailRenderer[i].widthCurve;
					trail[i].widthMultiplier = EquippedSkin.trailRenderer[i].widthMultiplier;
					trail[i].time = EquippedSkin.trailRenderer[i].time;
				}
			}
		}

		//set materials
		baseMat = EquippedSkin.skinMat;
		deathMat = EquippedSkin.deathMat;
		SetMatAsBase();

		//add screenParticles when in main screen
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main")
		{
			// Screen particles are replaced only when the active scene is named Main; in other
			// scenes the camera's persistent particles are left untouched.
			CameraMovement.instance.persistentParticleParent.transform.KillTheChildren();
			if (skinReward.screenParticles != null)
			{
				GameObject screenParticlesSpawned = (Instantiate(skinReward.screenParticles, CameraMovement.instance.persistentParticleParent.transform)).gameObject;
				screenParticlesSpawned.transform.localEulerAngles = skinReward.screenParticles.transform.localEulerAngles;
				screenParticlesSpawned.transform.localScale = Vector3.one;
				screenParticlesSpawned.transform.localPosition = skinReward.screenParticles.transform.localPosition;
			}
		}
	}

	public void SetAccessory(AccessoryRewardObject accReward)
	{
		EquippedAccessory = accReward;

		//kill all accessories
		for (int i = spawnedAccessories.Count - 1; i >= 0; i--)
		{
			// Earlier accessories are destroyed before new ones are spawned, so each call replaces
			// the set rather than adding to it.
			Destroy(spawnedAccessories[i]);
		}
		spawnedAccessories.Clear();

		// A null reward, or one whose first name entry is "None", leaves the character with no
		// accessories.
		if (accReward && accReward.rewardName[0] != "None")
		{
			for (int i = 0; i < accReward.parts.Count; i++)
			{
				Transform targetTransform = GetAccessoryTargetTransform(accReward.parts[i]);
				GameObject accessoryGO = Instantiate(accReward.parts[i].visual, transform, false);
				// Reparenting with worldPositionStays false and then zeroing the local transform
				// puts each part exactly on its positioner, or on the rig root when no positioner
				// matches.
				accessoryGO.transform.SetParent(targetTransform, false);
				accessoryGO.transform.localPosition = Vector3.zero;
				accessoryGO.transform.localEulerAngles = Vector3.zero;
				accessoryGO.transform.localScale = Vector3.one;
				spawnedAccessories.Add(accessoryGO);
			}
		}
	}

	//turn to base material
	public void SetMatAsBase()
	{
		for (int i = 0; i < meshRenderer.Count; i++)
		{
			meshRenderer[i].sharedMaterial = baseMat;
		}
	}

	//turn to dead material (when it died)
	public void SetMatAsDead()
	{
		for (int i = 0; i < meshRenderer.Count; i++)
		{
			meshRenderer[i].sharedMaterial = deathMat;
		}
	}

	public void SetParticlesState(bool isShowing)
	{
		// Hiding this one parent hides every particle system that SetSkin spawned.
		particlesParent.gameObject.SetActive(isShowing);
	}

	public Transform GetAccessoryTargetTransform(AccessoryPart accessory)
	{
		Transform toReturn = transform;

		for (int i = 0; i < accessoryPositioners.Count; i++)
		{
			// Matching compares the visual prefab reference; when several positioners match, the
			// last one in the list wins.
			if (accessoryPositioners[i].accessory.visual == accessory.visual)
			{
				toReturn = accessoryPositioners[i].gameObject.transform;
			}
		}

		return toReturn;
	}

	public void ShowUnlockedVisuals(bool isUnlocked)
	{
		// Particles and animation are turned back on whether or not the character is unlocked.
		particlesParent.SetActive(true);
		playerAnimation.enabled = true;

		// Locked characters get a greyscale shader; unlocked ones use the skin's own shader, or a
		// shader looked up by name when the skin has none.
		if (isUnlocked)
		{
			if (EquippedSkin != null && EquippedSkin.shader != null)
			{
				Shader targetShader = EquippedSkin.shader;
				// Setting the shader on these material objects changes it for every renderer that
				// shares them, not just this rig.
				baseMat.shader = targetShader;
				deathMat.shader = targetShader;
			}
			else
			{
				Shader targetShader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
				baseMat.shader = targetShader;
				deathMat.shader = targetShader;
			}
		}
		else
		{
			Shader targetShader = Shader.Find("Unlit/GreyScale");
			baseMat.shader = targetShader;
			deathMat.shader = targetShader;
		}
	}

	public void ShowNewIndicator(bool isNew, GameObject newIndicatorPrefab)
	{
		if (isNew)
		{
			// Each call with isNew true spawns another indicator; indicators from earlier calls
			// are not removed.
			GameObject spawnedNewIndicator = Instantiate(newIndicatorPrefab, transform);
			spawnedNewIndicator.transform.localPosition = Vector3.zero;
		}
	}
}
