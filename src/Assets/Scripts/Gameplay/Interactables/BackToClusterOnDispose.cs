using UnityEngine;

/// <summary>
/// This component will force the interactable to be under the cluster defined here whenever it's ondispose event is called.
/// </summary>
public class BackToClusterOnDispose : MonoBehaviour, IDisposeEvents
{
    /// <summary>
    /// The cluster this interactable should forcefully enter when disposed
    /// </summary>
    public ReceiverCluster clusterOnDispose;
    private Interactable interactable;

    /// <summary>
    /// Start is called immediatelly before the first frame update.
    /// </summary>
    void Start()
    {
        // The Interactable is fetched in Start. A dispose that arrives before Start finds null and
        // does nothing.
        interactable = GetComponent<Interactable>();
    }

    /// <summary>
    /// IDisposeEvents interface implementation.
    /// </summary>
    public void OnDispose()
    {
        // This is skipped when the item is already under clusterOnDispose, so it is never
        // collected twice. The parent is set before collecting.
        if (interactable != null && interactable.InteractableCluster != null && clusterOnDispose != null && interactable.InteractableCluster.ParentCluster != clusterOnDispose)
        {
            interactable.InteractableCluster.SetParentCluster(clusterOnDispose);
            clusterOnDispose.CollectInteractableCluster(interactable.InteractableCluster, false);
        }
    }
}
