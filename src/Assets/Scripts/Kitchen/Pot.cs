/*
 * Serving logic for a cooking pot whose contents live in cookedDishInstance. Each serve removes
 * one serving and plays a sound, clearing hasContent at zero. CleanContent, called from the tap,
 * empties a pot that has content, with smoke.
 */
using UnityEngine;
using ZenraNia;

public class Pot: MonoBehaviour, IServingEvents {
    public CookedDish cookedDishInstance;
    InteractableServing interactableServing;

    public void OnServedContent () {
        cookedDishInstance.RemoveServing();
        
        if (cookedDishInstance.numServings <= 0) {
            interactableServing.hasContent = false;
        }

        Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.Dish, SoundKitChannel.SFX_CHANNEL);
    }

    public void Refill () {
        // Only sets the flag; servings are added through CookedDish.AddIngredient.
        if (cookedDishInstance.numServings < 3) {
            interactableServing.hasContent = true;
        }
    }

    public void CleanContent () {
        // An empty pot is left alone, so it gets no smoke or sound under the tap.
        if (interactableServing.hasContent) {
            var particlesPosition = Camera.main.WorldToScreenPoint(transform.position);
            Singleton<EffectsController>.instance.ShowSmokeParticles(particlesPosition);

            cookedDishInstance.CleanContent();
            interactableServing.hasContent = false;

            Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.OnSmoke, SoundKitChannel.SFX_CHANNEL);
        }
    }

    void Start () {
        interactableServing = GetComponent<InteractableServing>();
        // Pots start empty whatever the inspector value is.
        interactableServing.hasContent = false;
    }
}
