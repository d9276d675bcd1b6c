/*
 * Keeps a fixed set of CookedDish objects, hands out the first one not in use and takes dishes
 * back. A dish handed out gets physics and solid collision. A returned dish is frozen, made a
 * trigger, stripped of running tweens, hidden and reparented under the pool.
 */
using UnityEngine;

public class CookedDishPool : MonoBehaviour {
    public CookedDish[] cookedDishes;

    public CookedDish GetCookedDish () {
        for (int i = 0; i < cookedDishes.Length; i++) {
            if (!cookedDishes[i].isOnDish) {
                cookedDishes[i].GetComponent<Interactable>().SetBusy(false);
                cookedDishes[i].GetComponent<Interactable>().Rigidbody.isKinematic = false;
                cookedDishes[i].GetComponent<Interactable>().Rigidbody.velocity = Vector3.zero;
                cookedDishes[i].GetComponent<Interactable>().SurfaceCollider.isTrigger = false;

                cookedDishes[i].gameObject.SetActive(true);
                cookedDishes[i].isOnDish = true;
                return cookedDishes[i];
            }
        }

        // Returns null when every dish is in use.
        return null;
    }

    public void RemoveDish (CookedDish dish) {
        Interactable interactable = dish.GetComponent<Interactable>();
        dish.isOnDish = false;
        interactable.SetBusy(true);
        interactable.Rigidbody.isKinematic = true;
        interactable.Rigidbody.velocity = Vector3.zero;
        interactable.SurfaceCollider.isTrigger = true;

        // Stops running tweens on both transforms so none keep moving the hidden dish or act on it
        // after reuse.
        DG.Tweening.DOTween.Kill(interactable.transform);
        DG.Tweening.DOTween.Kill(interactable.View.transform);

        interactable.gameObject.SetActive(false);
        interactable.transform.SetParent(transform);
    }

    void Start () {
        for (int i = 0; i < cookedDishes.Length; i++) {
            cookedDishes[i].gameObject.SetActive(false);
        }
    }
}
