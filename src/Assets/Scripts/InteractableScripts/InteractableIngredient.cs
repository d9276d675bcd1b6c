/*
 * Tags an object with the recipe ingredient it represents.
 */
using UnityEngine;

public class InteractableIngredient : MonoBehaviour {

	public RecipeIngredients IngredientType;

}
