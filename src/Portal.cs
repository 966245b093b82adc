/*
 * Animates a portal's two rows of arrow renderers in step by lighting one arrow at a time with the
 * onArrow material and setting the rest to offArrow. OnEnable starts the loop. Each pass steps
 * through the arrows 0.1 s apart, ends on a frame with every arrow off, and then rests 0.35 s.
 */
using System.Collections;
using UnityEngine;

public class Portal : ObstacleBlock
{
    public MeshRenderer[] leftArrows;
    public MeshRenderer[] rightArrows;
    public Material offArrow, onArrow;

    float restTime = 0.35f;
    float betweenTime = 0.1f;

    private void OnEnable()
    {
        StartCoroutine(RepeatingAnimation());
    }

    IEnumerator RepeatingAnimation()
    {
        WaitForSeconds betweenWait = new WaitForSeconds(betweenTime);
        WaitForSeconds restWait = new WaitForSeconds(restTime);

        while (true)
        {
            // The loop runs leftArrows.Length + 1 times, but the cases index slots 0 to 2
            // directly, so both arrays need at least three entries.
            for (int i = 0; i < leftArrows.Length + 1; i++)
            {
                // With three arrows per side, i goes 0 to 3 and lights index 2, then 1, then 0,
                // and finally none, so the light runs from the last arrow to the first. One full
                // cycle is 4 × 0.1 + 0.35 = 0.75 s.
                switch (i)
                {
                    case 2:
                        leftArrows[0].sharedMaterial = onArrow;
                        leftArrows[1].sharedMaterial = offArrow;
                        leftArrows[2].sharedMaterial = offArrow;
                        rightArrows[0].sharedMaterial = onArrow;
                        rightArrows[1].sharedMaterial = offArrow;
                        rightArrows[2].sharedMaterial = offArrow;
                        break;

                    case 1:
                        leftArrows[0].sharedMaterial = offArrow;
                        leftArrows[1].sharedMaterial = onArrow;
                        leftArrows[2].sharedMaterial = offArrow;
                        rightArrows[0].sharedMaterial = offArrow;
                        rightArrows[1].sharedMaterial = onArrow;
                        rightArrows[2].sharedMaterial = offArrow;
                        break;

                    case 0:
                        leftArrows[0].sharedMaterial = offArrow;
                        leftArrows[1].sharedMaterial = offArrow;
                        leftArrows[2].sharedMaterial = onArrow;
                        rightArrows[0].sharedMaterial = offArrow;
                        rightArrows[1].sharedMaterial = offArrow;
                        rightArrows[2].sharedMaterial = onArrow;
                        break;

                    default:
                        leftArrows[0].sharedMaterial = offArrow;
                        leftArrows[1].sharedMaterial = offArrow;
                        leftArrows[2].sharedMaterial = offArrow;
                        rightArrows[0].sharedMaterial = offArrow;
                        rightArrows[1].sharedMaterial = offArrow;
                        rightArrows[2].sharedMaterial = offArrow;
                        break;
                }

                yield return betweenWait;
            }
            yield return restWait;
        }
    }
}
