/*
 * Start disables the touch collider of every listed clothes item, and each door change then
 * enables or disables all of them to match the door.
 */
using UnityEngine;

public class ClosetDoor : MonoBehaviour, IDoorEvents
{
	public Clothes[] closetClothes;

	public void OnDoorChanged(bool isDoorOpen)
	{
		for (int i = 0; i < closetClothes.Length; i++)
		{
			closetClothes[i].interactable.TouchCollider.enabled = isDoorOpen;
		}
	}

	void Start()
	{
		for (int i = 0; i < closetClothes.Length; i++)
		{
			closetClothes[i].interactable.TouchCollider.enabled = false;
		}
	}
}
