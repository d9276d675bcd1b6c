/*
 * Toggles a laptop screen between upright and folded on each click by tweening its local X
 * rotation between 0 and -90 degrees over 0.3 seconds, with a sound. Clicks that arrive while a
 * rotation is still running are ignored.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;
using UnityEngine.EventSystems;

public class Laptop_OpenScreen : MonoBehaviour, IPointerClickHandler
{
	public Transform Screen;

	private bool isBusy;
	/// <summary>
	/// Starts true, so the first click folds the screen.
	/// </summary>
	private bool isOpen = true;

	#region IPointerClickHandler Implementation
	void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	{
		if (isBusy)
		{
			return;
		}
		isBusy = true;
		isOpen = !isOpen;
		if (isOpen)
		{
			Screen.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.3f)
				.OnComplete(EndTransition);
			GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnDrag, SoundKitChannel.SFX_CHANNEL);
		}
		else
		{
			Screen.DOLocalRotate(new Vector3(-90f, 0f, 0f), 0.3f)
				.OnComplete(EndTransition);
			GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnDrop, SoundKitChannel.SFX_CHANNEL);
		}
	}

	private void EndTransition()
	{
		isBusy = false;
	}
	#endregion
}
