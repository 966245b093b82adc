/*
 * Drives two mirrored halves that open and close in a loop. Setup snaps both halves to the closed
 * position and marks them closed. OnEnable starts RepeatingMovement, which waits offset seconds
 * once. It then alternates between sliding the halves apart and sliding them together at speed
 * units per second, pausing 0.25 s and flipping isClosed after each move.
 */
using System.Collections;
using UnityEngine;

public class Thwomp : ObstacleBlock
{
    public GameObject leftThwomp;
    public GameObject rightThwomp;
    public float closePositionX;
    public float openPositionX;
    public float offset;

    bool isClosed;

    public float speed = 2.4f;

    private void Start()
    {
        this.tag = "Obstacle";
    }

    public override void Setup(ObstacleBlock _block)
    {
        Thwomp block = (Thwomp)_block;

        // The halves always start at ±closePositionX, so the first loop pass opens them.
        rightThwomp.transform.localPosition = new Vector3(closePositionX, 0, 0);
        leftThwomp.transform.localPosition = new Vector3(-closePositionX, 0, 0);

        isClosed = true;

        speed = block.speed;
        offset = block.offset;
    }

    private void OnEnable()
    {
        StartCoroutine(RepeatingMovement());
    }

    IEnumerator RepeatingMovement()
    {
        yield return new WaitForSeconds(offset);

        WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();
        WaitForSeconds waitSeconds = new WaitForSeconds(0.25f);

        while (true)
        {
            // Closing
            if (!isClosed && rightThwomp.transform.localPosition.x >= openPositionX)
            {
                // While still more open than closed
                while (rightThwomp.transform.localPosition.x >= closePositionX)
                {
                    // Per-frame steps are speed × deltaTime. At 2.4 and 60 fps that is 0.04 units,
                    // so each half can overshoot its limit by up to one step.
                    rightThwomp.transform.localPosition = rightThwomp.transform.localPosition + Vector3.left * Time.deltaTime * speed;
                    leftThwomp.transform.localPosition = leftThwomp.transform.localPosition + Vector3.right * Time.deltaTime * speed;

                    yield return waitFrame;
                }

                // The sound plays only when the halves finish closing.
                AudioManager.instance.PlayAudioClip(SFXType.Start_Game, 0.33f);
            }
            else
            {
                // Opening, while still less open
                while (rightThwomp.transform.localPosition.x <= openPositionX)
                {
                    rightThwomp.transform.localPosition = rightThwomp.transform.localPosition + Vector3.right * Time.deltaTime * speed;
                    leftThwomp.transform.localPosition = leftThwomp.transform.localPosition + Vector3.left * Time.deltaTime * speed;

                    yield return waitFrame;
                }
            }

            // isClosed is flipped only after this pause, so the next pass goes the other way.
            yield return waitSeconds;

            isClosed = !isClosed;
        }
    }
}
