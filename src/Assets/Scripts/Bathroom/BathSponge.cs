/*
 * Starts the sponge particles unless they are already playing, and stops them when asked to hide.
 */
using UnityEngine;
using DG.Tweening;

public class BathSponge : MonoBehaviour {
	
	public ParticleSystem spongeParticles;

	public void ShowSpongeParticles () {


		if (!spongeParticles.isPlaying) {
			spongeParticles.Play();
		}
	}
	
	public void HideSpongeParticles () {

		spongeParticles.Stop();
	}
}
