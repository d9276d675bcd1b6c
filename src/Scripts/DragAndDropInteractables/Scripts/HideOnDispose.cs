/*
 * Deactivates its GameObject when dispose events are raised on it.
 */
using UnityEngine;

public class HideOnDispose : MonoBehaviour, IDisposeEvents {
	public void OnDispose()
	{
		gameObject.SetActive(false);
	}
}
