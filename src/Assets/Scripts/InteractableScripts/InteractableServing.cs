/*
 * Plays a pouring gesture on the Interactable's View. The view tilts to ServingRotation and lifts
 * 0.5 units over 0.2 s, then, from 0.4 s, returns to EndServingRotation and the origin over 0.4 s.
 * IsBusy blocks overlapping gestures until the final rotation completes. CancelServingTransition
 * kills any existing tweens, clears IsBusy and snaps the view to the origin position, leaving its
 * rotation as it was.
 */
using UnityEngine;
using DG.Tweening;

public class InteractableServing : MonoBehaviour
{
    public Vector3 ServingRotation = new Vector3(0, 0, 0);
    public Vector3 EndServingRotation = new Vector3(0, 0, 0);

    [HideInInspector]
    public bool IsBusy;

    [HideInInspector]
    public bool hasContent = true;

    public DrinkTypes drinkType;

    Tweener initRotationTweener;
    Tweener finalRotationTweener;

    Tweener initMoveTweener;
    Tweener finalMoveTweener;

    Interactable interactable;

    void Start()
    {
        interactable = GetComponent<Interactable>();
    }       

    public void ShowServingTransition()
    {
        if (IsBusy)
            return;

        IsBusy = true;
        initRotationTweener = interactable.View.transform.DOLocalRotate(ServingRotation, 0.2f);
        initMoveTweener = interactable.View.transform.DOLocalMove(new Vector3(0, 0.5f, 0), 0.2f);

        // The 0.4 s delay starts the return 0.2 s after the first tweens end, holding the tilted
        // pose in between.
        finalRotationTweener = interactable.View.transform.DOLocalRotate(EndServingRotation, 0.4f).SetDelay(0.4f).OnComplete(() =>
        {
            IsBusy = false;
        });
        finalMoveTweener = interactable.View.transform.DOLocalMove(Vector3.zero, 0.4f).SetDelay(0.4f);
    }

    public void CancelServingTransition()
    {

        if (initRotationTweener != null)
        {
            initRotationTweener.Kill();
            initRotationTweener = null;
        }

        if (finalRotationTweener != null)
        {
            finalRotationTweener.Kill();
            finalRotationTweener = null;
        }

        if (initMoveTweener != null)
        {
            initMoveTweener.Kill();
            initMoveTweener = null;
        }

        if (finalMoveTweener != null)
        {
            finalMoveTweener.Kill();
            finalMoveTweener = null;
        }
        IsBusy = false;


        interactable.View.transform.localPosition = Vector3.zero;
    }
}
