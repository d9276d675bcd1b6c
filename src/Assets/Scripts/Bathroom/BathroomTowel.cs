/*
 * Calls SetDry on a character every time the towel is dragged over it; exiting does nothing.
 */
using ZenraNia;
using UnityEngine;

public class BathroomTowel : InteractableWithCharacter
{
	#region implemented abstract members of InteractableWithCharacter

	public override void OnDraggingOverCharacter (Character character)
	{
		character.SetDry();
	}

	public override void OnDraggingExitCharacter (Character character)
	{
	}

	#endregion
}
