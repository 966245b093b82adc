/*
 * Controls the runner. In HoldUpdate, touch input accelerates the character upward and places it
 * horizontally under the finger; height sets the score, and touching an obstacle or leaving the
 * camera view ends the run. GameOver either offers one revive through GameOverScreen or goes on to
 * FinishGame, which shows the game-over screen, records high scores and reports achievements.
 * ContinueRun rebuilds the scene at the height reached and allows a single continue per run.
 * GetShield, OnTriggerEnter and SuperArmorRoutine share the shield state, and other managers reach
 * the player through the static instance and events.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
    public static System.Action OnPlayerMoveComplete;
    /// <summary>
    /// Raised from FinishGame after the postcard is generated and before the game-over screen
    /// shows.
    /// </summary>
    public static System.Action OnGameComplete;

    public static Player instance;

    [HideInInspector]
    public Rigidbody rigidBody;

    [HideInInspector]
    public PlayerAnimation playerAnimation;

    public Collider triggerCollider;
    public Collider physicsCollider;

    public ParticleSystem reviveParticles;

    int timeoutCounter;
    int minimumTimeoutCounter;

    /// <summary>
    /// Set on the first touch after the game starts, after a continue, or after the app resumes.
    /// Until then the player neither moves nor ends the run by leaving the view.
    /// </summary>
    public bool startedMoving;
    public bool gameStarted;

    [HideInInspector]
    public bool gameOver;
    bool readyCamSwitch;
    /// <summary>
    /// True after a revive. It blocks a second revive offer in GameOver and feeds the end-of-game
    /// achievements and analytics.
    /// </summary>
    bool continuedRun;

    protected int nextObstacleBuffer;

    protected float playerMoveSpeed = 0.1f;

    CharacterRig characterRig;
    GameObject playerCharacter;

    #region Player Movement Variables
    protected float maxBank = 270;
    public int specialsPassed;
    /// <summary>
    /// preContinueScore holds the score at the death that offered the revive. continueExtraScore is
    /// what was gained after that death, and it is used for experience and the Whoops achievement.
    /// </summary>
    int preContinueScore;
    int continueExtraScore;

    bool isHolding;

    protected float speed;

    /// <summary>
    /// Half-width of the horizontal play area: touch positions map to -xBound..xBound, and full
    /// bank is reached at the edge.
    /// </summary>
    public float xBound;

    public bool stopMovement;
    protected Vector3 bankAxis;

    public CharacterRig CharacterRig
    {
        get { return characterRig; }
        private set { characterRig = value; }
    }
    public float CurrentSpeed
    {
        get { return speed; }
    }
    #endregion
    #region Powerup Variables

    [Header("Power-ups")]
    public bool isShielded;
    public bool isMagnetized;

    public ParticleSystem shieldParticles;
    public ParticleSystem magnetParticles;

    [HideInInspector]
    public float shieldDecayTimer = 1000;
    public Coroutine shieldDecayRoutine = null;
    #endregion
    [SerializeField]
    Sharing sharing;

    #region Initialization Functions
    /// <summary>
    /// Caps the frame rate at 60, registers the static instance, caches the Rigidbody and tags the
    /// object Player.
    /// </summary>
    protected virtual void Awake()
    {
        Application.targetFrameRate = 60;
        instance = this;
        rigidBody = GetComponent<Rigidbody>();
        tag = "Player";
    }
    protected virtual void Start()
    {
        // Builds the current character straight away, then follows later selections. OnDestroy
        // removes the subscription.
        OnCharacterSelected(CharacterManager.instance.currentCharacterObject);
        CharacterManager.OnCharacterSelected += OnCharacterSelected;
        specialsPassed = 0;
        RenderSettings.fog = false;
    }
    protected virtual void OnDestroy()
    {
        CharacterManager.OnCharacterSelected -= OnCharacterSelected;
    }
    /// <summary>
    /// Replaces the visible character: the old model is destroyed, and the new one is parented
    /// without keeping its world position. Its rig and PlayerAnimation become the ones used for
    /// movement, death and particles. The song switches only for unlocked characters.
    /// </summary>
    void OnCharacterSelected(CharacterRewardObject selectedCharObject)
    {
        if(playerCharacter != null)
        {
            Destroy(playerCharacter);
        }
        playerCharacter = CharacterManager.instance.GenerateCharacterGameObject(selectedCharObject, out characterRig);
        playerCharacter.transform.SetParent(transform,false);

        playerAnimation = characterRig.playerAnimation;

        if(UnlocksManager.instance.CheckUnlocked(selectedCharObject, false) == true)
        {
            RhythmManager.instance.ChangeSong(CharacterManager.instance.currentCharacter.track, false);
        }

        ColorManager.instance.ChangeThemedColors();
    }
    #endregion

    #region Environment Interactions
    // Check if player wanders out of bounds.
    protected virtual void OnBecameInvisible()
    {
        // Leaving the camera view counts as a death, but only once a started run is moving and has
        // not already ended.
        if(!gameOver && startedMoving && gameStarted && gameObject.activeInHierarchy)
        {
            StartCoroutine(GameOver());
        }
    }
    protected virtual void OnApplicationPause(bool paused)
    {
        // On resume the player stops advancing and must touch again before movement continues.
        if(!paused && gameStarted && !gameOver)
        {
            if(startedMoving)
            {
                startedMoving = false;
            }
        }
    }
    // Updates
    protected virtual void Update()
    {
        HoldUpdate();

        if (gameStarted && !gameOver)
        {
            // Score is the height in thirds of a unit and only ever rises: at y = 31.5, 31.5/3 =
            // 10.5 truncates to 10, and falling back below does not lower it.
            if ((int)(transform.position.y / 3) > PersistentUI.instance.score)
            {
                PersistentUI.instance.ChangeScore((int)transform.position.y / 3);
            }
        }
    }
    protected virtual void HoldUpdate()
    {
        if(!gameOver && gameObject.activeInHierarchy && gameStarted)
        {
            bool isClicking = false;
            Vector3 clickPositionTarget = Vector3.zero;

            Vector3 playerPosition = transform.position;
            
            // Only touch input is read, and only the first touch.
            if (Input.touchCount > 0)
            {
                isClicking = true;
                clickPositionTarget = Input.GetTouch(0).position;
            }

            if(isClicking && !startedMoving)
            {
                startedMoving = true;
            }
            
            if (!stopMovement && startedMoving && gameStarted)
            {
                if (isClicking)
                {
                    if (speed <= 0) // Start particles on click.
                    {
                        playerAnimation.ParticleOnDash();
                    }

                    // Top speed is 2.25 plus 0.15 per special passed, so with 2 specials it is
                    // 2.55. Holding adds 32 per second until the cap, and anything above the cap
                    // is clamped to it.
                    if (speed < 2.25f + specialsPassed * 0.15f)
                    {
                        speed += Time.deltaTime * 32;
                    }
                    else if(speed > 2.25f + (specialsPassed * 0.15f))
                    {
                        speed = 2.25f + (specialsPassed * 0.15f);
                    }
                    // Maps the touch x across the screen to world x, corrected for aspect ratio
                    // against 16:9. On a 1080x1920 portrait screen, a touch at the right edge
                    // gives 0.5 * 2xBound * 0.5625 * 1.778 = xBound, and the centre gives 0. The
                    // character jumps straight to this x.
                    float newPositionX = (clickPositionTarget.x / Screen.width - 0.5f) * xBound * 2 * Screen.width / Screen.height * 16/9;
                    playerPosition = new Vector3(newPositionX, transform.position.y, transform.position.z);
                }
                else if(speed > -(2.25f + (specialsPassed * 0.15f)) / 2.5f)
                {
                    speed -= Time.deltaTime * 16;
                }
                Vector3 oldPos = transform.position;
                // The vertical step per frame is deltaTime * 3 * speed: at 60 fps and speed 2.55
                // that is about 0.13 units, or about 0.04 score points.
                playerPosition += Vector3.up * Time.deltaTime * 3 * speed;
                transform.position = playerPosition;
                // The bank angle scales with x: 270 degrees about the skin's bankAxis at +xBound,
                // 0 at the centre and -270 at -xBound.
                transform.localEulerAngles = bankAxis * maxBank * transform.position.x / xBound;

                CameraMovement.instance.MoveWithCharacter();
                
                // A jump of more than half a unit sideways in one frame can pass through an
                // obstacle, so a ray from the old x to the new one stops the player at the first
                // obstacle hit.
                if(transform.position.x - oldPos.x > 0.5f || transform.position.x - oldPos.x < -0.5f)
                {
                    //Raycast at the direction the player is facing to see if hit 
                    RaycastHit hit;
                    // The ray starts at the old x but the new height, and it is as long as the
                    // full move. Only an obstacle as the first hit moves the player, to the hit
                    // point.
                    Ray ray = new Ray(new Vector3(oldPos.x, transform.position.y,transform.position.z), (transform.position - oldPos).normalized);
                    if (Physics.Raycast(ray,out hit,(transform.position - oldPos).magnitude))
                    {
                        if(hit.transform.CompareTag("Obstacle"))
                        {
                            transform.position = hit.point;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Resets score and special count, turns fog on and the sharing camera off, and reads the bank
    /// axis from the current skin, so a character must already be selected.
    /// </summary>
    public virtual void StartGame()
    {
        gameStarted = true;
        RenderSettings.fog = true;
        ColorManager.instance.SetFog(ColorManager.instance.gameFog);
        PersistentUI.instance.score = 0;
        specialsPassed = 0;
        sharing.sharingCam.enabled = false;
        SetBankAxis();
        AnalyticsManager.instance.GameStart(false);
    }
    protected void SetBankAxis()
    {
        bankAxis = CharacterManager.instance.currentCharacter.skin.bankAxis;
    }
    /// <summary>
    /// Reached only while physicsCollider is enabled, which GetShield turns off. Velocity and spin
    /// are multiplied by 10 so the body is thrown on impact.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if(!gameOver && collision.gameObject.CompareTag("Obstacle"))
        {
            StartCoroutine(GameOver());
            rigidBody.velocity*=10;
            rigidBody.angularVelocity*=10;

            AudioManager.instance.PlayAudioClip(SFXType.pb_paddle,1);

            Vector3 particlePos = transform.position;
            Instantiate(characterRig.EquippedSkin.loseParticles,particlePos, Quaternion.identity);
        }
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        // A portal switches the camera and counts a special, which raises top speed and ends the
        // magnet.
        if (!stopMovement && other.gameObject.CompareTag("Portal"))
        {
            CameraMovement.instance.SwitchGameCamera();
            SpecialPassed();
        }
        // A shielded hit on a solid obstacle starts the shield break. shieldDecayTimer above 10
        // means no break is running, so each shield breaks once.
        if (!gameOver && other.gameObject.CompareTag("Obstacle") && !other.isTrigger && isShielded && shieldDecayTimer > 10)
        {
            shieldDecayTimer = 1.15f;
            shieldDecayRoutine = StartCoroutine(SuperArmorRoutine());
        }
    }
    #endregion
    #region Powerup Functions
    /// <summary>
    /// Picking up a shield while a break is blinking stops the break and restores the visible mesh
    /// and idle timer. The physics collider is turned off, so obstacles are met only as triggers
    /// while shielded.
    /// </summary>
    public void GetShield()
    {
        if (!isShielded)
        {
            isShielded = true;
			// Restarts the current track with the flag set to true while shielded.
			// SuperArmorRoutine calls it with false when the shield is lost.
			RhythmManager.instance.ChangeSong(RhythmManager.instance.currentTrack, true);
        }
        if (shieldDecayRoutine != null)
        {
            StopCoroutine(shieldDecayRoutine);
            characterRig.meshRenderer[0].enabled = true;
            shieldDecayTimer = 1000;
            LeanTween.cancel(shieldParticles.gameObject);
            shieldDecayRoutine = null;
        }
        shieldParticles.gameObject.SetActive(true);
        shieldParticles.transform.localScale = Vector3.one * 1.5f; 
        LeanTween.scale(shieldParticles.gameObject, Vector3.one, 0.25f);
        shieldParticles.Play();
        physicsCollider.enabled = false;
    }
    /// <summary>
    /// Shield break: particles burst out, and after 0.5 s the shield is gone. The mesh then blinks
    /// every 0.13 s while the timer runs down. From 1.15 that is nine toggles (1.15 - 9*0.13 =
    /// -0.02), about 1.67 s of passing through obstacles in all. It ends with the mesh visible and
    /// the collider back on.
    /// </summary>
    IEnumerator SuperArmorRoutine()
    {
        LeanTween.cancel(shieldParticles.gameObject);
        shieldParticles.transform.localScale = Vector3.one;
        LeanTween.scale(shieldParticles.gameObject,Vector3.one * 2f,0.5f).setEaseInOutBounce()
            .setOnComplete(()=>
            {
                shieldParticles.transform.localScale = Vector3.one;
                shieldParticles.gameObject.SetActive(false);
            });
        AudioManager.instance.PlayAudioClip(SFXType.charge_blast,0.25f);
        yield return new WaitForSeconds(0.5f);
        RhythmManager.instance.ChangeSong(RhythmManager.instance.currentTrack, false);
        isShielded = false;
        WaitForSeconds waitDuration = new WaitForSeconds(0.13f);
        while(shieldDecayTimer > 0)
        {
            yield return waitDuration;
            if(characterRig.meshRenderer[0].enabled)
            {
                characterRig.meshRenderer[0].enabled = false;
            }
            else
            {
                characterRig.meshRenderer[0].enabled = true;
                AudioManager.instance.PlayAudioClip(SFXType.pb_wall, 0.3f);
            }
            shieldDecayTimer-=0.13f;
        }
        characterRig.meshRenderer[0].enabled = true;
        shieldDecayTimer = 1000;
        physicsCollider.enabled = true;
        shieldDecayRoutine = null;
    }
    #endregion
    // If you hit a special, this is called.
    public void SpecialPassed()
    {
        // Passing a special ends the magnet, and specialIndex alternates between 0 and 1.
        if (isMagnetized)
        {
            isMagnetized = false;
            magnetParticles.gameObject.SetActive(false);
            magnetParticles.Stop();
        }
        specialsPassed++;
        ObstacleManager.instance.specialIndex++;
        if (ObstacleManager.instance.specialIndex >= 2)
        {
            ObstacleManager.instance.specialIndex = 0;
        }
    }

    // Game Over.
    protected virtual IEnumerator GameOver()
    {
        // Cancels this object's tweens without running their completion callbacks. It also marks
        // the run over, so input and scoring stop, and it captures the score before experience is
        // granted.
        LeanTween.cancel(gameObject, false);

        gameOver = true;
        RenderSettings.fog = false;
        int tempScore = PersistentUI.instance.score;

        #region Animation Stuff
        playerAnimation.DeathAnimation();

        AudioManager.instance.PlayAudioClip(SFXType.Lose,0.5f);
        AudioManager.instance.BGMAudioSource.Stop();
        RhythmManager.instance.currentTrack = null;

        for(int i = 0; i < characterRig.particles.Length; i++)
        {
            if(characterRig.particles[i].system.isPlaying)
            {
                characterRig.particles[i].system.Stop();
            }
        }
        sharing.CaptureScreenshot();
        #endregion
        
        // A revive is offered only on the first death after the tutorial, and only when a revive
        // ad is ready. Experience is split: the full score is granted at the first death, then
        // score minus preContinueScore. For example, dying at 40 offers the revive, and dying
        // again at 55 after continuing grants 15. preContinueScore is 0 unless a revive was
        // offered, so otherwise the full score is granted.
        if(!continuedRun && SaveManager.instance.saveData.tutorialStep == TutorialStep.Complete && AdsManager.instance.CheckAvailability(AdsManager.AD_ID_REVIVE))
        {
            yield return StartCoroutine(LevelManager.instance.GiveExpRoutine(tempScore));
            GameOverScreen.instance.ShowContinueAdPrompt();
            preContinueScore = tempScore;
        }
        else
        {
            continueExtraScore = tempScore - preContinueScore;
            yield return StartCoroutine(LevelManager.instance.GiveExpRoutine(continueExtraScore));
            StartCoroutine(FinishGame());
        }
	}
    /// <summary>
    /// Reached from GameOver directly or after a declined revive through GameOverScreen. It waits
    /// levelMeterPanel.time before building the postcard and showing the screen.
    /// </summary>
    public virtual IEnumerator FinishGame()
    {
        int tempScore = PersistentUI.instance.score;
        yield return new WaitForSeconds(PersistentUI.instance.levelMeterPanel.time);
        sharing.GeneratePostcard();
        if (OnGameComplete != null)
        {
            OnGameComplete();
        }
        LeanTween.cancel(gameObject, false);
        // promptPinball is raised if any of the four cases is affordable. It is never lowered
        // here.
        if (CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentGreenCase.cost) ||
            CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentYellowCase.cost) ||
            CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentRedCase.cost) ||
            CurrencyManager.instance.Currency.CanPurchase(PinballCaseManager.instance.currentMultiCase.cost))
        {
            GameOverScreen.instance.promptPinball = true;
        }
        if(!continuedRun)
        {
            GameOverScreen.instance.promptContinueAd = true;
        }
        else
        {
            GameOverScreen.instance.promptContinueAd = false;
        }
        GameOverScreen.instance.ShowGameOverScreen();

        // A new high score stores the score and the character's unlockId, shows it on both UIs and
        // posts it.
        if (tempScore > SaveManager.instance.saveData.player_highScore)
        {
            SaveManager.instance.saveData.player_highScore = tempScore;
            SaveManager.instance.saveData.player_highscore_character = CharacterManager.instance.currentCharacterObject.unlockId;
            PersistentUI.instance.ShowHighScore();
            GameOverScreen.instance.NewHighScore();
            FacebookManager.instance.PostHighScore(SaveManager.instance.saveData.player_highScore);
        }

        // Only the highest tier reached is reported: a score of 150 reports BatteryBoy, not
        // BatteryBaby.
        if (tempScore >= 200)
        {
            SocialManager.instance.ReportAchievement(SocialManager.Achievements.BatteryMan, 100f);
        }
        else if(tempScore >= 100)
        {
            SocialManager.instance.ReportAchievement(SocialManager.Achievements.BatteryBoy, 100f);
        }
        else if (tempScore >= 50)
        {
            SocialManager.instance.ReportAchievement(SocialManager.Achievements.BatteryBaby, 100f);
        }

        // Uses the device's local time: a run that ends between 06:00 and 11:59 in the red battery
        // state.
        if(System.DateTime.Now.Hour >= 6 && System.DateTime.Now.Hour < 12 && PersistentUI.instance.GetBatteryState() == BatteryState.RedBattery)
        {
            SocialManager.instance.ReportAchievement(SocialManager.Achievements.ForgotToCharge, 100f);
        }
        // Whoops means dying again after a revive with fewer than 2 points gained.
        if(continuedRun && continueExtraScore < 2)
        {
            SocialManager.instance.ReportAchievement(SocialManager.Achievements.Whoops, 100f);
        }
        if(SaveManager.instance.saveData.friendsPassed >= 36)
        {
            SocialManager.instance.ReportAchievement(SocialManager.Achievements.PyramidScheme, 100f);
        }
        AnalyticsManager.instance.GameEnd(continuedRun,tempScore,characterRig.EquippedSkin.character.rewardName[0],CameraMovement.instance.currentCamIndex);
    }
    /// <summary>
    /// Called from the ad callback when the revive ad finished or was skipped.
    /// </summary>
    public void ContinueRun()
	{
		StartCoroutine(ContinueRunRoutine());
	}
	/// <summary>
	/// gameOver stays true until the very end, so the player stays frozen through the roughly 1.9 s
	/// revive sequence. startedMoving is cleared, so a fresh touch is needed afterwards.
	/// </summary>
	protected virtual IEnumerator ContinueRunRoutine()
	{
        PersistentUI.instance.expPercentage.gameObject.SetActive(false);
        PersistentUI.instance.ShowGameScore();
        PersistentUI.instance.expScorePanel.Hide(false);
        PersistentUI.instance.levelMeterPanel.Hide(false);
        RenderSettings.fog = true;

        ColorManager.instance.SetFog(ColorManager.instance.gameFog);

		#region Reset the animation
		continueExtraScore = 0;
		characterRig.SetMatAsBase();
		characterRig.gameObject.SetActive(false);
        sharing.sharingCam.enabled = false;
        #endregion
		startedMoving = false;
		// Waits a frame, then rebuilds the obstacles at startPosY = score * 3, the height that
		// gives back the current score: a score of 10 restarts at y = 30.
		yield return new WaitForEndOfFrame();
		float startPosY = PersistentUI.instance.score * 3;
		ObstacleManager.instance.Restart(startPosY);
		LeanTween.cancel(gameObject, false);

		CameraMovement.instance.RestartCurrentCamera();
		LoadingManager.instance.HideTitleAnimation();
		GameOverScreen.instance.HideCanvas();

        // Velocity is zeroed and position and rotation reset while the body is kinematic, so
        // physics resumes from rest at the new spot.
        rigidBody.isKinematic = true;
        rigidBody.velocity = Vector3.zero;
		transform.position = new Vector3(0,startPosY,0);
        transform.rotation = Quaternion.identity;
        rigidBody.isKinematic = false;
		CameraMovement.instance.RestartCurrentCamera();
		RhythmManager.instance.ChangeSong(CharacterManager.instance.currentCharacter.track, false);
		// Tempo is chosen from specialsPassed, which the continue keeps, along with the raised top
		// speed.
		RhythmManager.instance.ChangeTempoByIndex(specialsPassed);

        // Revive timeline: particles play, the character stays hidden for 1.1 s, then reappears
        // with its accessory. The prize sound comes 0.65 s later, and control returns 0.15 s after
        // that.
        reviveParticles.Play();
        yield return new WaitForSeconds(1.1f);
        characterRig.gameObject.SetActive(true);
		// Show Character
		characterRig.SetAccessory(characterRig.EquippedAccessory);
        yield return new WaitForSeconds(0.65f);
        AudioManager.instance.PlayAudioClip(SFXType.pb_goodPrize, 0.85f);
        yield return new WaitForSeconds(0.15f);
        
		gameOver = false;
		continuedRun = true;
	}
    public void RestartGame()
    {
        // Zeroes the score before the Main scene loads.
        PersistentUI.instance.score = 0;
        LoadingManager.instance.LoadScene("Main", true, false);
        
    }
}
