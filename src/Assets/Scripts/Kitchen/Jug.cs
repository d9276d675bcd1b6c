/*
 * Tracks how many pours a jug holds and shows its liquid to match. Serving lowers the count, keeps
 * the liquid at half height while some remains and hides it at zero. Refill, reached from the
 * kitchen tap, restores three servings.
 */
using UnityEngine;
using ZenraNia;

public class Jug : MonoBehaviour, IServingEvents {
    public GameObject JugContent;
    InteractableServing interactableServing;
    /// <summary>
    /// Start replaces this with 3.
    /// </summary>
    int numServings = 2;

    public void OnServedContent () {
        // From 3, the first pour leaves 2 at half height and the second leaves 1, still at half.
        // The third empties the jug and clears hasContent.
        numServings--;

        if (numServings <= 0) {
            interactableServing.hasContent = false;

            JugContent.SetActive(false);
        }
        else {
            JugContent.transform.localScale = new Vector3(1, 0.5f, 1);
            JugContent.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    public void Refill () {
        // A full jug is skipped, so holding it under the tap plays the refill sound only once
        // until it is served from.
        if (numServings < 3) {
            interactableServing.hasContent = true;
            numServings = 3;

            JugContent.SetActive(true);
            JugContent.transform.localPosition = Vector3.zero;
            JugContent.transform.localScale = Vector3.one;

            Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.JarRefill, SoundKitChannel.SFX_CHANNEL);
        }
    }

    void Start () {
        interactableServing = GetComponent<InteractableServing>();
        JugContent.SetActive(true);
        interactableServing.hasContent = true;
        numServings = 3;
    }
}
