/*
 * Keeps child animations and particles moving at real time whatever Time.timeScale is. Start
 * switches each child animator to unscaled updates and caches the particle systems, which Update
 * then steps by the unscaled delta. Children added after Start are not affected.
 */
using UnityEngine;

public class UnscaledAnimatorParticle : MonoBehaviour
{
	private ParticleSystem[] maParticleSystem;

	void Start ()
	{
		Animator[] ltAnimatorList = GetComponentsInChildren<Animator>();
		
		foreach( Animator tAnimator in ltAnimatorList )
		{
			tAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
		}

		maParticleSystem = GetComponentsInChildren<ParticleSystem>();
	}

	void Update ()
	{
		foreach( ParticleSystem tParticleSystem in maParticleSystem )
			tParticleSystem.Simulate( Time.unscaledDeltaTime, false, false);
	}
}
