/*
 * Pushes the skate with a force of 300, alternating right and left, each time a character is
 * captured on it or its touch detector is tapped, and plays a rolling sound. The rigidbody is
 * fetched in Awake.
 */
using ZenraNia;
using UnityEngine;

public class Skate : MonoBehaviour, ICaptureCharacterEvents
{
	Rigidbody skateRigidbody;
	bool directionRight;
	#region ICaptureCharacterEvents implementation

	public void OnDragCharacterOver (Interactable interactable)
	{
		
	}

	public void OnDragCharacterExit (Interactable interactable)
	{


	}
	public void OnCharacterCaptured (Interactable interactable)
	{
		GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnSkateRolling, SoundKitChannel.SFX_CHANNEL);
		// directionRight starts false, so the first push goes left.
		if (directionRight) {
			skateRigidbody.AddForce (Vector3.right * 300);
		} else {
			skateRigidbody.AddForce (Vector3.left * 300);
		}
		directionRight = !directionRight;
	}
	public void OnCharacterReleased (Interactable interactable)
	{
	}

	public void OnTouchDetectorTap (Interactable interactable)
	{
		GameManager.instance.soundKit.PlayClip (SceneSound.instance.OnSkateRolling, SoundKitChannel.SFX_CHANNEL);
		if (directionRight) {
			skateRigidbody.AddForce (Vector3.right * 300);
		} else {
			skateRigidbody.AddForce (Vector3.left * 300);
		}
		directionRight = !directionRight;
	}

	public bool OnOtherInteractableCaptured (Interactable interactable)
	{
		return false;
	}

	public void OnDragWithoutCapturedCharacter (Interactable interactable)
	{

	}

	#endregion

	/// <summary>
	/// Every collision bounces the skate back by mirroring its x velocity.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		Vector3 vel = skateRigidbody.velocity;
		// Only x is flipped; for example, (4, -1, 0) becomes (-4, -1, 0).
		vel.x = -vel.x;
		skateRigidbody.velocity = vel;
	}
	// Use this for initialization
	void Awake ()
	{
		skateRigidbody = GetComponent<Rigidbody> ();
	}
	
}
