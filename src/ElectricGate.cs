/*
 * Runs an electric gate that repeatedly switches a current object on and off and changes its ring
 * materials to match. Setup copies the timings from a template gate. OnEnable starts
 * AnimationRoutine, which waits startTime once and then loops. Each loop turns the current and all
 * rings on for onTime, turns them off, and then relights the rings one set at a time across
 * offTime.
 */
using System.Collections;
using UnityEngine;

public class ElectricGate : ObstacleBlock
{
    public float onTime;
    public float offTime;
    public float startTime;
    protected float currentTime;
    protected float totalTime;

    public GameObject electricCurrent;
    public Material onMaterial;
    public Material offMaterial;
    public RingSet[] ringParts;

    public override void Setup(ObstacleBlock _block)
    {
        // The template must be an ElectricGate or a subclass, otherwise the cast throws.
        ElectricGate block = (ElectricGate)_block;

        onTime = block.onTime;
        offTime = block.offTime;
        currentTime = startTime = block.startTime;
        totalTime = onTime + offTime;
    }

    protected virtual void OnEnable()
    {
        StartCoroutine(AnimationRoutine());
    }

    protected IEnumerator AnimationRoutine()
    {
        yield return new WaitForSeconds(startTime);

        while (true)
        {
            electricCurrent.gameObject.SetActive(true);
            for (int i = 0; i < ringParts.Length; i++)
            {
                for (int x = 0; x < ringParts[i].parts.Length; x++)
                {
                    // Each material is assigned only when it differs from the current one.
                    if (ringParts[i].parts[x].sharedMaterial != onMaterial)
                    {
                        ringParts[i].parts[x].sharedMaterial = onMaterial;
                    }
                }
            }
            AudioManager.instance.PlayAudioClip(SFXType.zap, 0.2f);

            yield return new WaitForSeconds(onTime);

            // The off switch is skipped when the current object is not active in the hierarchy.
            if (electricCurrent.gameObject.activeInHierarchy)
            {
                electricCurrent.gameObject.SetActive(false);
                for (int i = 0; i < ringParts.Length; i++)
                {
                    for (int x = 0; x < ringParts[i].parts.Length; x++)
                    {
                        if (ringParts[i].parts[x].sharedMaterial != offMaterial)
                        {
                            ringParts[i].parts[x].sharedMaterial = offMaterial;
                        }
                    }
                }
            }

            for (int i = 0; i < ringParts.Length; i++)
            {
                // offTime is split evenly between the ring sets. For example, offTime 1 with 4
                // sets relights one set every 0.25 s, so the gate looks fully on again when the
                // off phase ends.
                yield return new WaitForSeconds(offTime / ringParts.Length);

                for (int x = 0; x < ringParts[i].parts.Length; x++)
                {
                    if (ringParts[i].parts[x].sharedMaterial != onMaterial)
                    {
                        ringParts[i].parts[x].sharedMaterial = onMaterial;
                    }
                }
            }
        }
    }
}

/// <summary>
/// Serializable so that the renderers in each ring can be set in the inspector, and each set is
/// relit as one step.
/// </summary>
[System.Serializable]
public class RingSet
{
    public MeshRenderer[] parts;
}
