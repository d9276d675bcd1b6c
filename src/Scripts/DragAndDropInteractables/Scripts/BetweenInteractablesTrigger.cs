/*
 * Tracks trigger overlap in a public flag: entering any collider sets it, and exiting any collider
 * clears it.
 */
using UnityEngine;

public class BetweenInteractablesTrigger : MonoBehaviour {
	public bool IsTouchingOtherInteractableTrigger;

	private void OnTriggerEnter(Collider other)
	{
		IsTouchingOtherInteractableTrigger = true;
	}

	private void OnTriggerExit(Collider other)
	{
		IsTouchingOtherInteractableTrigger = false;
	}
}
