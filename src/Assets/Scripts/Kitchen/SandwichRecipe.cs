/*
 * Stacks a sandwich's visible layers. Each added ingredient activates the next hidden slice of its
 * kind at the current stack height, and the height then grows. At most seven layers are shown. On
 * dispose the slices are hidden, the counters reset and the sandwich goes back to SandwichPool.
 * Dragging turns its colliders back on and parents it under the active room.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;

public class SandwichRecipe : MonoBehaviour, IDisposeEvents, IWhileDragAndDropEvents
{
	public SandwichPool SandwichPool;
	public Transform[] TomatoSlices;
	public Transform[] BreadSlices;
	public Transform[] MushroomSlices;
	public Transform[] LettuceSlices;
	public Transform[] OnionSlices;
	public Transform[] FriedEggs;
	public Transform[] TofuSlices;
	public bool IsOnDish;
	/// <summary>
	/// Layers shown so far across all kinds, capped by MAX_INGREDIENTS.
	/// </summary>
	int numIngredients;
	const int MAX_INGREDIENTS = 7;
	/// <summary>
	/// Local Y for the next layer. It starts at -0.12 and grows by 0.1 after bread and by 0.05
	/// after any other kind.
	/// </summary>
	float sandwichHeight = -0.12f;

	public void OnDrop(bool isCaptured)
	{

	}
	public void OnDrag()
    {
		Interactable interactable = GetComponent<Interactable>();
		interactable.BetweenInteractablesTrigger.enabled = true;
		interactable.BetweenInteractablesCollider.enabled = true;
		interactable.SurfaceCollider.enabled = true;
		// Re-parenting to the active room detaches the sandwich from whatever held it, such as a
		// plate's view.
		transform.SetParent(SceneController.instance.GetActualRoom().transform);
	}

    public void AddIngredient(RecipeIngredients ingredient)
    {
        // Once seven layers are shown, further ingredients are ignored with no signal to the
        // caller.
        if (numIngredients >= MAX_INGREDIENTS)
			return;

        // Each case takes the first inactive slice of its kind. If every slice of that kind is
        // active, neither the count nor the height changes, and kinds with no case add nothing.
        // Example: bread, tomato, bread place slices at Y -0.12, -0.02 and 0.03, and the next
        // layer would go at 0.13.
        switch (ingredient)
		{
			case RecipeIngredients.BREAD:
				for (int i = 0; i < BreadSlices.Length; i++)
				{
					// activeInHierarchy is false for every slice while the sandwich itself is
					// inactive. The pool activates the sandwich before handing it out, so this
					// check depends on that order.
					if (!BreadSlices[i].gameObject.activeInHierarchy)
					{
						BreadSlices[i].gameObject.SetActive(true);
						BreadSlices[i].localPosition = new Vector3(0, sandwichHeight, 0);
						sandwichHeight += 0.1f;
						numIngredients++;
						// This break only leaves the for loop, so one slice is added; the break
						// after the loop ends the case.
						break;
					}
				}
				break;
			case RecipeIngredients.TOMATO:
				for (int i = 0; i < TomatoSlices.Length; i++)
				{
					if (!TomatoSlices[i].gameObject.activeInHierarchy)
					{
						TomatoSlices[i].gameObject.SetActive(true);
						TomatoSlices[i].localPosition = new Vector3(0, sandwichHeight, 0);
						sandwichHeight += 0.05f;
						numIngredients++;
						break;
					}
				}
				break;
			case RecipeIngredients.ONION:
				for (int i = 0; i < OnionSlices.Length; i++)
				{
					if (!OnionSlices[i].gameObject.activeInHierarchy)
					{
						OnionSlices[i].gameObject.SetActive(true);
						OnionSlices[i].localPosition = new Vector3(0, sandwichHeight, 0);
						sandwichHeight += 0.05f;
						numIngredients++;
						break;
					}
				}
				break;
			case RecipeIngredients.LETTUCE:
				for (int i = 0; i < LettuceSlices.Length; i++)
				{
					if (!LettuceSlices[i].gameObject.activeInHierarchy)
					{
						LettuceSlices[i].gameObject.SetActive(true);
						LettuceSlices[i].localPosition = new Vector3(0, sandwichHeight, 0);
						sandwichHeight += 0.05f;
						numIngredients++;
						break;
					}
				}
				break;
			case RecipeIngredients.TOFU:
				for (int i = 0; i < TofuSlices.Length; i++)
				{
					if (!TofuSlices[i].gameObject.activeInHierarchy)
					{
						TofuSlices[i].gameObject.SetActive(true);
						TofuSlices[i].localPosition = new Vector3(0, sandwichHeight, 0);
						sandwichHeight += 0.05f;
						numIngredients++;
						break;
					}
				}
				break;
			case RecipeIngredients.MUSHROOM:
				for (int i = 0; i < MushroomSlices.Length; i++)
				{
					if (!MushroomSlices[i].gameObject.activeInHierarchy)
					{
						MushroomSlices[i].gameObject.SetActive(true);
						MushroomSlices[i].localPosition = new Vector3(0, sandwichHeight, 0);
						sandwichHeight += 0.05f;
						numIngredients++;
						break;
					}
				}
				break;
			case RecipeIngredients.EGG:
				for (int i = 0; i < FriedEggs.Length; i++)
				{
					if (!FriedEggs[i].gameObject.activeInHierarchy)
					{
						FriedEggs[i].gameObject.SetActive(true);
						FriedEggs[i].localPosition = new Vector3(0, sandwichHeight, 0);
						sandwichHeight += 0.05f;
						numIngredients++;
						break;
					}
				}
				break;
		}
    }

	public void OnDispose()
	{
		// The view and counters are reset before the pool takes the object back and deactivates
		// it, so the next use starts from an empty stack at -0.12.
		ResetView();
		numIngredients = 0;
		sandwichHeight = -0.12f;
		SandwichPool.RemoveSandwich(this);
	}

	void ResetView()
	{
        for (int i = 0; i < TomatoSlices.Length; i++)
        {
            TomatoSlices[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < BreadSlices.Length; i++)
        {
            BreadSlices[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < MushroomSlices.Length; i++)
        {
            MushroomSlices[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < LettuceSlices.Length; i++)
        {
            LettuceSlices[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < OnionSlices.Length; i++)
        {
            OnionSlices[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < FriedEggs.Length; i++)
        {
            FriedEggs[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < TofuSlices.Length; i++)
        {
            TofuSlices[i].gameObject.SetActive(false);
        }
    }

	private void Awake()
	{
		// Hides every slice so a fresh sandwich starts with no layers.
		ResetView();
	}
}
