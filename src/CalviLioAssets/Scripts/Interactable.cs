/*
 * Holds the scene references of one draggable object (view, physics body, colliders) and caches
 * the optional behaviour components on the same GameObject, so other code can test them for null.
 * A busy flag is set by Die and by callers and cleared when respawning finishes. Die,
 * DieAndRespawn, Respawn and RespawnImmediately move the object between a hidden, non-colliding
 * state and its initial placement taken from the drag-and-drop component. The respawn methods
 * restore the gravity setting recorded in Start.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Classe base que representa um interagível do jogo, contendo o componenete DragAndDrop e condições de interação
/// </summary>
public class Interactable : MonoBehaviour
{
    public GameObject View;
    public Rigidbody Rigidbody;
    public Collider2D TouchCollider;
    public Collider SurfaceCollider;

    public Collider BetweenInteractablesCollider;
    public BetweenInteractablesTrigger BetweenInteractablesTrigger;

    public InteractableType InteractableType;

    private bool isBusy = false;
    private int oldLayer;

    private bool useGravityOnStart;

    public InteractableDragAndDrop DragAndDrop { get; private set; }
    public InteractableCluster InteractableCluster { get; private set; }
    public InteractableWearable InteractableWearable { get; private set; }
    public InteractableStorable InteractableStorable { get; private set; }
    public InteractableDisposable InteractableDisposable { get; private set; }
    public InteractableWithCharacter InteractableWithCharacter { get; private set; }

    public InteractableEdible InteractableEdible { get; private set; }
    public InteractableDrinkable InteractableDrinkable { get; private set; }
    public InteractableServing InteractableServing { get; private set; }

    public InteractableContainer interactableContainer { get; private set; }

    public Character InteractableCharacter { get; private set; }

    public void SetBusy(bool isBusy)
    {
        this.isBusy = isBusy;
    }

    public bool GetBusy()
    {
        return isBusy;
    }

    /// <summary>
    /// Recursively puts a view and its descendants on layer 31. A child that is itself an
    /// Interactable is handled through its View rather than its own root object.
    /// </summary>
    public void SetViewLayerOnTop(GameObject obj)
    {
        obj.layer = 31; //View top on

        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Interactable interactable = obj.transform.GetChild(i).GetComponent<Interactable>();

            if (interactable != null)
            {
                SetViewLayerOnTop(interactable.View);
            }
            else
            {
                obj.transform.GetChild(i).gameObject.layer = 31;
                SetViewLayerOnTop(obj.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Restores the layer saved from View in Awake. A nested Interactable restores through its own
    /// method with its own saved layer.
    /// </summary>
    public void SetViewLayerOriginal(GameObject obj)
    {
        obj.layer = oldLayer;

        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Interactable interactable = obj.transform.GetChild(i).GetComponent<Interactable>();

            if (interactable != null)
            {
                interactable.SetViewLayerOriginal(interactable.View);
            }
            else
            {
                obj.transform.GetChild(i).gameObject.layer = oldLayer;
                SetViewLayerOriginal(obj.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Die kills tweens and hides the object. It is reactivated at once so the View can shrink to
    /// zero over 0.2 s before Respawn, and the busy flag stays set throughout.
    /// </summary>
    public void DieAndRespawn()
    {
        Die();

        gameObject.SetActive(true);

        View.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() => Respawn());
    }

    public void Die()
    {
        SetBusy(true);

        Rigidbody.isKinematic = true;
        Rigidbody.velocity = Vector3.zero;
        // As a trigger, the surface collider stops blocking other bodies while dead.
        SurfaceCollider.isTrigger = true;

        DOTween.Kill(transform);
        DOTween.Kill(View.transform);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Works like Respawn without animation: the initial view scale is restored directly, and
    /// physics and the busy flag are reset at once.
    /// </summary>
    public void RespawnImmediately()
    {
        gameObject.SetActive(true);

        transform.position = DragAndDrop.GetInitialPosition();

        View.transform.localRotation = Quaternion.Euler(DragAndDrop.GetViewInitialRotation());
        View.transform.localScale = DragAndDrop.GetViewInitialScale();

        Rigidbody.isKinematic = false;
        Rigidbody.useGravity = useGravityOnStart;
        SurfaceCollider.isTrigger = false;

        SetBusy(false);
    }

    /// <summary>
    /// Teleports to the initial position, hides the View at a squashed (0.4, 0.8, 0.4) scale and
    /// grows it to one with an elastic ease over 0.5 s after a random 0–0.5 s delay. The View
    /// reappears only when the tween starts, and physics returns in AfterRespawn.
    /// </summary>
    public void Respawn()
    {
        gameObject.SetActive(true);

        transform.position = DragAndDrop.GetInitialPosition();

        View.transform.localRotation = Quaternion.Euler(DragAndDrop.GetViewInitialRotation());

        DOTween.Kill(View.transform);

        View.SetActive(false);
        View.transform.localScale = new Vector3(0.4f, 0.8f, 0.4f);

        View.transform.DOScale(Vector3.one, 0.5f)
            .SetEase(Ease.OutElastic)
            .SetDelay(UnityEngine.Random.Range(0, 0.5f))
            .OnStart(() =>
            {
                View.SetActive(true);
            })
            .OnComplete(() => AfterRespawn());
    }

    private void AfterRespawn()
    {
        Rigidbody.isKinematic = false;
        Rigidbody.useGravity = useGravityOnStart;
        SurfaceCollider.isTrigger = false;

        SetBusy(false);
    }

    /// <summary>
    /// Optional behaviours resolve to null when absent. DragAndDrop is looked up on the
    /// TouchCollider's object, not on this one.
    /// </summary>
    void Awake()
    {
        oldLayer = View.layer;

        InteractableCluster = GetComponent<InteractableCluster>();
        InteractableWearable = GetComponent<InteractableWearable>();
        InteractableStorable = GetComponent<InteractableStorable>();
        InteractableDisposable = GetComponent<InteractableDisposable>();
        InteractableWithCharacter = GetComponent<InteractableWithCharacter>();

        InteractableEdible = GetComponent<InteractableEdible>();
        InteractableDrinkable = GetComponent<InteractableDrinkable>();
        InteractableServing = GetComponent<InteractableServing>();

        interactableContainer = GetComponent<InteractableContainer>();

        InteractableCharacter = GetComponent<Character>();

        DragAndDrop = TouchCollider.GetComponent<InteractableDragAndDrop>();
    }

    /// <summary>
    /// Gravity is recorded in Start so the respawn methods can restore it after other code has
    /// changed it.
    /// </summary>
    void Start()
    {
        useGravityOnStart = Rigidbody.useGravity;
    }
}
