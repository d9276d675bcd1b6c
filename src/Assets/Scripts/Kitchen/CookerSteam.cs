/*
 * Forwards items placed on or taken off the cooker to the pan or pot logic by type, so PanCluster
 * or PotReceiver knows whether it is on the heat. Other types are ignored.
 */
using UnityEngine;

public class CookerSteam : MonoBehaviour, IReceiverStorableEvents {
    public PotReceiver potReceiver;
    public PanCluster panCluster;

    public void OnStoredInteractable (Interactable otherInteractable) {
        if (otherInteractable.InteractableType == InteractableType.COOKINGPAN) {
            panCluster.PanIsInCooker();
        } else if (otherInteractable.InteractableType == InteractableType.COOKINGPOT) {
            potReceiver.PotIsInCooker();
        }
    }

    public void OnReleasedInteractable (Interactable otherInteractable) {
        if (otherInteractable.InteractableType == InteractableType.COOKINGPAN) {
            panCluster.PanNotInCooker();
        }
        else if (otherInteractable.InteractableType == InteractableType.COOKINGPOT) {
            potReceiver.PotNotInCooker();
        }
    }

    void Start () {
        // Registers with the ReceiverStorable on the same object; without this no store or release
        // events arrive.
        GetComponent<ReceiverStorable>().SetEventsReceiver(this);
    }
}
