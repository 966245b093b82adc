/*
 * Builds an obstacle-tagged lift that Setup places at its start X and Y. Each time the player
 * enters its trigger it tweens to the mirrored X limit and limitPosY and plays a sound.
 */
using UnityEngine;

public class SideLift : ObstacleBlock
{
    public float startPosX;
    public float limitPosX;
    public float startPosY;
    public float limitPosY;
    public float moveDuration;

    private void Start()
    {
        this.tag = "Obstacle";
    }

    public override void Setup(ObstacleBlock _block)
    {
        SideLift block = (SideLift)_block;

        startPosX = block.startPosX;
        limitPosX = block.limitPosX;

        startPosY = block.startPosY;
        limitPosY = block.limitPosY;

        moveDuration = block.moveDuration;

        // Any tween still running from the block's last use is cancelled before the position is
        // reset, so it cannot pull the lift away afterwards.
        LeanTween.cancel(this.gameObject);
        transform.localPosition = new Vector3(startPosX, startPosY, transform.localPosition.z);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // The X target is the negated limitPosX. The tween and sound start on every entry,
            // including while a move is already running.
            LeanTween.moveLocal(this.gameObject, new Vector3(-limitPosX, limitPosY, transform.localPosition.z), moveDuration);
            AudioManager.instance.PlayAudioClip(SFXType.Start_Game, 0.15f);
        }
    }
}
