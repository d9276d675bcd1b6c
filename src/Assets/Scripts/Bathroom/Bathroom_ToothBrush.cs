/*
 * While the brush is dragged over a character, it plays particles, shows the mouth and loops a
 * brushing clip. Leaving the character stops all three.
 */
using ZenraNia;
using UnityEngine;

public class Bathroom_ToothBrush : InteractableWithCharacter
{
	public ParticleSystem ToothbrushParticles;
	AudioSource toothbrushSound;
	bool isPlayingSound;
	#region implemented abstract members of InteractableWithCharacter

	public override void OnDraggingOverCharacter (Character character)
	{
		if(!ToothbrushParticles.isPlaying){
			ToothbrushParticles.Play ();
			// The mouth is shown only when the particles were not already playing.
			character.characterAnimation.SetMouthVisible(true);
		}
		// The flag keeps repeated drag-over calls from starting overlapping looped clips; exit
		// clears it.
		if (!isPlayingSound) {
			isPlayingSound = true;
			toothbrushSound = GameManager.instance.soundKit.PlayClip (SceneSound.instance.BrushingTeeth, SoundKitChannel.SFX_CHANNEL);
			toothbrushSound.loop = true;
		}
	}

	public override void OnDraggingExitCharacter (Character character)
	{
		ToothbrushParticles.Stop ();
		toothbrushSound.loop = false;
		toothbrushSound.Stop ();
		isPlayingSound = false;
		character.characterAnimation.SetMouthVisible(false);
	}

	#endregion
}
