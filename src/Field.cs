/*
 * Builds an obstacle-tagged field that rotates about its Y axis by spinRate degrees every frame,
 * using the rate copied from a template in Setup.
 */
using System.Collections;
using UnityEngine;


public class Field : ObstacleBlock
{
    public float spinRate = 2f;

    private void Start()
    {
        transform.tag = "Obstacle";
    }

    private void OnEnable()
    {
        StartCoroutine(SpinRoutine());
    }

    public override void Setup(ObstacleBlock _block)
    {
        var block = (Field)_block;

        spinRate = block.spinRate;
    }

    IEnumerator SpinRoutine()
    {
        WaitForEndOfFrame frameWait = new WaitForEndOfFrame();

        while (true)
        {
            // The rotation is per frame and not scaled by frame time.
            transform.Rotate(Vector3.up * spinRate);
            yield return frameWait;
        }
    }
}
