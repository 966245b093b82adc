/*
 * Drives the end-of-run UI: a revive prompt backed by a rewarded ad, a timed reveal of the
 * game-over panel with an optional pinball prompt, and a high-score banner. Player calls
 * ShowContinueAdPrompt after a first death and calls ShowGameOverScreen from FinishGame, setting
 * promptPinball and promptContinueAd first. WatchContinueAd and DeclineContinueAd answer the
 * prompt: the first resumes the run through Player.ContinueRun from the ad callback, and the
 * second hands back to Player.FinishGame. Other scripts reach it through the static instance set
 * in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using System.Collections;

public class GameOverScreen : MonoBehaviour 
{

	public static GameOverScreen instance;

	#region Continue Ad Reference
	[Header("Continue Prompt")]
	public CanvasGroup continueAdGroup;
	public Text continueText;
	#endregion
	#region Game Over Reference
	[Header("Base")]
	public CanvasGroup gameOverCanvas;
	public CanvasGroup baseGameOverGroup;
	public Button restartButton;
	#endregion
	#region Pinball Prompt Reference
	[Header("Pinball Prompt")]
	public CanvasGroup pinballPromptGroup;
	public Image pinballMask;
	public OutlineAnimation pinballAnimation;
	public Image pinballIcon;
	#endregion
	#region New High Score Reference
	[Header("New High Score")]
	public OutlineTextAnimation highScoreAnimation;
	public GameObject highScoreText;
	#endregion
	
    /// <summary>
    /// Shared timing unit: the pinball mask fills over 0.3 s after a 0.3 s delay, and the base
    /// panel fades in after the same delay.
    /// </summary>
    static readonly float animationTime = 0.3f;

    #region Materials Reference
	[Header("Materials")]
	public Material coinRewardMaterial;
	public Material universalCoinMaterial;
	#endregion

	#region Gold Toggle
	private bool moreCoins;

	/// <summary>
	/// Player.FinishGame sets this before ShowGameOverScreen, and the pinball prompt only appears
	/// when it is true and the tutorial is complete. Nothing in this class clears it.
	/// </summary>
	[HideInInspector]
	public bool promptPinball;
	[HideInInspector]
	public bool promptContinueAd;
	#endregion
	#region Initialization Functions
	void Awake ()
	{
		instance = this;
	}
	/// <summary>
	/// Puts the coin reward material's colour and emission back to white on quit, so tints applied
	/// at runtime to the shared material are not left on it.
	/// </summary>
	void OnApplicationQuit()
	{
		coinRewardMaterial.color = Color.white;
		coinRewardMaterial.SetColor("_EmissionColor",Color.white);
	}
	void Start () 
	{
		HideCanvas();
	}
	#endregion
	#region Public UI Functions
	/// <summary>
	/// Returns the panels to their hidden starting state. A fillAmount of 0 is also the start value
	/// the mask tween reads in ShowGameOverRoutine.
	/// </summary>
	public void Reset()
	{
		highScoreAnimation.gameObject.SetActive(false);
		baseGameOverGroup.Hide();
		pinballPromptGroup.Hide();
		pinballMask.fillAmount = 0;
	}
	/// <summary>
	/// Also rewinds the high-score animation and hides its text, so a later NewHighScore starts
	/// from the beginning.
	/// </summary>
	public void HideCanvas()
	{
		gameOverCanvas.Hide();
		highScoreAnimation.Reset();
		highScoreText.gameObject.SetActive(false);
	}
	public void ShowCanvas()
	{
		gameOverCanvas.Show();
	}
	public void ShowGameOverScreen()
	{
		BackButtonHandler.instance.SetButton(restartButton);
		StartCoroutine(ShowGameOverRoutine());
	}
	IEnumerator ShowGameOverRoutine()
	{
		ShowCanvas();
		Reset();

        // During the tutorial's game step, a game over after reaching level 2 or higher advances
        // the tutorial to the pinball step and points at the restart button.
        if(SaveManager.instance.saveData.tutorialStep == TutorialStep.Game && LevelManager.instance.GetCurrentLevel() > 1)
        {
            SaveManager.instance.saveData.tutorialStep = TutorialStep.Pinball;
            AnalyticsManager.instance.TutorialStep(SaveManager.instance.saveData.tutorialStep);
            TutorialPointer.instance.PointAtRect(restartButton.image.rectTransform, false, 1.2f);
        }
		
		// Timeline after this 1 s wait when the pinball prompt shows: the mask fills from 0 to 1
		// between 0.3 s and 0.6 s, and the icon and outline scale up from zero over 0.2 s starting
		// at 0.3*2-0.2 = 0.4 s, so all three finish at 0.6 s. The routine waits only 0.5 s before
		// the base panel starts its own delayed fade.
		yield return new WaitForSeconds(1f);
		if(SaveManager.instance.saveData.tutorialStep == TutorialStep.Complete && promptPinball)
		{
			AnalyticsManager.instance.PresentPinball();
			pinballAnimation.Show(1);
			pinballPromptGroup.Show();
			LeanTween.value(pinballMask.fillAmount,1,animationTime).setOnUpdate(OnUpdatePinballMask).setDelay(animationTime);
			pinballIcon.gameObject.transform.localScale = Vector3.zero;
			pinballAnimation.gameObject.transform.localScale = Vector3.zero;
            LeanTween.scale(pinballIcon.rectTransform, Vector3.one, 0.2f).setDelay(animationTime * 2 - 0.2f).setEase(LeanTweenType.easeInOutSine);
			LeanTween.scale(pinballAnimation.gameObject, Vector3.one, 0.2f).setDelay(animationTime * 2 - 0.2f).setEase(LeanTweenType.easeInOutSine);
			yield return new WaitForSeconds(0.5f);
		}
        baseGameOverGroup.Show();
        // Alpha is zeroed after Show so the tween fades the panel in from nothing over 0.2 s.
        baseGameOverGroup.alpha = 0;
        LeanTween.alphaCanvas(baseGameOverGroup, 1, 0.2f).setDelay(animationTime).setEase(LeanTweenType.easeInOutSine);
	}
	/// <summary>
	/// Tween update callback. The check skips the write if the mask has been destroyed while the
	/// tween is still running.
	/// </summary>
	void OnUpdatePinballMask(float _amount)
	{
		if(pinballMask)
			pinballMask.fillAmount = _amount;
	}
	public void NewHighScore()
	{
		highScoreAnimation.gameObject.SetActive(true);
		highScoreAnimation.Show(0);
		highScoreText.gameObject.SetActive(true);
		CameraMovement.instance.confettiEffect.Play();
	}

	public void ShowContinueAdPrompt()
	{
		AnalyticsManager.instance.PresentRevive();
		continueAdGroup.Show();
		continueAdGroup.alpha = 0;
        LeanTween.alphaCanvas(continueAdGroup, 1, 0.2f).setEase(LeanTweenType.easeInOutSine);
	}
	public void WatchContinueAd()
	{
		// Cancels the fade-in first, so a running tween cannot keep raising alpha on the group
		// being hidden.
		LeanTween.cancel(continueAdGroup.gameObject);
		continueAdGroup.Hide();
		AnalyticsManager.instance.ClaimRevive();
		// The ad result comes back through ContinueAdCallback.
		ShowOptions options = new ShowOptions(){resultCallback=ContinueAdCallback};
		AdsManager.instance.ShowAd(options,AdsManager.AD_ID_REVIVE);
	}
	public void DeclineContinueAd()
	{
		LeanTween.cancel(continueAdGroup.gameObject);
		continueAdGroup.Hide();
		// Declining ends the run, with the coroutine started on Player rather than on this screen.
		Player.instance.StartCoroutine(Player.instance.FinishGame());
	}
	public void FacebookButton()
	{
		if(FacebookManager.instance.IsLoggedIn)
		{
			FacebookManager.instance.SendAppRequest();
		}
		else
		{
			// OnFacebookLogin removes itself on the login event, so the subscription lasts for one
			// login.
			FacebookManager.FB_Login += OnFacebookLogin;
			FacebookManager.instance.Login();
		}
	}
	void OnFacebookLogin(FacebookManager.FacebookEventArgs e)
	{
		FacebookManager.FB_Login -= OnFacebookLogin;
	}
	#endregion

	#region Ad Callbacks
	void ContinueAdCallback(ShowResult result)
	{
		LoadingManager.instance.StopMiniLoad();
		// Skipped counts the same as Finished, so any ad that was shown resumes the run. Audio is
		// unmuted and the result is logged whatever the outcome.
		switch(result)
		{
			case ShowResult.Finished:
			case ShowResult.Skipped:
				Player.instance.ContinueRun();
				break;
			case ShowResult.Failed:
			default:
				// On failure the prompt comes back saying so, to try again or decline.
				continueText.text = "Can't Load";
				continueAdGroup.Show();
				break;
		}
		AudioManager.instance.ToggleMuteBGMAudio(false);
		AudioManager.instance.ToggleMuteSFXAudio(false);
		AnalyticsManager.instance.EndAd(result);
	}
    #endregion
}
