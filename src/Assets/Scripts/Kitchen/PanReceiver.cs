/*
 * Accepts fruit, sandwiches and cooking ingredients dropped onto an empty pan. An egg is switched
 * to its fried look and spaghetti to its boiled look. The item is then stored in the pan's
 * container. If the item is not already in a cluster, it joins the pan cluster with a rotation
 * chosen for visibility. The return value tells the caller whether the drop was taken.
 */
using UnityEngine;
using DG.Tweening;

public class PanReceiver : MonoBehaviour, IDragAndDropEvents
{
 	public Interactable interactable;
	public ReceiverCluster panCluster;

	public void OnDraggingOver(Interactable otherInteractable)
	{

	}
	public void OnDragExit(Interactable interactable)
	{

	}
	public bool OnDragEndedOverThis(Interactable otherInteractable)
	{
		bool doesInteractableHavePanAcceptableType = otherInteractable.InteractableType == InteractableType.FRUIT
													|| otherInteractable.InteractableType == InteractableType.SANDWICH
													|| otherInteractable.InteractableType == InteractableType.COOKING_INGREDIENT;
		// The pan holds one item: if its container already has content, every drop is refused and
		// false is returned.
		if (doesInteractableHavePanAcceptableType && interactable.interactableContainer.content == null)
        {
			//particular case normalize rotation of ingredient if is egg or pasta.
			if (otherInteractable.GetComponent<EggIngredient>() != null)
            {
				otherInteractable.GetComponent<EggIngredient>().ShowFriedEgg();
			}else if(otherInteractable.GetComponent<SpaghettiIngredient>() != null)
            {
				otherInteractable.GetComponent<SpaghettiIngredient>().ShowBoiledPasta();
			}
			interactable.interactableContainer.AddContent(otherInteractable.gameObject);

			// An item that already belongs to a cluster keeps that cluster. Only loose items are
			// re-parented to the pan cluster and collected.
			if (!otherInteractable.InteractableCluster.IsInCluster)
			{
				otherInteractable.InteractableCluster.SetParentCluster(panCluster);

				//particular case to rotate ingredient to better visibility
				if(otherInteractable.InteractableType == InteractableType.COOKING_INGREDIENT )
                {
					// Eggs, spaghetti and bread lie with zero rotation, and any other cooking
					// ingredient gets 90 degrees on X. The value is set on the item's parent
					// cluster, which is the pan cluster just assigned, so it is shared by its
					// members.
					if (otherInteractable.GetComponent<EggIngredient>() != null || otherInteractable.GetComponent<SpaghettiIngredient>() != null ||
						otherInteractable.GetComponent<InteractableIngredient>().IngredientType == RecipeIngredients.BREAD)
                    {
						otherInteractable.InteractableCluster.ParentCluster.MembersLocalRotation = Vector3.zero;
					}
                    else
                    {
						otherInteractable.InteractableCluster.ParentCluster.MembersLocalRotation = new Vector3(90, 0, 0);
					}
				}

				panCluster.CollectInteractableCluster(otherInteractable.InteractableCluster, false);
			}
			return true;
        }
		return false;
	}
}
