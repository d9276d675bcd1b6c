/*
 * Takes ingredients dropped onto a pot and adds them to its CookedDish, starting steam and a
 * looping cooking sound when the pot is on the cooker. A drop is refused while the pot can't be
 * dragged or its storage is covered. Bread is refused, as is anything that isn't a cooking
 * ingredient or fruit. CookerSteam reports cooker placement through PotIsInCooker and
 * PotNotInCooker.
 */
using UnityEngine;
using ZenraNia;

public class PotReceiver : MonoBehaviour, IDragAndDropEvents {
    public Interactable potInteractable;
    public CookedDish CoockedDishInstance;
    public ParticleSystem steamParticles;
    bool isInCooker;
    AudioSource cookingSoundSource;

    public void OnDraggingOver (Interactable otherInteractable) {
    }

    public void OnDragExit (Interactable otherInteractable) {
    }

    public bool OnDragEndedOverThis (Interactable otherInteractable) {
        // Pots without InteractableStorable skip both storage checks.
        if (potInteractable.InteractableStorable != null) {
            if (!potInteractable.InteractableStorable.CanBeDragged()) {
                return false;
            }

            if (potInteractable.InteractableStorable.receiverOwner != null && potInteractable.InteractableStorable.receiverOwner.IsCovered) {
                return false;
            }
        }

        if (otherInteractable.GetComponent<InteractableIngredient>() != null &&
            otherInteractable.GetComponent<InteractableIngredient>().IngredientType == RecipeIngredients.BREAD) {
            return false;
        }

        if (otherInteractable.InteractableType == InteractableType.COOKING_INGREDIENT ||
            otherInteractable.InteractableType == InteractableType.FRUIT) {
            // The ingredient type is read before the ingredient is disposed.
            CoockedDishInstance.AddIngredient(otherInteractable.GetComponent<InteractableIngredient>().IngredientType);
            otherInteractable.InteractableDisposable.Dispose();

            if (isInCooker) {
                StartCooking();
            }

            return true;
        }

        return false;
    }

    public void PotIsInCooker () {
        isInCooker = true;

        // An empty pot on the cooker stays silent until an ingredient arrives.
        if (CoockedDishInstance.numServings > 0) {
            StartCooking();
        }
    }

    public void PotNotInCooker () {
        isInCooker = false;
        StopCooking();
    }

    void StartCooking () {
        // Starting a sound only when steam isn't already playing keeps repeated ingredients from
        // stacking cooking loops.
        if (!steamParticles.isPlaying) {
            cookingSoundSource = Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.Cooking, SoundKitChannel.SFX_CHANNEL);
            cookingSoundSource.loop = true;
        }

        steamParticles.Play();
    }

    void StopCooking () {
        if (cookingSoundSource != null) {
            cookingSoundSource.loop = false;
            cookingSoundSource.Stop();
        }

        if (steamParticles.isPlaying) {
            steamParticles.Stop();
        }
    }
}
