/*
 * Drives a character's animator and particle systems from the music's beats. SetupAnimation binds
 * the rig and subscribes to RhythmManager.OnBeatTick. Each half or full beat advances an idle
 * animation index, and particle systems fire on beats or on dash according to their configured
 * triggers. Idle and death set the index to -1, so the next beat starts at 0. Beats are ignored
 * once the player's run is over.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour {
    CharacterRig targetCharRig;
    public int numIdleAnims;
    int idleAnimIndex = 0;
    /// <summary>
    /// Animator bool set when a beat advances the idle. IdleAnimationState clears it when the
    /// animator leaves a state it is attached to, which allows the next advance.
    /// </summary>
    public const string PLAYER_ANIM_WAIT = "IsWaiting";

    /// <summary>
    /// Wraps the index into 0..numIdleAnims-1: with 3 idles, 3 becomes 0 and -1 becomes 2.
    /// preventWrapping lets -1 through, so the following increment yields 0.
    /// </summary>
    void SetIdleAnimIndex(int index, bool preventWrapping = false) {
        if (!preventWrapping) {
            if (index == numIdleAnims) { index = 0; }
            else if (index == -1) { index = numIdleAnims - 1; }            
        }
        idleAnimIndex = index;
        targetCharRig.animator.SetInteger("IdleIndex", index);
    }

    public void SetupAnimation(CharacterRig _targetCharRig) {
        targetCharRig = _targetCharRig;
        // Removing the handler first keeps a repeated setup from subscribing twice.
        RhythmManager.OnBeatTick -= AnimationsOnBeat;
        RhythmManager.OnBeatTick += AnimationsOnBeat;
        
    }

    private void OnDestroy() {
        RhythmManager.OnBeatTick -= AnimationsOnBeat;
    }

    public void IdleAnimation() {
        if (targetCharRig != null) {
            targetCharRig.animator.Play("Dash");
            targetCharRig.SetMatAsBase();
            SetIdleAnimIndex(-1, true);
        }
    }
    public void DeathAnimation() {
        if (targetCharRig != null) {
            targetCharRig.SetMatAsDead();
            // Death is played only if layer 0 has a Death state. The dead material is applied
            // either way.
            if (targetCharRig.animator.HasState(0, Animator.StringToHash("Death"))) {
                targetCharRig.animator.Play("Death");
                SetIdleAnimIndex(-1, true);
            }
        }
        else {
            Debug.LogWarning("Cannot play Death animation! SetupAnimation must be called first.",gameObject);
        }
    }
    void Start()
    {
        // Turns the model 5 degrees about the y axis once, on start.
        gameObject.transform.localEulerAngles += (Vector3.up)*-5;
    }

    void AnimationsOnBeat(BeatEventArgs e) {
        if (isActiveAndEnabled && !Player.instance.gameOver)
        {
            AnimateOnBeat(e);
            ParticleOnBeat(e);
        }
    }

    /// <summary>
    /// Advances only while IsWaiting is false, so the current idle has to be left before the next
    /// one is chosen.
    /// </summary>
    void AnimateOnBeat(BeatEventArgs e) {
        if (e.BeatType == BeatType.Half || e.BeatType == BeatType.Full) {
            // If character is not waiting...
            if (!targetCharRig.animator.GetBool(PLAYER_ANIM_WAIT)) {
                // Set to waiting...
                targetCharRig.animator.SetBool(PLAYER_ANIM_WAIT, true);
                // Wait for it...
                SetIdleAnimIndex(idleAnimIndex+=1);
            }
        }
    }

    void ParticleOnBeat(BeatEventArgs e)
    {
        for(int i = 0; i < targetCharRig.particles.Length; i++)
        {
            // The beat type is compared as a ParticleAnimation value. An emitStrength above 0
            // emits that many particles at once; otherwise the system plays normally.
            if (targetCharRig.particles[i].animation.Contains((ParticleAnimation)e.BeatType))
            {
                if(targetCharRig.particles[i].emitStrength>0)
                    targetCharRig.particles[i].system.Emit(targetCharRig.particles[i].emitStrength);
                else
                    targetCharRig.particles[i].system.Play();
            }
        }
    }

    public void ParticleOnDash()
    {
        for (int i = 0; i < targetCharRig.particles.Length; i++)
        {
            if (targetCharRig.particles[i].animation.Contains(ParticleAnimation.OnDash))
            {
                if (targetCharRig.particles[i].emitStrength > 0)
                    targetCharRig.particles[i].system.Emit(targetCharRig.particles[i].emitStrength);
                else
                    targetCharRig.particles[i].system.Play();
            }
        }
    }
}
