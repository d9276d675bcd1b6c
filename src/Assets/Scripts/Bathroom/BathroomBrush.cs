/*
 * Plays the brush emitter's particle system while the dragged brush is over a character, and stops
 * it on exit.
 */
using UnityEngine;

public class BathroomBrush : InteractableWithCharacter {
	
	public GameObject BrushEmitter;
	public override void OnDraggingOverCharacter (Character character)
	{
		BrushEmitter.GetComponent<ParticleSystem>().Play ();
	}
	
	public override void OnDraggingExitCharacter (Character character)
	{
		BrushEmitter.GetComponent<ParticleSystem>().Stop ();
	}
}
