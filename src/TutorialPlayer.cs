/*
 * Tutorial version of the player, driven by touch; no failure ends the run. StartGame only sets
 * the started flag and the bank axis. HoldUpdate turns touches into sideways position and upward
 * speed, and turns height into score at one point per 3 units. It feeds each new score to
 * Tutorial.Advance. A crash or leaving the screen runs GameOver, which keeps any high score and
 * continues at once: the player respawns at the highest safe spot reached, and Tutorial shows the
 * matching retry text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialPlayer : Player
{
    public Tutorial tutorial;
    /// <summary>
    /// Score values at which the player can respawn. They must be ascending, because the search
    /// stops at the first one above the score; the spawn height is the value × 3.
    /// </summary>
    public List<float> tutorialSafeSpots;
    /// <summary>
    /// Set when the player leaves the camera view, then read and cleared by ContinueRunRoutine to
    /// choose the retry text.
    /// </summary>
    bool deathByCamera = false;
    public Animator tutorialAnimation, dragAnimation;
    public Rigidbody dragHand;

    public override void StartGame()
    {
        gameStarted = true;

        SetBankAxis();
    }

    /// <summary>
    /// Ends the attempt. It stops tweens, plays the death animation and lose sound, stops the
    /// music, keeps the score if it beats the high score, then hands straight to ContinueRun.
    /// </summary>
    protected override IEnumerator GameOver()
    {
        //Set gameover to true
        gameOver = true;

        yield return new WaitForEndOfFrame();

        LeanTween.cancel(gameObject, false);

        playerAnimation.DeathAnimation();

        //Check if high score
        int playerScore = PersistentUI.instance.score;
        if (playerScore > SaveManager.instance.saveData.player_highScore)
        {
            SaveManager.instance.saveData.player_highScore = playerScore;
        }

        //Play Rocket Dying sound effects and end of game swell
        AudioManager.instance.PlayAudioClip(SFXType.Lose, 0.5f);

        AudioManager.instance.BGMAudioSource.Stop();
        RhythmManager.instance.currentTrack = null;

        ContinueRun();
    }

    protected override IEnumerator ContinueRunRoutine()
    {
        LeanTween.cancel(gameObject, false);
        // After 1 s, resets the movement flags and velocities. Because startedMoving goes false,
        // the next touch runs the first-touch block again.
        yield return new WaitForSeconds(1f);

        gameOver = false;
        startedMoving = false;
        playerAnimation.IdleAnimation();
        rigidBody.velocity = Vector3.zero;
        rigidBody.angularVelocity = Vector3.zero;

        //Find closest safe spot to player
        float positionToSpawn = 0;
        // Walks the safe spots until one exceeds the score. For example, spots 0, 5, 10 with score
        // 7 give 5, so the respawn height is 15. If no spot is at or below the score, it stays 0.
        for (int i = 0; i < tutorialSafeSpots.Count; i++)
        {
            if (PersistentUI.instance.score >= tutorialSafeSpots[i])
                positionToSpawn = tutorialSafeSpots[i];
            else
                break;
        }

        //Reset player position
        Player.instance.transform.position = (Vector3.up * positionToSpawn) * 3;
        Player.instance.transform.rotation = Quaternion.identity;
        CameraMovement.instance.RestartCurrentCamera();

        if (deathByCamera)
        {
            tutorial.DeathByCamera();
            deathByCamera = false;
        }
        else
            tutorial.DeathByObstacle();

        // Restarts the current character's track, since GameOver stopped the music and cleared
        // currentTrack.
        RhythmManager.instance.ChangeSong(CharacterManager.instance.currentCharacter.track, false);
    }

    protected override void OnBecameInvisible()
    {
        // Only counts leaving the view mid-run, after movement began and before game over; going
        // off screen at start or during the respawn wait does nothing.
        if (!gameOver && startedMoving && gameStarted)
        {
            //Get hit
            base.OnBecameInvisible();
            deathByCamera = true;
        }
    }

    /// <summary>
    /// Replaces the base update with hold handling and a tilt proportional to x. At x = xBound the
    /// tilt is maxBank along bankAxis; at x = 0 there is none.
    /// </summary>
    protected override void Update()
    {
        HoldUpdate();

        //Bank
        transform.localEulerAngles = bankAxis * maxBank * transform.position.x / xBound;
    }

    protected override void HoldUpdate()
    {
        if (!gameOver && gameObject.activeInHierarchy)
        {
            bool holding = false;
            Vector3 holdPosition = Vector3.zero;
            Vector3 playerPosition = transform.position;

            // Only the first touch is read, and any touch at all counts as holding.
            if (Input.touchCount > 0)
            {
                holding = true;
                Touch touch = Input.GetTouch(0);
                holdPosition = touch.position;
            }

            //Once the player has started moving
            if (holding && !startedMoving && gameStarted)
            {
                startedMoving = true;
                tutorial.instructionText[1].Unwipe();
                dragHand.isKinematic = false;
                dragHand.AddForce(new Vector3(0, -60, 0), ForceMode.VelocityChange);
                dragHand.AddTorque(Vector3.forward * 170);
                tutorialAnimation.Stop();
                dragAnimation.Stop();
            }

            //Control player x pos and y movement by speed
            if (!stopMovement && startedMoving && gameStarted)
            {
                if (holding)
                {
                    // While holding, speed rises by 32 units/s up to a cap of 2.25 + 0.15 per
                    // special passed, and is clamped if it is above the cap. For example, 2
                    // specials give a cap of 2.55.
                    if (speed < 2.25f + specialsPassed * .15f)
                        speed += Time.deltaTime * 32;
                    else if (speed > 2.25f + specialsPassed * .15f)
                    {
                        speed = 2.25f + specialsPassed * .15f;
                    }

                    // Score is height divided by 3, truncated, so y = 12.9 gives 4. It only rises,
                    // and Advance gets one call per rise, even if the score jumps by more than
                    // one.
                    if ((int)(transform.position.y / 3) > PersistentUI.instance.score)
                    {
                        PersistentUI.instance.ChangeScore((int)(transform.position.y / 3));
                        tutorial.Advance(PersistentUI.instance.score);
                    }

                    //Horrible but honestly necessary
                    //Because of world space camera :)
                    float xPosition = (((holdPosition.x / Screen.width) - .5f) * xBound * 2) * Screen.width / Screen.height * 16f / 9f;
                    playerPosition = new Vector3(xPosition, transform.position.y, transform.position.z);
                }
                else
                {
                    // When released, speed falls by 16 units/s until it is about minus a quarter
                    // of the cap (−0.5625 when the cap is 2.25), so the player sinks slowly.
                    if (speed > -(2.25f + specialsPassed * .15f) / 4f)
                        speed -= Time.deltaTime * 16f;
                }

                // Vertical travel is 3 × speed units per second, matching the 3 units per score
                // point.
                playerPosition += Vector3.up * Time.deltaTime * 3 * speed;

                transform.position = playerPosition;

                CameraMovement.instance.MoveWithCharacter();
            }
        }
    }

    public void OnTutorialEnd()
    {
        // Offers score + 1 as a new high score.
        if (PersistentUI.instance.score + 1 > SaveManager.instance.saveData.player_highScore)
        {
            SaveManager.instance.saveData.player_highScore = PersistentUI.instance.score + 1;
        }

        //If the user started the tutorial, save to complete it
        if (SaveManager.instance.saveData.tutorialStep == TutorialStep.Intro)
        {
            SaveManager.instance.saveData.tutorialStep = TutorialStep.Game;

            AnalyticsManager.instance.TutorialStep(SaveManager.instance.saveData.tutorialStep);
        }
    }
}
