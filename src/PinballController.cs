/*
 * Runs the pinball scene. Awake clones the persistent manager's four cases under caseParent. Start
 * runs the tutorial currency check, then Setup and then Reset. Setup forces tutorial prizes,
 * records the ball's starting pose and attaches a collider-free copy of the current character to
 * the ball. Reset rebuilds the cases and their UI prompts and puts the ball back at that pose.
 * ChangeActiveCaseColor recolours the table from a case type that indexes the material lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class PinballController : MonoBehaviour
{
	/// <summary>
	/// This is set with no check, so the last Awake to run wins.
	/// </summary>
	public static PinballController instance;

	public PinballCamera pinballCamera;

	public PinballUI pinballUI;

	public GameObject ball;

	/// <summary>
	/// Captured in Setup and restored by every Reset.
	/// </summary>
	private Vector3 ballStartPos;

	private Vector3 ballStartSca;

	public Plunger plunger;

	public GameObject smallBumper;

	public GameObject bigBumper;

	[HideInInspector]
	public CaseHandler currentCase;

	public Transform caseParent;

	public CaseHandler greenCase;

	public CaseHandler yellowCase;

	public CaseHandler redCase;

	public CaseHandler multiCase;

	/// <summary>
	/// The character's colliders, disabled in Setup so the attached model takes no part in
	/// collisions.
	/// </summary>
	private Collider[] childrenCollider;

	public MeshRenderer caseMesh;

	public MeshRenderer wallMesh;

	public List<MeshRenderer> pumpMesh;

	/// <summary>
	/// The three material lists are indexed by (int)CaseType.
	/// </summary>
	public List<Material> caseMaterials;

	public List<Material> floorMaterials;

	public List<Material> pumpMaterials;

	[HideInInspector]
	public bool pinballStarted;

	[HideInInspector]
	public bool ballFired;

	public List<RewardObject> forcedItemsTutorial;

	public GameObject handPullAnimation;

	public GameObject tapPumpAnimation;

	private void Awake()
	{
		instance = this;
		// The manager must already hold its cases, via GenerateNewCases or PullFromSave, before
		// this scene loads.
		greenCase = Object.Instantiate(PinballCaseManager.instance.currentGreenCase, caseParent).GetComponent<CaseHandler>();
		yellowCase = Object.Instantiate(PinballCaseManager.instance.currentYellowCase, caseParent).GetComponent<CaseHandler>();
		redCase = Object.Instantiate(PinballCaseManager.instance.currentRedCase, caseParent).GetComponent<CaseHandler>();
		multiCase = Object.Instantiate(PinballCaseManager.instance.currentMultiCase, caseParent).GetComponent<CaseHandler>();
		// Each clone is reset to the identity local transform, so every case sits at caseParent's
		// origin.
		greenCase.transform.localPosition = (redCase.transform.localPosition = (yellowCase.transform.localPosition = Vector3.zero));
		greenCase.transform.localEulerAngles = (redCase.transform.localEulerAngles = (yellowCase.transform.localEulerAngles = Vector3.zero));
		greenCase.transform.localScale = (redCase.transform.localScale = (yellowCase.transform.localScale = Vector3.one));
		multiCase.transform.localPosition = Vector3.zero;
		multiCase.transform.localEulerAngles = Vector3.zero;
		multiCase.transform.localScale = Vector3.one;
	}

	private void Start()
	{
		if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Pinball)
		{
			PersistentUI.instance.shopButton.SetActive(value: false);
			// If none of the three easy cases is affordable, the grant of 100 first currency
			// matches green's cost exactly. That makes green affordable, so Setup then forces the
			// tutorial prizes into at least that case.
			if (!CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentGreenCase.cost) && !CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentYellowCase.cost) && !CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentRedCase.cost))
			{
				CurrencyManager.instance.AddCurrency(new Currency(100, 0, 0, 0), playSFX: true, playAnimation: true);
			}
		}
		// Setup must run before Reset, because Reset restores the ball pose that Setup records.
		Setup();
		Reset();
		AnalyticsManager.instance.EnterPinball();
		// The battery state is cast straight to CaseType, so the two enums must line up
		// numerically.
		ChangeActiveCaseColor((CaseHandler.CaseType)BatteryLevel.GetBatteryState());
	}

	private void Setup()
	{
		LoadingManager.instance.HideTitleAnimation();
		RhythmManager.instance.ChangeSong(CharacterManager.instance.currentCharacter.track, _shield: false);
		if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Pinball)
		{
			// The same list object is passed for every affordable case.
			List<RewardObject> rewards = forcedItemsTutorial;
			if (CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentGreenCase.cost))
			{
				PinballCaseManager.instance.ForceGeneratePrizes(BatteryState.GreenBattery, rewards);
			}
			if (CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentYellowCase.cost))
			{
				PinballCaseManager.instance.ForceGeneratePrizes(BatteryState.YellowBattery, rewards);
			}
			if (CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentRedCase.cost))
			{
				PinballCaseManager.instance.ForceGeneratePrizes(BatteryState.RedBattery, rewards);
			}
		}
		if (ball.transform.childCount > 1)
		{
			// Child 0 is kept and every later child is destroyed. Destroy takes effect at the end
			// of the frame, so childCount does not shrink during the loop and each extra child is
			// visited.
			for (int i = 1; i < ball.transform.childCount; i++)
			{
				Object.Destroy(ball.transform.GetChild(i).gameObject);
			}
		}
		ballStartPos = ball.transform.localPosition;
		ballStartSca = ball.transform.localScale;
		CharacterRig outRig;
		GameObject character = CharacterManager.instance.GenerateCharacterGameObject(CharacterManager.instance.currentCharacterObject, out outRig);
		childrenCollider = character.transform.GetComponentsInChildren<Collider>();
		for (int j = 0; j < childrenCollider.Length; j++)
		{
			childrenCollider[j].enabled = false;
		}
		character.transform.SetParent(ball.transform);
		character.transform.localPosition = Vector3.zero;
		character.transform.localEulerAngles = Vector3.zero;
		// The prefab's x scale is multiplied by 10/3: a prefab scaled 0.3 gives 1.
		character.transform.localScale = Vector3.one * CharacterManager.instance.currentCharacterObject.characterPrefab.transform.localScale.x * 10f / 3f;
		outRig.SetParticlesState(isShowing: false);
	}

	public void Reset()
	{
		greenCase.CreateCase();
		yellowCase.CreateCase();
		redCase.CreateCase();
		multiCase.CreateCase();
		// Old prompts are removed before new ones are created, with multi first, then green,
		// yellow and red.
		pinballUI.caseUIParent.transform.KillTheChildren();
		pinballUI.CreatePromptCase(multiCase);
		pinballUI.CreatePromptCase(greenCase);
		pinballUI.CreatePromptCase(yellowCase);
		pinballUI.CreatePromptCase(redCase);
		pinballStarted = false;
		ballFired = false;
		ball.transform.localPosition = ballStartPos;
		ball.transform.localScale = ballStartSca;
		// Turning the ball off and on again re-runs OnDisable and OnEnable on its components.
		ball.gameObject.SetActive(value: false);
		ball.gameObject.SetActive(value: true);
		if (currentCase != null)
		{
			currentCase.gameObject.SetActive(value: false);
			currentCase = null;
		}
	}

	public void BallPassed()
	{
		// After launch the pull hint gives way to the tap hint, and the shop is closed.
		ballFired = true;
		plunger.pullButton.gameObject.SetActive(value: false);
		handPullAnimation.SetActive(value: false);
		tapPumpAnimation.SetActive(value: true);
		PersistentUI.instance.shopButton.SetActive(value: false);
		ShopUI.instance.HideShop();
	}

	public bool HasActiveCase()
	{
		// This is true only when a case is selected and the ball is active in the hierarchy.
		return currentCase != null && ball.activeInHierarchy;
	}

	public void ChangeActiveCaseColor(CaseHandler.CaseType _state)
	{
		// The case mesh takes two materials: the case material in the first slot and the floor
		// material in the second.
		caseMesh.sharedMaterials = new Material[2]
		{
			caseMaterials[(int)_state],
			floorMaterials[(int)_state]
		};
		wallMesh.sharedMaterial = caseMaterials[(int)_state];
		for (int i = 0; i < pumpMesh.Count; i++)
		{
			pumpMesh[i].sharedMaterial = pumpMaterials[(int)_state];
		}
	}
}
