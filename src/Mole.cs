/*
 * Builds a mole that moves its child object between two local Z positions every changeFrequency
 * seconds. Update counts time, starts a 0.15 s tween once the interval has passed, and flips
 * isRaised and resets the timer only when the tween completes. The isAnimating flag stops a second
 * tween from starting while one is running.
 */
using UnityEngine;

public class Mole : ObstacleBlock
{
    public bool startRaised;
    public float changeFrequency;

    float changeTimer;
    bool isRaised;
    bool isAnimating;

    public GameObject mole;
    const float MOLE_UP_POS = 0.4f;
    const float MOLE_DOWN_POS = -0.8f;


    public override void Setup(ObstacleBlock _block)
    {
        var block = (Mole)_block;

        startRaised = block.startRaised;
        isRaised = startRaised;
        changeFrequency = block.changeFrequency;
        changeTimer = 0;
        // Places the mole instantly for its starting state and resets the timer, so a reused mole
        // starts a fresh interval.
        mole.transform.localPosition = GetMoleLocalPositionForState(startRaised, mole.transform);
    }

    private void Update()
    {
        changeTimer += Time.deltaTime;
        bool doChangeState = changeTimer >= changeFrequency;

        if (!isAnimating && doChangeState)
        {
            isAnimating = true;
            LeanTween.moveLocal(mole, GetMoleLocalPositionForState(!isRaised, mole.transform), .15f).
                setOnComplete(OnAnimationComplete);
        }
    }

    Vector3 GetMoleLocalPositionForState(bool isRaised, Transform mole)
    {
        // X and Y are kept, and only Z is chosen. A true argument gives MOLE_DOWN_POS (-0.8) and a
        // false one gives MOLE_UP_POS (0.4).
        Vector3 localPosition = mole.localPosition;

        if (isRaised)
        {
            localPosition.z = MOLE_DOWN_POS;
        }
        else
        {
            localPosition.z = MOLE_UP_POS;
        }
        return localPosition;
    }

    void OnAnimationComplete()
    {
        isRaised = !isRaised;
        isAnimating = false;
        // The timer restarts after the tween, so each cycle takes changeFrequency plus 0.15 s. For
        // example, 2 s becomes about 2.15 s between changes.
        changeTimer = 0;
    }
}
