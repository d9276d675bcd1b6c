using ZenraNia;
using UnityEngine;

/// <summary>
/// This object represents a single veggie that has been planted in this farm.
/// This will attach the IDisposeEvents interface to the object created so as to notify
/// the orchard when it is removed. 
/// </summary>
public class BackyardVeggie : MonoBehaviour, IDisposeEvents
{

    /// <summary>
    /// A reference to the orchard that is associated with this. 
    /// </summary>
    public Orchard Orchard;

    /// <summary>
    /// Called when the object is deleted, notifies the orchard that the added veggie has been removed.
    /// </summary>
    public void OnDispose()
    {
        // Orchard must be assigned when the veggie is created, or disposing it throws here.
        this.Orchard.OnVeggieRemoved();
    }






}
