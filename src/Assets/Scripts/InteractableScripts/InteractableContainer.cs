/*
 * Holds one reference to whatever object is placed in it; adding replaces any previous content.
 */
using UnityEngine;

public class InteractableContainer : MonoBehaviour {

	public GameObject content { get; private set; }
	public void AddContent(GameObject newContent)
	{
		content = newContent;
	}

	public void RemoveContent()
	{
		content = null;
	}

	public bool HasContent()
	{
		return (content != null);
	}

}
