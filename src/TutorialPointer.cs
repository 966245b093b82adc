/*
 * Animated hand pointer singleton for tutorial prompts. PointAtRect aims at a RectTransform's
 * centre, optionally after a delay. PointAtAnimation then resets the pointer, tilts it 45 degrees,
 * ping-pongs it along a short diagonal toward the target, and pulses its scale. A tap dot flashes
 * on every other completion of the move tween. Hide cancels these tweens and coroutines, so a new
 * point or delay replaces the old one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPointer : MonoBehaviour
{
    public static TutorialPointer instance;

    [SerializeField]
    private Image pointer;

    [SerializeField]
    private Image tapDot;

    /// <summary>
    /// Flipped on each move completion so the tap dot shows on alternate completions; Hide resets
    /// it.
    /// </summary>
    private bool isEveryOtherLoop = false;

    private void Awake()
    {
        // Only the first instance registers and starts hidden; a later copy is neither destroyed
        // nor hidden.
        if (instance == null)
        {
            instance = this;
            Hide();
        }
    }

    private const float DURATION = 0.5f;

    public void Show()
    {
        pointer.enabled = true;
    }

    public void Hide()
    {
        // The tweens run on the pointer's parent, so they are cancelled there. Stopping coroutines
        // also drops any pending delayed point.
        LeanTween.cancel(pointer.transform.parent.gameObject);
        StopAllCoroutines();
        pointer.enabled = false;
        tapDot.enabled = false;
        isEveryOtherLoop = false;
    }

    public void PointAtRect(RectTransform target, bool positiveSlope = false,float delay = 0f)
    {
        // On the delayed path the point is worked out again when the delay ends, so the pointer
        // goes to wherever the target is then.
        Vector3 worldPoint = target.transform.TransformPoint(target.rect.center);
        if (delay > 0f)
        {
            StartCoroutine(PointWaitRoutine(delay,target,positiveSlope));
        }
        else
        {
            PointAtAnimation(worldPoint, positiveSlope);
        }
    }
    private IEnumerator PointWaitRoutine(float waitDuration, RectTransform target, bool positiveSlope)
    {
        yield return new WaitForSeconds(waitDuration);
        PointAtRect(target, positiveSlope,0f);
    }

    public void PointAtAnimation(Vector3 worldPoint, bool positiveSlope)
    {
        Hide();
        pointer.transform.localScale = Vector3.one;
        transform.position = worldPoint;
        Vector3 tempRot = transform.eulerAngles;
        // When positiveSlope is false, the pointer tilts 45° and approaches from below-right; when
        // true, it tilts −45° and approaches from below-left.
        tempRot.z = positiveSlope ? -45 : 45;
        transform.eulerAngles = tempRot;
        int direction = positiveSlope ? -1 : 1;
        Show();

        // Path runs from 3 units diagonally out to the target over 0.5 s with easeInExpo,
        // ping-pong looping, and calls TapDotAnimation on each repeat.
        LeanTween.move(pointer.transform.parent.gameObject,
            new Vector3[] { new Vector3(worldPoint.x + 3 * direction, worldPoint.y - 3f, worldPoint.z),
            new Vector3(worldPoint.x + 2 * direction, worldPoint.y - 2f, worldPoint.z),
                new Vector3(worldPoint.x + 1 * direction, worldPoint.y - 1f, worldPoint.z),
                new Vector3(worldPoint.x, worldPoint.y, worldPoint.z) }, DURATION).setEase(LeanTweenType.easeInExpo)
                .setLoopPingPong().setOnCompleteOnRepeat(true).setOnComplete(TapDotAnimation);

        // Pulses the pointer to 0.9 scale in step with the move.
        LeanTween.scale(pointer.transform.parent.gameObject, Vector3.one * 0.9f, DURATION).
            setEase(LeanTweenType.easeInExpo).setLoopPingPong();
    }

    private void TapDotAnimation()
    {
        isEveryOtherLoop = !isEveryOtherLoop;



        if (isEveryOtherLoop)
        {
            StartCoroutine(DotShowRoutine());
            tapDot.transform.localScale = Vector3.one;
            LeanTween.scale(tapDot.gameObject, Vector3.one * 0.8f, DURATION * 0.5f).setEase(LeanTweenType.easeSpring);
        }
    }

    /// <summary>
    /// The dot stays visible for 0.25 s while it springs from full size to 0.8 scale.
    /// </summary>
    private IEnumerator DotShowRoutine()
    {
        tapDot.enabled = true;
        yield return new WaitForSeconds(DURATION * 0.5f);
        tapDot.enabled = false;
    }
}
