/*
 * Switches pasta between raw and boiled. ShowBoiledPasta shows the boiled model, makes the pasta
 * edible and sets zero end-of-drag rotation. OnDispose and Start restore the raw model, make it
 * inedible again and set a 90-degree X rotation on drag end.
 */
using UnityEngine;
using DG.Tweening;

public class SpaghettiIngredient : MonoBehaviour, IDisposeEvents
{
    public ChangeTransformOnDrag changeTransformOnDrag;
    public InteractableEdible interactableEdible;
	public GameObject rawPastaView;
	public GameObject boiledPastaView;
	public void ShowBoiledPasta()
    {
		changeTransformOnDrag.RotationOnEndDrag = Vector3.zero;
		interactableEdible.allowToEat = true;
		rawPastaView.SetActive(false);
		boiledPastaView.SetActive(true);
	}

	public void OnDispose()
	{
		changeTransformOnDrag.RotationOnEndDrag = new Vector3(90, 0, 0);
		interactableEdible.allowToEat = false;
		rawPastaView.SetActive(true);
		boiledPastaView.SetActive(false);
	}
	private void Start()
	{
		OnDispose();
		changeTransformOnDrag.RotationOnEndDrag = new Vector3(90, 0, 0);
		interactableEdible.allowToEat = false;
	}
}
