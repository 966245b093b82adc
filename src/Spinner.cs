/*
 * Builds a spinner that rotates about its Z axis by spinRate degrees every frame, using the rate
 * copied from a template in Setup.
 */
using System.Collections;
using UnityEngine;

public class Spinner : ObstacleBlock
{
    public float spinRate = 2f;

    private void OnEnable()
    {
        StartCoroutine(SpinRoutine());
    }

    public override void Setup(ObstacleBlock _block)
    {
        var block = (Spinner)_block;

        spinRate = block.spinRate;
    }

    IEnumerator SpinRoutine()
    {
        WaitForEndOfFrame frameWait = new WaitForEndOfFrame();

        while (true)
        {
            // The rotation is per frame and not scaled by frame time.
            transform.Rotate(Vector3.forward * spinRate);
            yield return frameWait;
        }
    }
}
