/*
 * Switches an egg between raw and fried looks, and resets it to raw on dispose and at start so a
 * reused egg never appears fried.
 */
using UnityEngine;

public class EggIngredient : MonoBehaviour, IDisposeEvents {
    public GameObject rawEggView;
    public GameObject friedEggView;

    public void ShowFriedEgg () {
        rawEggView.SetActive(false);
        friedEggView.SetActive(true);
    }

    public void OnDispose () {
        rawEggView.SetActive(true);
        friedEggView.SetActive(false);
    }

    void Start () {
        OnDispose();
    }
}
