/*
 * Hides the Receiver object while this one is dragged and shows it again on any drop.
 */
using UnityEngine;

public class InteractableReceiver : MonoBehaviour,  IWhileDragAndDropEvents{

	public GameObject Receiver;

	#region IWhileDragAndDropEvents implementation
	public void OnDrag ()
	{
		Receiver.SetActive(false);
	}
	public void OnDrop (bool isCaptured)
	{
		Receiver.SetActive(true);
	}
	#endregion


}
