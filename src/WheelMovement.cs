/*
 * Lets the player spin the prize wheel by dragging or with a button. While the finger is down, the
 * wheel follows the pointer angle and records the last event's rotation. On release, or from
 * SpinButton with a random speed, WheelSpinRoutine coasts the wheel, decaying the speed by
 * friction each frame and flicking the pointer triangle as it passes boundaries. A release fast
 * enough to beat spinThreshold counts as a real spin: BonusManager is told at start and end, and
 * finishedSpinning is set, which then blocks all further input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WheelMovement : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    [Header("Spinner UI")]
    public Image prizeWheel;
    public Image triangleBit;
    public bool isSpinning;
    public bool finishedSpinning;
    [Header("Physics Variables")]
    public float spinThreshold;
    [Range(0, 1)] public float friction;
    /// <summary>
    /// startAngle is the wheel-to-pointer offset at touch, storedAngle is the wheel angle at the
    /// previous drag event, and angleDelta is the last per-event rotation in degrees.
    /// </summary>
    float startAngle, storedAngle, angleDelta;
    IEnumerator spinRoutine;
    /// <summary>
    /// Set while the triangle tween runs, so flicks don't stack.
    /// </summary>
    bool isFlicking;

    /// <summary>
    /// Stops any slow coast so the wheel can be grabbed, and stores the offset that keeps the
    /// touched spot under the finger.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (isSpinning || finishedSpinning) return;

        if (spinRoutine != null) StopCoroutine(spinRoutine);

        startAngle = prizeWheel.transform.localEulerAngles.z - AngleBetweenVector2(CameraMovement.instance.canvasCamera.WorldToScreenPoint(prizeWheel.transform.position), eventData.position);
        storedAngle = prizeWheel.transform.localEulerAngles.z;
        angleDelta = 0;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isSpinning || finishedSpinning) return;

        // The wheel is set to the pointer angle plus the offset. For example, a wheel at 10°
        // touched at 40° gives an offset of -30, so dragging to 70° turns the wheel to 40°.
        prizeWheel.transform.localEulerAngles = Vector3.forward * (AngleBetweenVector2(CameraMovement.instance.canvasCamera.WorldToScreenPoint(prizeWheel.transform.position), eventData.position) + startAngle);
        // angleDelta is the last frame's rotation, the shortest way across 0/360, and becomes the
        // spin speed on release.
        angleDelta = Mathf.DeltaAngle(storedAngle, prizeWheel.transform.localEulerAngles.z);
        storedAngle = prizeWheel.transform.localEulerAngles.z;

        // With z in 0–360, this fires when z mod 60 lies in [30, 35); for example, z = 92 gives
        // (int)122 % 60 = 2.
        if ((int)(prizeWheel.transform.localEulerAngles.z + 30) % 60 < 5)
        {
            if ((int)(prizeWheel.transform.localEulerAngles.z + 30) % 60 > -5)
            {
                FlickAnimation();
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isSpinning || finishedSpinning) return;

        spinRoutine = WheelSpinRoutine();
        StartCoroutine(spinRoutine);
    }
    
    IEnumerator WheelSpinRoutine()
    {
        // Below the threshold the wheel still coasts, but nothing is reported and finishedSpinning
        // stays false.
        if (angleDelta > spinThreshold || angleDelta < -spinThreshold)
        {
            isSpinning = true;
            BonusManager.instance.StartedSpinning();
        }

        // The speed grows faster than the drag did: an angleDelta of 16 gives 64° per frame and 4
        // gives 8°. The sign is restored below.
        float spinAmount = Mathf.Pow(Mathf.Abs(angleDelta), 1.5f);
        if (angleDelta < 0)
        {
            spinAmount *= -1;
        }

        // Starts as how far the wheel already sits past the last 30 + 60k mark; for example, z =
        // 100 gives 70 % 60 = 10 and z = 10 gives 340 % 60 = 40.
        float amountSpun = 0;
        if (prizeWheel.transform.localEulerAngles.z > 30)
        {
            amountSpun = (int)(prizeWheel.transform.localEulerAngles.z - 30) % 60;
        }
        else
        {
            amountSpun = (int)(prizeWheel.transform.localEulerAngles.z + 330) % 60;
        }

        // Coasting ends once the step falls to 0.2° or less; a friction of 0.05 scales the step by
        // 0.95 each frame.
        while (spinAmount > 0.2f || spinAmount < -0.2f)
        {
            prizeWheel.transform.localEulerAngles += spinAmount * Vector3.forward;
            amountSpun += spinAmount;

            // Above 10° per frame the [30, 35) window can be jumped over, so travel is counted
            // instead, and a flick fires each time 30° accumulate.
            if (spinAmount > 10 || spinAmount < -10)
            {
                if (amountSpun >= 30 || amountSpun <= -30)
                {
                    amountSpun = 0;
                    FlickAnimation();
                }
            }
            else if ((int)(prizeWheel.transform.localEulerAngles.z + 30) % 60 < 5)
            {
                if ((int)(prizeWheel.transform.localEulerAngles.z + 30) % 60 > -5)
                {
                    FlickAnimation();
                }
            }

            spinAmount *= 1 - friction;
            // One step per frame, so the spin's pace follows the frame rate.
            yield return new WaitForEndOfFrame();
        }

        // Only a real spin marks the wheel finished and reports it, then pauses 0.25 s before the
        // routine ends.
        if (isSpinning)
        {
            isSpinning = false;
            finishedSpinning = true;
            BonusManager.instance.FinishedSpinning();
            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// Random.Range with ints gives 12–23, and Random.Range(0, 10) &gt; 5 holds for 6–9, so 4 spins
    /// in 10 turn negative.
    /// </summary>
    public void SpinButton()
    {
        if (isSpinning || finishedSpinning) return;

        if (spinRoutine != null) StopCoroutine(spinRoutine);

        angleDelta = Random.Range(12, 24);

        if (Random.Range(0, 10) > 5)
        {
            angleDelta *= -1;
        }

        spinRoutine = WheelSpinRoutine();
        StartCoroutine(spinRoutine);
    }

    /// <summary>
    /// Plays the pump sound, turns the triangle 20° in a direction set by angleDelta's sign (over
    /// 0.075 s when negative, 0.1 s otherwise), then returns it to 0 over 0.05 s. isFlicking clears
    /// only in that callback.
    /// </summary>
    private void FlickAnimation()
    {
        if (!isFlicking)
        {
            isFlicking = true;
            LeanTween.cancel(triangleBit.gameObject);
            triangleBit.transform.localEulerAngles = Vector3.zero;
            AudioManager.instance.PlayAudioClip(SFXType.pb_pump);
            if (angleDelta < 0)
            {
                LeanTween.rotateAroundLocal(triangleBit.gameObject, Vector3.forward, 20, 0.075f).setOnComplete((object newVal) =>
                {
                    LeanTween.rotateZ(triangleBit.gameObject, 0, 0.05f);
                    isFlicking = false;
                });;
            }
            else
            {
                LeanTween.rotateAroundLocal(triangleBit.gameObject, Vector3.back, 20, 0.1f).setOnComplete((object newVal) =>
                {
                    LeanTween.rotateZ(triangleBit.gameObject, 0, 0.05f);
                    isFlicking = false;
                });;
            }
        }
    }

    /// <summary>
    /// Signed angle of B seen from A, measured from the screen's right axis, in -180..180 and
    /// negative when B lies below A; B straight below A gives -90.
    /// </summary>
    private float AngleBetweenVector2(Vector2 _vectorA, Vector2 _vectorB)
    {
        Vector2 diference = _vectorB - _vectorA;
        float sign = (_vectorB.y < _vectorA.y) ? -1.0f : 1.0f;
        return Vector2.Angle(Vector2.right, diference) * sign;
    }
}
