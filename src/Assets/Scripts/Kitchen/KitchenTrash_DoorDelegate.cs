/*
 * Makes a trash bin follow a door: an opening door slides and tilts the bin out and enables its
 * trash detector, and a closing door tweens the bin back.
 */
using UnityEngine;
using DG.Tweening;

public class KitchenTrash_DoorDelegate : MonoBehaviour, IDoorEvents
{
	public GameObject KitchenTrash;
	public GameObject TrashDetector;
	public void OnDoorChanged(bool isDoorOpen)
    {
        if(isDoorOpen)
        {
			ActivateTrash();
			// Running tweens are killed first, so a door that flips mid-animation starts from the
			// current pose and does not fight the other direction's tweens.
			KitchenTrash.transform.DOKill();
			KitchenTrash.transform.DOLocalMoveZ(-0.5f, 0.3f).SetDelay(0.1f);
			KitchenTrash.transform.DOLocalRotate(new Vector3(-10f, 0, 0), 0.3f).SetEase(Ease.InQuad);
		}else
        {
			KitchenTrash.transform.DOKill();
			KitchenTrash.transform.DOLocalRotate(Vector3.zero, 0.3f).SetEase(Ease.OutExpo);
			// The detector is switched off only when the return move completes, not when the door
			// closes.
			KitchenTrash.transform.DOLocalMoveZ(0, 0.3f).OnComplete(DeactivateTrash);
        }
	}

	void ActivateTrash()
    {
		TrashDetector.SetActive(true);
    }
	void DeactivateTrash()
	{
		TrashDetector.SetActive(false);
	}
	private void Start()
    {
		DeactivateTrash();
	}
}
