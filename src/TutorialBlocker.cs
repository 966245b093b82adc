/*
 * Builds an obstacle-tagged tutorial blocker placed at blockingPosX that slides to completionPosX
 * once the player comes to a stop inside its trigger. Bumping its collider sets isResetting, which
 * holds off completion until the player enters the trigger again. After completion, nothing but
 * Setup clears isComplete.
 */
using UnityEngine;

public class TutorialBlocker : ObstacleBlock
{
    public float blockingPosX;
    public float completionPosX;
    public float moveDuration;

    bool isResetting;
    bool isComplete;

    private void Start()
    {
        this.tag = "Obstacle";
        isComplete = isResetting = false;
    }

    public override void Setup(ObstacleBlock _block)
    {
        TutorialBlocker block = (TutorialBlocker)_block;

        blockingPosX = block.blockingPosX;
        moveDuration = block.moveDuration;
        completionPosX = block.completionPosX;

        // Cancels any leftover tween before the position and flags are reset, so a reused blocker
        // starts blocking again.
        LeanTween.cancel(this.gameObject);
        transform.localPosition = new Vector3(blockingPosX, transform.localPosition.y, transform.localPosition.z);

        isComplete = isResetting = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !isComplete)
        {
            // Entering the trigger clears the reset hold that an earlier collision set.
            isResetting = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Completion needs every condition at once: a player not in game over, a speed of zero or
        // less, no active reset hold and no earlier completion.
        if (other.CompareTag("Player") && !isResetting && !isComplete &&
            !Player.instance.gameOver && Player.instance.CurrentSpeed <= 0)
        {
            // Set before the tween starts, so the blocker moves and plays its sound only once.
            isComplete = true;
            LeanTween.moveLocal(this.gameObject, new Vector3(completionPosX, transform.localPosition.y, transform.localPosition.z), moveDuration);
            AudioManager.instance.PlayAudioClip(SFXType.Start_Game, 0.2f);
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Player") && !isComplete && !isResetting)
        {
            // A bump while the blocker is still blocking stops completion until the player enters
            // the trigger again.
            isResetting = true;
        }
    }
}
