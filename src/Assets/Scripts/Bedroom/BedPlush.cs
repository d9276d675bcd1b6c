/*
 * Moves a plush between free physics and being seated in a kids bed or a cradle. Each
 * SetPlushInBed overload parents the plush to the given view, freezes its rigidbody, turns off
 * inter-item collision, and shrinks and tilts its view. It then tweens the plush to the side's
 * local spot and keeps the Interactable busy until the tween ends. Dragging a seated plush calls
 * ReleasePlush to restore physics, then tells whichever owner it sat in through OnPlushReleased so
 * that side's slot is freed. Both overloads use the Interactable that Start fetches.
 */
using UnityEngine;
using ZenraNia;
using DG.Tweening;

public class BedPlush : MonoBehaviour, IWhileDragAndDropEvents
{
    /// <summary>
    /// When set, Start seats the plush in startingBed on startingSide and registers it in that
    /// bed's slot.
    /// </summary>
    public Transform startingBedView;
    public KidsBed startingBed;
    public string startingSide;

    private Interactable interactable;
    /// <summary>
    /// True only between a SetPlushInBed call and the next OnDrag or ReleasePlush.
    /// </summary>
    private bool isInBed;
    private KidsBed bed;
    private Cradle cradle;
    /// <summary>
    /// Only "Left" and "Right" are acted on, both here and in the owners' OnPlushReleased.
    /// </summary>
    private string side;

    /// <summary>
    /// Applied to the View, not the root, in both beds and cradles, so the root transform keeps its
    /// scale.
    /// </summary>
    private Vector3 plushScaleInBed = new Vector3(0.8f, 0.8f, 0.8f);
    /// <summary>
    /// Left and right poses mirror each other: x offset of ±0.5 and a z tilt of 330° versus 30°,
    /// which is ±30°.
    /// </summary>
    private Vector3 leftPlushPositionInBed = new Vector3(0.5f, 0.6f, -0.1f);
    private Vector3 leftPlushRotationInBed = new Vector3(20, 0, 330);
    private Vector3 rightPlushPositionInBed = new Vector3(-0.5f, 0.6f, -0.1f);
    private Vector3 rightPlushRotationInBed = new Vector3(20, 0, 30);

    /// <summary>
    /// Cradle spots are narrower than bed spots, ±0.3 in x instead of ±0.5, with the same tilts.
    /// </summary>
    private Vector3 leftPlushPositionInCradle = new Vector3(0.3f, 0.6f, -0.1f);
    private Vector3 leftPlushRotationInCradle = new Vector3(20, 0, 330);
    private Vector3 rightPlushPositionInCradle = new Vector3(-0.3f, 0.6f, -0.1f);
    private Vector3 rightPlushRotationInCradle = new Vector3(20, 0, 30);

    public void OnDrag()
    {
        if (isInBed)
        {
            // The plush is released before its owner is told, and the owner reference and side are
            // cleared afterwards. A later drag then finds isInBed false and does nothing.
            ReleasePlush();

            if (bed != null)
            {
                bed.OnPlushReleased(side);
                bed = null;
            }
            else if(cradle != null)
            {
                cradle.OnPlushReleased(side);
                cradle = null;
            }

            side = string.Empty;
        }
    }

    public void OnDrop(bool isCaptured)
    {

    }

    /// <summary>
    /// Reverses the physics changes made by SetPlushInBed and reparents the plush to the current
    /// room. It does not clear bed, cradle or side, and it does not undo the view's scale or
    /// rotation. KidsBed calls it directly when it pushes a plush out of an occupied slot.
    /// </summary>
    public void ReleasePlush()
    {
        transform.SetParent(SceneController.instance.GetActualRoom().transform);

        isInBed = false;
        interactable.Rigidbody.isKinematic = false;
        interactable.BetweenInteractablesCollider.gameObject.SetActive(true);
        interactable.SurfaceCollider.isTrigger = false;
        // Moves the touch collider back to the free-standing offset, replacing the in-bed offset
        // of (0, 0, 0.2).
        interactable.TouchCollider.transform.localPosition = new Vector3(0, 0.3f, 0);
    }

    public void SetPlushInBed(Transform bedView, KidsBed newBed, string side)
    {
        this.side = side;

        // Busy is cleared only by the tween callbacks, which are started only for the "Left" and
        // "Right" sides.
        interactable.SetBusy(true);

        transform.SetParent(bedView, true);

        bed = newBed;

        interactable.Rigidbody.isKinematic = true;
        // Zeroing the velocity stops leftover motion from the throw, so the tween alone decides
        // where the plush ends up.
        interactable.Rigidbody.velocity = Vector3.zero;
        interactable.BetweenInteractablesCollider.gameObject.SetActive(false);
        interactable.SurfaceCollider.isTrigger = true;
        interactable.TouchCollider.transform.localPosition = new Vector3(0, 0, 0.2f);
        interactable.View.transform.localScale = plushScaleInBed;

        if(side == "Left")
        {
            transform.DOLocalMove(leftPlushPositionInBed, 0.2f).OnComplete(() => { interactable.SetBusy(false); }) ;
            interactable.View.transform.localRotation = Quaternion.Euler(leftPlushRotationInBed);
        }
        else if(side == "Right")
        {
            transform.DOLocalMove(rightPlushPositionInBed, 0.2f).OnComplete(() => { interactable.SetBusy(false); });
            interactable.View.transform.localRotation = Quaternion.Euler(rightPlushRotationInBed);
        }

        isInBed = true;
    }

    public void SetPlushInBed(Transform bedView, Cradle newCradle, string side)
    {
        this.side = side;

        interactable.SetBusy(true);

        transform.SetParent(bedView, true);

        cradle = newCradle;
        // Clears any bed link, so OnDrag, which checks bed before cradle, notifies the cradle.
        bed = null;

        interactable.Rigidbody.isKinematic = true;
        interactable.Rigidbody.velocity = Vector3.zero;
        interactable.BetweenInteractablesCollider.gameObject.SetActive(false);
        interactable.SurfaceCollider.isTrigger = true;
        interactable.TouchCollider.transform.localPosition = new Vector3(0, 0, 0.2f);
        interactable.View.transform.localScale = plushScaleInBed;

        if (side == "Left")
        {
            transform.DOLocalMove(leftPlushPositionInCradle, 0.2f).OnComplete(() => { interactable.SetBusy(false); });
            interactable.View.transform.localRotation = Quaternion.Euler(leftPlushRotationInCradle);
        }
        else if (side == "Right")
        {
            transform.DOLocalMove(rightPlushPositionInCradle, 0.2f).OnComplete(() => { interactable.SetBusy(false); });
            interactable.View.transform.localRotation = Quaternion.Euler(rightPlushRotationInCradle);
        }

        isInBed = true;
    }

    private void Start()
    {
        interactable = GetComponent<Interactable>();

        // The starting pose is applied here because the Interactable is fetched on the line above.
        // SetPlushInBed needs it, and SetStartingPlush fills the bed's slot without going through
        // capture.
        if(startingBedView != null)
        {
            SetPlushInBed(startingBedView, startingBed, startingSide);
            startingBed.SetStartingPlush(startingSide, interactable);
        }
    }
}
