/*
 * Builds a fan whose blade objects are created or destroyed to match bladeCount and spread evenly
 * around bladesParent, which spins every frame. Setup copies the spin settings from a template and
 * rebuilds the blades. In the editor, selecting the fan outside play mode runs the same rebuild
 * for preview. When useCurveForRate is set, spinMovement replaces spinRate each frame, using the
 * time elapsed since the routine started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fan : ObstacleBlock
{
    public Transform bladesParent;
    public GameObject bladePrefab;
    public AnimationCurve spinMovement;

    [Header("Blade Settings")]
    [Range(1, 10)]
    public int bladeCount = 1;
    public float spinRate = 2f;
    public bool useCurveForRate = true;
    public List<GameObject> bladeList;
    private float time;



    private void OnEnable()
    {
        StartCoroutine(SpinRoutine());
    }

    public override void Setup(ObstacleBlock _block)
    {
        var block = (Fan)_block;

        spinRate = block.spinRate;
        bladeCount = block.bladeCount;
        useCurveForRate = block.useCurveForRate;
        spinMovement = block.spinMovement;

        BladeOrganizer();
    }

    IEnumerator SpinRoutine()
    {
        WaitForEndOfFrame frameWait = new WaitForEndOfFrame();

        while (true)
        {
            // spinRate is in degrees per frame and is not scaled by frame time, so the spin speed
            // depends on the frame rate.
            bladesParent.transform.Rotate(Vector3.forward * spinRate);

            if (useCurveForRate)
            {
                SpinBehaviour();
            }

            yield return frameWait;
        }
    }

    void SpinBehaviour()
    {
        // The curve is read at the accumulated time, and its value becomes the rotation for the
        // next frame.
        spinRate = spinMovement.Evaluate(time);
        time += Time.deltaTime;
    }

    void BladeDistributor()
    {
        for (int i = 0; i < bladeList.Count; i++)
        {
            // Spaces the blades evenly. With 4 blades the angles are 0, 90, 180 and 270 degrees,
            // offset by the fan's own rotation.
            float degree = i * 360f / bladeCount;
            bladeList[i].transform.eulerAngles = this.transform.eulerAngles + Vector3.forward * degree;
            bladeList[i].transform.localScale = Vector3.one;
        }
    }

    void BladeOrganizer()
    {
        // A null list is only created here, so no blades appear until the next call.
        if (bladeList == null)
        {
            bladeList = new List<GameObject>();
            return;
        }

        if (bladeList.Count != bladeCount)
        {
            // blade adding
            while (bladeCount > bladeList.Count)
            {
                GameObject blade = Instantiate(bladePrefab);
                blade.transform.position = bladesParent.position;
                blade.transform.parent = bladesParent;
                bladeList.Add(blade);
                blade.SetActive(true);
            }

            // blade subtracting
            while (bladeCount < bladeList.Count)
            {
                int endIndex = bladeList.Count - 1;
                GameObject blade = bladeList[endIndex];
                bladeList.RemoveAt(endIndex);
                // Extra blades are taken off the end of the list and destroyed immediately, which
                // also works in the editor outside play mode.
                DestroyImmediate(blade);
            }
        }

        BladeDistributor();
    }

    [ContextMenu("Reset Fan")]
    void BladeListReset()
    {
        // The reset rebuilds the fan with four new blades.
        bladeCount = 4;
        bladeList.ForEach(blade => DestroyImmediate(blade));
        bladeList.Clear();
        bladeList = new List<GameObject>();

        BladeOrganizer();
    }

    private void OnDrawGizmosSelected()
    {
        // Rebuilds the blades only outside play mode, so the preview in the editor stays in step
        // with bladeCount.
        if (!Application.isPlaying)
        {
            BladeOrganizer();
        }
    }
}
