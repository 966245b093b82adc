/*
 * Spinning wall obstacle that rotates about its local x-axis by spinRate degrees every frame while
 * enabled. Setup copies spinRate from a template, which must itself be a Wall.
 */
using UnityEngine;
using System.Collections;

public class Wall : ObstacleBlock
{


    public float spinRate = 2f;

    void Start()
    {
        gameObject.tag = "Obstacle";
    }

    void OnEnable()
    {
        // Unity stops coroutines when the object is disabled, so each enable starts one fresh spin
        // loop.
        StartCoroutine(SpinRoutine());
    }

    public override void Setup(ObstacleBlock _block)
    {
        Wall updatedBlock = (Wall)_block;
        spinRate = updatedBlock.spinRate;
    }

    IEnumerator SpinRoutine()
    {
        WaitForEndOfFrame frameWait = new WaitForEndOfFrame();
        while (true)
        {
            transform.Rotate(Vector3.right * spinRate);
            yield return frameWait;
        }
    }
}
