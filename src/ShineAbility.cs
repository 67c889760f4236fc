/*
 * Drives the particle effect from a flag that ShineOn and ShineOff set. Act starts or stops the
 * particles only when their state differs from the flag. OnDisable stops them but keeps the flag,
 * so the next Act can start them again.
 */
using UnityEngine;

public class ShineAbility : PassiveAbility
{
	public ParticleSystem shineParticles;
	bool isShining;

    public override void Act()
    {
        base.Act();
        if (isShining)
        {
            if (shineParticles.isPlaying == false)
                shineParticles.Play();
        }
        else
        {
            if (shineParticles.isPlaying)
                shineParticles.Stop();
        }
    }

    public void ShineOn()
    {
        isShining = true;
    }

    public void ShineOff()
    {
        isShining = false;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        shineParticles.Stop();
    }
}
