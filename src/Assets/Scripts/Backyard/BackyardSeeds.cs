using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Contains the seed type in which this object represents.
/// This will be used to display objects defined within the 
/// plantable property in the orchard object. 
/// </summary>
public class BackyardSeeds : MonoBehaviour
{
    /// <summary>
    /// Contains the acutal seed type. 
    /// </summary>
    public SeedType ActualSeedType;
}
