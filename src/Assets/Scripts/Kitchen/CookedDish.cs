/*
 * Holds a dish's cooked contents: which coloured layers are shown and how many servings (0–3) it
 * holds, drawn as the height of cookedDishContent. PotReceiver adds ingredients through
 * AddIngredient, and Pot removes them through RemoveServing. Dropping the dish where no receiver
 * takes it, or disposing it, clears it and hands it back to cookedDishPool.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class CookedDish : MonoBehaviour, IWhileDragAndDropEvents, IDisposeEvents {
    public CookedDishPool cookedDishPool;
    public InteractableServing interactableServing;
    public Transform cookedDishContent;
    public GameObject creamContent;
    public GameObject redContent;
    public GameObject greenContent;
    public GameObject pastaContent;

    /// <summary>
    /// Kept within 0–3 by AddIngredient and RemoveServing; UpdateView turns it into a height.
    /// </summary>
    public int numServings;
    public bool isOnDish;

    public void OnDrag () {
    }

    /// <summary>
    /// Not captured means no receiver took the drop, so the dish goes up in smoke and is disposed,
    /// which leads to OnDispose.
    /// </summary>
    public void OnDrop (bool isCaptured) {
        if (!isCaptured) {
            Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.OnSmoke, SoundKitChannel.SFX_CHANNEL);

            var particlesPosition = Camera.main.WorldToScreenPoint(transform.position);
            Singleton<EffectsController>.instance.ShowSmokeParticles(particlesPosition);

            GetComponent<Interactable>().InteractableDisposable.Dispose();
        }
    }

    public void AddIngredient (RecipeIngredients ingredient) {
        // Success particles appear 50 pixels above the dish's screen position.
        var particlesPosition = Camera.main.WorldToScreenPoint(transform.position);
        particlesPosition.y += 50;
        Singleton<EffectsController>.instance.ShowSuccessParticles(particlesPosition);
        Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.OnSuccess, SoundKitChannel.SFX_CHANNEL);

        interactableServing.hasContent = true;

        // Each colour group shows one sauce layer and hides the other two. Pasta only adds its own
        // layer over the current colour, and any other ingredient changes no layer but still
        // counts as a serving.
        if (ingredient == RecipeIngredients.EGG || 
            ingredient == RecipeIngredients.MUSHROOM || 
            ingredient == RecipeIngredients.ONION || 
            ingredient == RecipeIngredients.TOFU || 
            ingredient == RecipeIngredients.PEAR || 
            ingredient == RecipeIngredients.APPLE || 
            ingredient == RecipeIngredients.BANANA) {
            creamContent.SetActive(true);
            redContent.SetActive(false);
            greenContent.SetActive(false);
        }
        else if (ingredient == RecipeIngredients.LETTUCE) {
            creamContent.SetActive(false);
            redContent.SetActive(false);
            greenContent.SetActive(true);
        }
        else if (ingredient == RecipeIngredients.TOMATO || 
            ingredient == RecipeIngredients.STRAWBERRY || 
            ingredient == RecipeIngredients.ORANGE) {
            creamContent.SetActive(false);
            redContent.SetActive(true);
            greenContent.SetActive(false);
        }
        else if (ingredient == RecipeIngredients.PASTA) {
            pastaContent.SetActive(true);
        }

        numServings += 1;
        // Ingredients past the third keep the dish at full height.
        if (numServings > 3) {
            numServings = 3;
        }

        UpdateView();
    }

    public void CopyDish (CookedDish otherDish) {
        // Reads activeInHierarchy, so a layer of an inactive source dish copies as hidden;
        // numServings is not copied.
        creamContent.SetActive(otherDish.creamContent.activeInHierarchy);
        redContent.SetActive(otherDish.redContent.activeInHierarchy);
        greenContent.SetActive(otherDish.greenContent.activeInHierarchy);
        pastaContent.SetActive(otherDish.pastaContent.activeInHierarchy);
    }

    public void RemoveServing () {
        numServings -= 1;

        if (numServings <= 0) {
            numServings = 0;
        }

        UpdateView();
    }

    public void UpdateView () {
        if (numServings > 0) {
            // One serving gives height 0.6, two give 0.8 and three give 1.0; zero hides the
            // content.
            cookedDishContent.transform.localScale = new Vector3(1, 0.6f + (numServings - 1) * 0.2f, 1);
        }
        else {
            cookedDishContent.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Leaves cookedDishContent's scale as it is; only UpdateView changes it.
    /// </summary>
    public void CleanContent () {
        numServings = 0;
        creamContent.SetActive(false);
        redContent.SetActive(false);
        greenContent.SetActive(false);
        pastaContent.SetActive(false);
    }

    public void OnDispose () {
        CleanContent();

        isOnDish = false;
        // The pool hides the dish and takes it back, so GetCookedDish can hand it out again.
        cookedDishPool.RemoveDish(this);
    }

    private void Awake () {
        CleanContent();
    }
}
