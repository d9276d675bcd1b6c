/*
 * Manages a frying pan that holds a clustered item and cooks it while on the cooker. Collecting an
 * item moves touch handling from the pan to the cluster and turns off the pan's collision with
 * other items. Releasing reverses that and empties the pan's container. Cooking (a looping sound
 * plus steam) runs only while an item is collected and the pan is in the cooker, with CookerSteam
 * calling PanIsInCooker and PanNotInCooker.
 */
using UnityEngine;
using ZenraNia;

public class PanCluster: MonoBehaviour, IClusterEvents {
    public Interactable Interactable;
    public ParticleSystem steamParticles;
    public GameObject TouchDetectorPan;
    public GameObject TouchDetectorCluster;

    bool hasInteractableCollected;
    bool isInCooker;
    AudioSource cookingSoundSource;

    public void OnInteractableCollected (Interactable otherInteractable) {
        hasInteractableCollected = true;
        // Off so the pan and its collected item don't collide with or trigger each other.
        Interactable.BetweenInteractablesCollider.enabled = false;
        Interactable.BetweenInteractablesTrigger.enabled = false;
        TouchDetectorCluster.SetActive(true);
        TouchDetectorPan.SetActive(false);

        if (isInCooker) {
            StartCooking();
        }
    }

    public void OnInteractableReleased (Interactable otherInteractable) {
        hasInteractableCollected = false;
        Interactable.interactableContainer.RemoveContent();
        Interactable.BetweenInteractablesCollider.enabled = true;
        Interactable.BetweenInteractablesTrigger.enabled = true;
        // Detaches the released item from this cluster.
        otherInteractable.InteractableCluster.ParentCluster = null;

        TouchDetectorCluster.SetActive(false);
        TouchDetectorPan.SetActive(true);

        StopCooking();
    }

    public void PanIsInCooker () {
        isInCooker = true;

        if (hasInteractableCollected) {
            StartCooking();
        }
    }

    public void PanNotInCooker () {
        isInCooker = false;
        StopCooking();
    }

    void StartCooking () {
        cookingSoundSource = Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.Cooking, SoundKitChannel.SFX_CHANNEL);
        // Loops until StopCooking clears loop and stops it.
        cookingSoundSource.loop = true;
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

    void Start () {
        TouchDetectorCluster.SetActive(false);
        TouchDetectorPan.SetActive(true);
        // Starts as if on the cooker, so collecting an item before any cooker event starts cooking
        // at once.
        isInCooker = true;
       }
}
