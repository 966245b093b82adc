/*
 * Holds the ball on the plunger and turns a vertical touch drag into a launch. When the ball
 * tagged Player touches the plunger, the ball is parented to it, the pull button appears and the
 * closing wall opens. Once PinballController reports the game has started, the first touch's drag
 * scrubs the tension animation. On release, the release animation plays from the matching point,
 * the script waits for the ball to pass world height 5, then returns the ball to the table parent
 * and pushes it up with a force that grows with the square of the pull.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Plunger : MonoBehaviour
{
    public PinballCamera pinballCamera;
    public Rigidbody ball;
    public Transform entirePinballParent;
    public Animator plungerAnimation;

    private float animationTime;

    /// <summary>
    /// True while the ball rests on the plunger; only then does Update accept touches.
    /// </summary>
    public bool ready;

    public ClosingWall closingWall;

    public Image pullButton;

    /// <summary>
    /// Upward force for a full pull; it is scaled by the squared pull fraction.
    /// </summary>
    public float pullPower;
    /// <summary>
    /// Drag distance that counts as a full pull.
    /// </summary>
    public float maxPull;
    private float startDrag;
    private bool isPulling;
    /// <summary>
    /// The last drag in normalised units; it may go past maxPull or below zero, so the release
    /// clamps it.
    /// </summary>
    private float distDrag;

    private IEnumerator pullingRoutine;

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            //Release pull control for the camera
            pinballCamera.activeLerp = false;

            ready = true;

            // Clearing ballFired lets Update accept a new pull for this ball.
            PinballController.instance.ballFired = false;
            pullButton.gameObject.SetActive(true);

            closingWall.Open();
            // Parenting keeps the ball on the plunger while it animates, and the fixed local
            // offset seats it in the same spot each time.
            other.gameObject.transform.SetParent(transform, true);
            other.gameObject.transform.localPosition = new Vector3(0f, -0.007669811f, 0.1281342f);
        }
    }

    private void OnCollisionExit(Collision other)
    {
        // Losing contact mid-pull keeps ready set, so the pull can still be released.
        if (other.gameObject.CompareTag("Player") && !isPulling)
        {
            ready = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {

    }

    private void Update()
    {
        if (PinballController.instance.pinballStarted && ready && !PinballController.instance.ballFired)
        {
            // Only the first touch is read.
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);

                Vector3 position = touch.position;

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        if (!isPulling)
                        {
                            // A new pull stops any release that is still waiting for the ball.
                            if (pullingRoutine != null)
                                StopCoroutine(pullingRoutine);

                            distDrag = 0f;
                            startDrag = 0f;

                            //Stop camera movement
                            PinballController.instance.pinballCamera.activeLerp = true;

                            isPulling = true;
                            startDrag = position.y;

                            //Start the pulling animation of the plunger
                            plungerAnimation.Play("Plunger_Anim_Tension");
                            // Speed 0 freezes the tension clip, so the drag can scrub it by hand.
                            plungerAnimation.speed = 0f;

                        }
                        break;

                    case TouchPhase.Moved:
                    case TouchPhase.Stationary:

                        if (isPulling)
                        {
                            //Handle the plunger while we're holding down on it
                            // Drag is measured downward from the touch start, scaled by 0.005 and
                            // normalised to a 1080-pixel-high screen, so a 200-pixel pull on a
                            // 2160-pixel screen gives 200 * 0.005 * 0.5 = 0.5.
                            distDrag = (((startDrag - position.y) * 0.005f) * (1080f / Screen.height));
                            // A drag past maxPull leaves the clip at its last scrubbed point, and
                            // an upward drag leaves it untouched.
                            if (distDrag >= 0f && distDrag < maxPull)
                            {
                                plungerAnimation.Play("Plunger_Anim_Tension", 0, distDrag / maxPull);
                            }
                        }
                        break;

                    case TouchPhase.Canceled:
                    case TouchPhase.Ended:

                        if (isPulling)
                        {
                            isPulling = false;

                            pullingRoutine = PullReleaseRoutine();
                            StartCoroutine(pullingRoutine);
                        }
                        break;
                }
            }
        }
    }

    IEnumerator PullReleaseRoutine()
    {
        // The release animation starts at 1 minus the pulled fraction (0 for an upward drag, 1 at
        // or past maxPull) so a half pull plays from the middle of the release clip.
        float percent = Mathf.Clamp01(distDrag / maxPull);
        plungerAnimation.Play("Plunger_Anim_Release", 0, 1f - percent); plungerAnimation.speed = 1f;

        // The force waits until the release animation has carried the ball above world height 5,
        // checked once per frame.
        while (ball.transform.position.y < 5f)
        {
            yield return new WaitForEndOfFrame();
        }

        ball.transform.SetParent(entirePinballParent, true);
        // The force is percent squared times pullPower: a half pull gives 0.25 × pullPower, a full
        // pull gives all of it.
        ball.AddForce(0f, (Mathf.Pow(percent, 2f) * pullPower), 0f);


        yield return new WaitForEndOfFrame();
        // The plunger sound plays one frame after the push.
        AudioManager.instance.PlayAudioClip(SFXType.pb_plunger, 1f);
    }

}
