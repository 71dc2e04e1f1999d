/*
 * Drives a wheel item's Animator states and its ring and sparkle particle effects, and plays an
 * unlock sound from the shared audio manager when the unlock effect starts.
 */
using UnityEngine;

public class WheelItem : MonoBehaviour {
    public ParticleSystem ringParticle;
    public ParticleSystem sparkleParticle;

    private Animator animator;

    // Unity Functions -------

    private void Awake() {
        animator = GetComponent<Animator>();
    }

    // Functions -------

    public void Setup(bool visible) {
        // Play jumps directly to the named state, so no transition animation runs.
        animator.Play(visible ? "Showed" : "Init");
    }

    public void Show() {
        animator.SetTrigger("Show");
    }

    public void UnlockParticleStart() {
        ringParticle.Emit(1);
        ringParticle.Play();
        sparkleParticle.Emit(1);
        sparkleParticle.Play();

        ELSingleton<AudioManager>.Instance.PlaySfx(ELSingleton<RanchWindow>.Instance.unlockSound);
    }

    public void UnlockParticleEnd() {
        ringParticle.Stop();
    }

    public void SparcleParticleEnd() {
        sparkleParticle.Stop();
    }

    public void EndParticles() {
        sparkleParticle.Stop();
        // Stop alone lets live particles fade out, while Clear removes them at once.
        sparkleParticle.Clear();

        ringParticle.Stop();
        ringParticle.Clear();
    }
}
