/*
 * Keeps a fixed set of sandwich objects and uses IsOnDish to mark which ones are in use.
 * GetSandwich wakes the first free one and turns its physics on. RemoveSandwich makes it busy and
 * kinematic again, hides it and parents it back under the pool.
 */
using UnityEngine;
using DG.Tweening;

public class SandwichPool : MonoBehaviour
{
	public SandwichRecipe[] Sandwiches;

	/// <summary>
	/// Scans in array order and returns null when every sandwich is on a dish, so callers must
	/// handle an empty pool.
	/// </summary>
	public SandwichRecipe GetSandwich()
	{
		for (int i = 0; i < Sandwiches.Length; i++)
		{
			if (!Sandwiches[i].IsOnDish)
			{
				Sandwiches[i].GetComponent<Interactable>().SetBusy(false);
				Sandwiches[i].GetComponent<Interactable>().Rigidbody.isKinematic = false;
				Sandwiches[i].GetComponent<Interactable>().Rigidbody.velocity = Vector3.zero;
				Sandwiches[i].GetComponent<Interactable>().SurfaceCollider.isTrigger = false;
				Sandwiches[i].gameObject.SetActive(true);
				Sandwiches[i].IsOnDish = true;
				return Sandwiches[i];
			}
		}
		return null;
	}

	public void RemoveSandwich(SandwichRecipe sandwich)
	{
		Interactable interactable = sandwich.GetComponent<Interactable>();
		sandwich.IsOnDish = false;
		interactable.SetBusy(true);
		interactable.Rigidbody.isKinematic = true;
		interactable.Rigidbody.velocity = Vector3.zero;
		interactable.SurfaceCollider.isTrigger = true;
		// Tweens on both the root and the view transform are killed, so a running animation cannot
		// keep moving the pooled sandwich.
		DOTween.Kill(interactable.transform);
		DOTween.Kill(interactable.View.transform);

		interactable.gameObject.SetActive(false);
		// Parenting it back under the pool undoes any earlier re-parenting to a plate view or
		// room.
		interactable.transform.SetParent(transform);
	}
	private void Start()
	{
		for (int i = 0; i < Sandwiches.Length; i++)
		{
			Sandwiches[i].gameObject.SetActive(false);
		}
	}
}
