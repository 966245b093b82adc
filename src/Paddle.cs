/*
 * Flipper driven by a HingeJoint spring. PaddlePress and PaddleRelease set the same spring
 * strength and damper, differing only in target angle: pressedPosition or restPosition. Awake
 * enables the spring and starts the flipper released.
 */
using UnityEngine;

public class Paddle : MonoBehaviour
{

    public float restPosition;
    public float pressedPosition;
    public float flipperStrength;
    public float flipperDamper;
    public int mouseKeyCode;

    private HingeJoint hinge;

    void Awake()
    {
        hinge = GetComponent<HingeJoint>();
        hinge.useSpring = true;
        PaddleRelease();
    }

    public void PaddlePress()
    {
        JointSpring spring = new JointSpring();
        spring.spring = flipperStrength;
        spring.damper = flipperDamper;
        spring.targetPosition = pressedPosition;
        // The JointSpring is a fresh value, so it must be assigned back to hinge.spring to take
        // effect.
        hinge.spring = spring;
        hinge.useLimits = true;
    }

    public void PaddleRelease()
    {
        JointSpring spring = new JointSpring();
        spring.spring = flipperStrength;
        spring.damper = flipperDamper;
        spring.targetPosition = restPosition;
        hinge.spring = spring;
        hinge.useLimits = true;
    }
}
