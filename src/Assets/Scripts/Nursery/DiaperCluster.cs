/*
 * When the diaper is released back to this cluster, it is set to the diaper after the one the baby
 * wears, cycling DIAPER1 to DIAPER2 to DIAPER3 and back to DIAPER1, and its model refreshes. Any
 * other baby outfit leaves it unchanged.
 */
using UnityEngine;

public class DiaperCluster : MonoBehaviour, IClusterEvents
{

    public Character baby;
    public BabyDiapers diaper;


    public void OnInteractableCollected(Interactable interactable) {
    }

    public void OnInteractableReleased(Interactable interactable)
    {
        if (baby.characterOutfit == OutfitType.DIAPER1)
        {
            diaper.outfitType = OutfitType.DIAPER2;
            diaper.UpdateView();
        }
        else if (baby.characterOutfit == OutfitType.DIAPER2)
        {
            diaper.outfitType = OutfitType.DIAPER3;
            diaper.UpdateView();
        }
        else if (baby.characterOutfit == OutfitType.DIAPER3)
        {
            diaper.outfitType = OutfitType.DIAPER1;
            diaper.UpdateView();
        }
    }

}
