/*
 * Shows the particle object only while the perfume is being dragged; it starts hidden.
 */
using UnityEngine;

public class Parfum : MonoBehaviour, IWhileDragAndDropEvents
{
    public GameObject Particles;

    public void OnDrag()
    {
        Particles.SetActive(true);
    }

    public void OnDrop(bool isCaptured)
    {
        Particles.SetActive(false);
    }

    void Start ()
    {

        Particles.SetActive(false);
    }
}
