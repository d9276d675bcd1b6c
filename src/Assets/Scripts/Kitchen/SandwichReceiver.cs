/*
 * A plate that builds dishes from drag and drop. Hovering a pot that has served content over an
 * empty plate takes a cooked dish from the CookedDishPool, copies the pot's dish into it and
 * clusters it on the plate. Dropping a non-pasta cooking ingredient either starts a sandwich from
 * SandwichPool or adds a layer to the sandwich already there, and the ingredient is disposed.
 * Sandwiches, fruit and cakes dropped on an empty plate are stored and clustered as they are. Both
 * handlers first refuse when the plate is in covered or undraggable storage, is worn, or sits in a
 * covered cluster.
 */
using UnityEngine;
using DG.Tweening;

public class SandwichReceiver : MonoBehaviour, IDragAndDropEvents
{
	public Interactable Interactable;
	public SandwichPool SandwichPool;
	public CookedDishPool cookedDishPool;
	public ReceiverCluster SandwichCluster;
	public CookedDish cookedDish;
	/// <summary>
	/// Local offset of a new sandwich under the plate view. It matches the 0.2 Y used for
	/// FirstMemberLocalPosition.
	/// </summary>
	private Vector3 storedPosition = new Vector3(0, 0.2f, 0);

	/// <summary>
	/// Serving happens on hover rather than on drop: the dish is created as soon as a qualifying
	/// pot is dragged over the plate.
	/// </summary>
	public void OnDraggingOver(Interactable otherInteractable) {
		// A plate that already holds content serves nothing, which also stops a later hover from
		// serving a second dish.
		if(Interactable.interactableContainer.HasContent()) {
			return;
		}
		if(Interactable.InteractableStorable != null) {
			if(!Interactable.InteractableStorable.CanBeDragged()) {
				return;
			}
			if(Interactable.InteractableStorable.receiverOwner != null) {
				if(Interactable.InteractableStorable.receiverOwner.IsCovered) {
					return;
				}
			}
		}
		if(Interactable.InteractableWearable != null) {
			if(Interactable.InteractableWearable.IsWeared) {
				return;
			}
		}
		if(Interactable.InteractableCluster != null) {
			if(Interactable.InteractableCluster.ParentCluster.IsCovered) {
				if(Interactable.InteractableCluster.IsInCluster) {
					return;
				}
			}
		}

		if(otherInteractable.InteractableType == InteractableType.COOKINGPOT) {
			InteractableServing interactableServing = otherInteractable.GetComponent<InteractableServing>();
			// The pot must have content and not be busy, and the plate cluster must have no
			// members.
			if(interactableServing.hasContent && !interactableServing.IsBusy && SandwichCluster.ActualClusterMembers==0) {
				CookedDish pooledDish = cookedDishPool.GetCookedDish();
				GameObject cookedDish = pooledDish != null ? pooledDish.gameObject : null;
				if(cookedDish != null) {
					cookedDish.GetComponent<CookedDish>().CopyDish(otherInteractable.GetComponent<Pot>().cookedDishInstance);
					Interactable.interactableContainer.AddContent(cookedDish);
					// The dish sits at local zero under the plate view and
					// FirstMemberLocalPosition is zero too, while sandwiches sit 0.2 higher.
					Interactable.interactableContainer.content.transform.SetParent(Interactable.View.transform);
					Interactable.interactableContainer.content.transform.localPosition = Vector3.zero;
					Interactable.interactableContainer.content.GetComponent<Interactable>().InteractableCluster.SetParentCluster(SandwichCluster);
					SandwichCluster.FirstMemberLocalPosition = Vector3.zero;
					SandwichCluster.CollectInteractableCluster(Interactable.interactableContainer.content.GetComponent<Interactable>().InteractableCluster);
					interactableServing.ShowServingTransition();
					// OnServedContent is only called when the pot carries an IServingEvents
					// component.
					if(otherInteractable.GetComponent<IServingEvents>() != null) {
						otherInteractable.GetComponent<IServingEvents>().OnServedContent();
					}
					SandwichCluster.CollectInteractableCluster(Interactable.interactableContainer.content.GetComponent<Interactable>().InteractableCluster);
				}
			}
		}
	}
	public void OnDragExit(Interactable interactable) { }
	public bool OnDragEndedOverThis(Interactable otherInteractable) {
		// Ingredients and cakes skip this content check: ingredients may stack onto an existing
		// sandwich, and cakes are checked for an empty plate in their own branch below.
		if(otherInteractable.InteractableType != InteractableType.COOKING_INGREDIENT &&
			otherInteractable.InteractableType != InteractableType.CAKE) {
			if(Interactable.interactableContainer.HasContent()) {
				return false;
			}
		}
		if(Interactable.InteractableStorable != null) {
			if(!Interactable.InteractableStorable.CanBeDragged()) {
				return false;
			}
			if(Interactable.InteractableStorable.receiverOwner != null) {
				if(Interactable.InteractableStorable.receiverOwner.IsCovered) {
					return false;
				}
			}
		}
		if(Interactable.InteractableWearable != null) {
			if(Interactable.InteractableWearable.IsWeared) {
				return false;
			}
		}
		if(Interactable.InteractableCluster != null) {
			if(Interactable.InteractableCluster.ParentCluster.IsCovered) {
				if(Interactable.InteractableCluster.IsInCluster) {
					return false;
				}
			}
		}
		// Pasta is excluded here and matches no later branch, so a pasta drop returns false.
		if(otherInteractable.InteractableType == InteractableType.COOKING_INGREDIENT &&
			otherInteractable.GetComponent<InteractableIngredient>().IngredientType != RecipeIngredients.PASTA) {
			// On an empty cluster a pooled sandwich is placed 0.2 above the plate view, clustered,
			// and given the dropped ingredient as its first layer. If the pool has none left, the
			// drop is rejected.
			if(SandwichCluster.ActualClusterMembers == 0) {
				SandwichRecipe sandwichRecipe = SandwichPool.GetSandwich();
				GameObject sandwich = sandwichRecipe != null ? sandwichRecipe.gameObject : null;
				if(sandwich != null) {
                    Interactable.interactableContainer.AddContent(sandwich);
					Interactable.interactableContainer.content.transform.SetParent(Interactable.View.transform);
					Interactable.interactableContainer.content.transform.localPosition = storedPosition;
                    Interactable.interactableContainer.content.GetComponent<Interactable>().InteractableCluster.SetParentCluster(SandwichCluster);
                    SandwichCluster.FirstMemberLocalPosition = new Vector3(0,0.2f,0);
                    SandwichCluster.CollectInteractableCluster(Interactable.interactableContainer.content.GetComponent<Interactable>().InteractableCluster);
					Interactable.interactableContainer.content.GetComponent<SandwichRecipe>().AddIngredient(otherInteractable.GetComponent<InteractableIngredient>().IngredientType);
					otherInteractable.InteractableDisposable.Dispose();
				}else {
					return false;
				}
			}else {
				// With something already on the plate, the ingredient is added only if that
				// content is a sandwich. Either way this branch returns true.
				if(Interactable.interactableContainer.content.GetComponent<SandwichRecipe>() != null) {
					Interactable.interactableContainer.content.GetComponent<SandwichRecipe>().AddIngredient(otherInteractable.GetComponent<InteractableIngredient>().IngredientType);
					otherInteractable.InteractableDisposable.Dispose();
				}
			}
			return true;
		}else if(otherInteractable.InteractableType == InteractableType.SANDWICH ||
		otherInteractable.InteractableType == InteractableType.FRUIT ||
		otherInteractable.InteractableType == InteractableType.CAKE) {
			// Ready-made items are only taken on an empty plate; otherwise control falls through
			// to return false.
			if(Interactable.interactableContainer.content == null) {
				Interactable.interactableContainer.AddContent(otherInteractable.gameObject);
				otherInteractable.InteractableCluster.SetParentCluster(SandwichCluster);
                SandwichCluster.FirstMemberLocalPosition = new Vector3(0,0.2f,0);
                SandwichCluster.CollectInteractableCluster(otherInteractable.InteractableCluster);
				return true;
			}
		}
		return false;
	}
}
