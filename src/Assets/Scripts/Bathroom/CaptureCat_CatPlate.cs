/*
 * Reacts to characters placed on or removed from a cat plate. When a character with the Cat flag
 * is captured, the plate remembers it. The cat then eats if the linked food receiver is full, or
 * sits down if not. Releasing the cat clears it and tells the receiver that eating stopped.
 * StartCatAnimation and StopCatAnimation let other code switch a cat already on the plate between
 * eating and sitting.
 */
using ZenraNia;
using UnityEngine;

public class CaptureCat_CatPlate : MonoBehaviour, ICaptureCharacterEvents
{
	public CatPlate_FoodReceiver foodReceiver;
	Character catInPlate;
	#region ICaptureCharacterEvents implementation

	public void OnTouchDetectorTap (Interactable otherInteractable)
	{
	}

	public void OnDragWithoutCapturedCharacter (Interactable otherInteractable)
	{
	}

	public void OnDragCharacterOver (Interactable otherInteractable)
	{
	}

	public void OnDragCharacterExit (Interactable otherInteractable)
	{


	}

	public bool OnOtherInteractableCaptured (Interactable otherInteractable)
	{
		return false;
	}

	public void OnCharacterCaptured (Interactable otherInteractable)
	{

		if(otherInteractable.InteractableCharacter != null){
			// CharacterType is tested as bit flags, so any type that includes the Cat bit counts.
			if((otherInteractable.InteractableCharacter.CharacterType & CharacterType.Cat) > 0){
				catInPlate = otherInteractable.InteractableCharacter;
				if(foodReceiver.isFullOfFood){
					StartEating();
				}else{
					StopCatAnimation();
				}
			}
		}

	}

	public void OnCharacterReleased (Interactable otherInteractable)
	{
		if(otherInteractable.InteractableCharacter != null){
			
			if((otherInteractable.InteractableCharacter.CharacterType & CharacterType.Cat) > 0){
				catInPlate = null;
				foodReceiver.CatStopsEating();
			}
			
		}

	}

	#endregion


	public void StopCatAnimation(){
		if (catInPlate != null) {
			catInPlate.characterAnimation.ShowAnimation(CharacterAnimation.SIT_DOWN);
		}

	}
	public void StartCatAnimation(){
		if (catInPlate != null) {
			StartEating ();
		}
	}

	/// <summary>
	/// The cat must already be stored, because the cat is read right after the receiver is
	/// notified.
	/// </summary>
	void StartEating(){

		foodReceiver.CatIsEating ();
		catInPlate.characterAnimation.ShowAnimation (CharacterAnimation.EATING);

	}
}
