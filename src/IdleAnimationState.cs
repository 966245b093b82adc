using UnityEngine;

public class IdleAnimationState : StateMachineBehaviour 
{
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears the flag set on the beat so the next half or full beat can pick another idle
        // animation.
        animator.SetBool(PlayerAnimation.PLAYER_ANIM_WAIT, false);
    }
}
