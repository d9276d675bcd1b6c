/*
 * Lets the player fill a cat's plate by dragging cat food onto it. Holding the food over an
 * unfilled plate refills it after 0.6 s, and dropping it refills at once. RefillBowl marks the
 * plate full, animates the food item pouring, grows the plate content and then has captureCatPlate
 * start the cat. CatIsEating shrinks the content, and when it finishes it clears isFullOfFood and
 * stops the cat, so the plate takes food again only after a whole meal.
 */
using UnityEngine;
using DG.Tweening;
using ZenraNia;

public class CatPlate_FoodReceiver : MonoBehaviour, IDragAndDropEvents {
    /// <summary>
    /// Set when pouring starts and cleared only by CatFinishedEating, so stopping the cat early
    /// leaves it true.
    /// </summary>
    public bool isFullOfFood { get; private set; }

    public Interactable CatFood;
    public Transform CatPlateContent;
    public GameObject CatFoodParticles;

    public CaptureCat_CatPlate captureCatPlate;
    /// <summary>
    /// Pending hover refill. Kill(false) does not complete it, so its RefillBowl callback never
    /// fires once the food leaves or is dropped.
    /// </summary>
    Tween delayTweener = null;

    Tweener catEating;

    public void OnDraggingOver (Interactable interactable) {
        if (interactable.InteractableType == InteractableType.CAT_FOOD && !isFullOfFood) {
            if (delayTweener != null) {
                delayTweener.Kill(false);
            }

            //Add a small waiting time so the player can see what happens when adding more food to an already merged plate
            delayTweener = DOTween.Sequence().AppendInterval(0.6f).AppendCallback(RefillBowl);
        }
    }

    public void OnDragExit (Interactable interactable) {
        if (delayTweener != null) {
            delayTweener.Kill(false);
        }
    }

    public bool OnDragEndedOverThis (Interactable interactable) {
        if (interactable.InteractableType == InteractableType.CAT_FOOD && !isFullOfFood) {
            if (delayTweener != null) {
                delayTweener.Kill(false);
            }

            RefillBowl();
            return true;
        }

        return false;
    }

    public void CatIsEating () {
        if (catEating != null) {
            catEating.Kill();
        }
        // Duration scales with the current height. A full plate (y = 1) takes 4 s to reach y 0.2,
        // and one resumed at y 0.6 takes 2.4 s.
        catEating = CatPlateContent.DOScale(new Vector3(0.5f, 0.2f, 0.5f), CatPlateContent.localScale.y * 4).OnComplete(CatFinishedEating);
        Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.CharacterEating, SoundKitChannel.VOICE_CHANNEL);
    }

    public void CatStopsEating () {
        // Kill() does not complete the tween, so CatFinishedEating is skipped and the plate stays
        // full.
        if (catEating != null) {
            catEating.Kill();
        }
    }

    private void RefillBowl () {
        isFullOfFood = true;

        //Put food on cat bowl
        CatFood.SetBusy(true);
        CatFood.Rigidbody.isKinematic = true;
        CatFood.Rigidbody.useGravity = false;

        // Starts each refill from the same empty size.
        CatPlateContent.localScale = new Vector3(0.3f, 0.2f, 0.3f);

        const float time = 0.2f;

        // With time = 0.2, the food tilts into the pour pose over 0–0.2 s and particles start at
        // 0.2 s. From 1.0 s the view returns over 0.2 s, and physics is restored at 1.2 s.
        CatFood.transform.DOLocalMove(new Vector3(4.29f, 0, 1.27f), time);
        CatFood.View.transform.DOLocalRotate(new Vector3(0, 0, -50), time).OnComplete(() => CatFoodParticles.SetActive(true));
        CatFood.View.transform.DOLocalMove(new Vector3(-1.14f, 0.37f, -0.638f), time);

        CatFood.View.transform.DOLocalRotate(new Vector3(0, 0, -55), time * 3.5f).SetDelay(time);
        CatFood.View.transform.DOLocalMoveY(0.4f, time * 3.5f).SetDelay(time);
        CatFood.View.transform.DOLocalRotate(new Vector3(0, 80, 0), time).SetDelay(time*5).OnComplete (() => {
            CatFood.SetBusy(false);
            CatFood.Rigidbody.isKinematic = false;
            CatFood.Rigidbody.velocity = Vector3.zero;
            CatFood.BetweenInteractablesCollider.enabled = true;
        });
        CatFood.View.transform.DOLocalMove(Vector3.zero, time).SetDelay(time*5).OnStart(() => CatFoodParticles.SetActive(false));

        // Grows from 0.2 s to 0.7 s, playing the refill sound as growth starts and starting the
        // cat once full.
        CatPlateContent.DOScale(Vector3.one, 0.5f).SetDelay(time).OnComplete(BowlIsRefilled).OnStart(PlayRefillSound);
    }

    private void BowlIsRefilled () {
        //Make the cat eat
        captureCatPlate.StartCatAnimation();
    }

    private void CatFinishedEating () {
        isFullOfFood = false;

        captureCatPlate.StopCatAnimation();
    }

    void PlayRefillSound () {
        Singleton<GameManager>.instance.soundKit.PlayClip(Singleton<SceneSound>.instance.CatFoodRefill, SoundKitChannel.SFX_CHANNEL);
    }

    void Start () {
        isFullOfFood = false;
        CatPlateContent.localScale = new Vector3(0.3f, 0.2f, 0.3f);
    }
}
