/*
 * Moves every child line of this block back and forth along local X between maxChildPosX and its
 * negative. The children are staggered by delayDuration and eased with a spring curve. Setup
 * copies the timings from a template, and OnEnable starts the loop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Lines : ObstacleBlock
{
        public float maxChildPosX;
        public float moveDuration;
        public float delayDuration;

        private List<Transform> childLines;

        private void Awake()
        {
            // The children are collected only once, in Awake, so children added later are not
            // moved.
            childLines = new List<Transform>();

            for (int i = 0; i < transform.childCount; i++)
            {
                childLines.Add(transform.GetChild(i));
            }
        }

        public override void Setup(ObstacleBlock _block)
        {
            Lines block = (Lines)_block;

            maxChildPosX = block.maxChildPosX;
            moveDuration = block.moveDuration;
            delayDuration = block.delayDuration;
        }

        private void OnEnable()
        {
            StartCoroutine(AnimationRoutine());
        }

        IEnumerator AnimationRoutine()
        {
            WaitForSeconds delayWait = new WaitForSeconds(delayDuration);
            // Together with the staggered starts this gives a full cycle. For example, 3 lines
            // with delay 0.2 and move 1 start their tweens at 0, 0.2 and 0.4 s, and the loop then
            // waits 0.8 s more.
            WaitForSeconds moveDelayWait = new WaitForSeconds(moveDuration - delayDuration);

            while (true)
            {
                // The first child alone decides the direction. If it sits at the positive limit,
                // every line heads to the negative one, and in any other case to the positive one.
                if (Mathf.Approximately(childLines[0].transform.localPosition.x, maxChildPosX))
                {
                    for (int i = 0; i < childLines.Count; i++)
                    {
                        LeanTween.moveLocalX(childLines[i].gameObject, -maxChildPosX, moveDuration).
                            setEase(LeanTweenType.easeSpring);
                        yield return delayWait;
                    }
                }
                else
                {
                    for (int i = 0; i < childLines.Count; i++)
                    {
                        LeanTween.moveLocalX(childLines[i].gameObject, maxChildPosX, moveDuration).
                            setEase(LeanTweenType.easeSpring);
                        yield return delayWait;
                    }
                }
                yield return moveDelayWait;
            }
        }
}
