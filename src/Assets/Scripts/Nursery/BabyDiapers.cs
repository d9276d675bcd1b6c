/*
 * A draggable diaper that swaps outfits with a baby it is released on. The baby takes this
 * diaper's outfit, the diaper takes the baby's previous one, the matching model is shown, and
 * success particles and sound play. If released on any other character, or dropped without
 * capture, it jumps to the diaper bag and is collected back into its parent cluster. BackToCluster
 * clears the busy flag set for that jump.
 */
using UnityEngine;
using DG.Tweening;

public class BabyDiapers : InteractableWithCharacter, IWhileDragAndDropEvents
{
    public OutfitType outfitType;

    [Header("View")]
    public GameObject Diaper1;
    public GameObject Diaper2;
    public GameObject Diaper3;

    [Header("Diaper Bag Reference")]
    public Transform diaperBag;

    private Interactable interactable;

    public override void OnDraggingOverCharacter(Character character)
    {
    }

    public override void OnDraggingExitCharacter(Character character)
    {
    }

    public void OnDrag()
    {
    }

    public override bool OnReleasedOnCharacter(Character character)
    {
        if (character.CharacterType == CharacterType.Baby)
        {
            // Read before ChangeOutfit so the swap keeps the old outfit. For example, a DIAPER2
            // diaper released on a baby in DIAPER1 leaves the baby in DIAPER2 and this object
            // showing DIAPER1.
            var previousOutfit = character.characterOutfit;
            character.GetComponent<CharacterOutfit>().ChangeOutfit(outfitType);
            outfitType = previousOutfit;


            var particlesPosition = Camera.main.WorldToScreenPoint(character.transform.position);
            EffectsController.instance.ShowSuccessParticles(particlesPosition);
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSuccess);

            // The dress animation and the delayed voice clip play only when the baby is neither
            // lying nor sitting.
            if (!character.isLying && !character.isSitting)
            {
                character.characterAnimation.ShowAnimation(CharacterAnimation.DRESS);
                DOTween.Sequence().AppendInterval(0.5f)
                    .AppendCallback(() => { GameManager.instance.soundKit.PlayClip(SceneSound.instance.BabyChangeClothes,ZenraNia.SoundKitChannel.VOICE_CHANNEL); });
            }

            UpdateView();
            BackToCluster();

            return true;
        }

        // Marked busy for the 0.4-second jump; BackToCluster clears it when the jump completes.
        interactable.SetBusy(true);
        transform.DOJump(diaperBag.position, 1f, 1, 0.4f).OnComplete(BackToCluster);

        return false;
    }

    public void OnDrop(bool isCaptured)
    {
        if (!isCaptured)
        {
            interactable.SetBusy(true);
            transform.DOJump(diaperBag.position, 1f, 1, 0.4f).OnComplete(BackToCluster);
        }
    }

    public void UpdateView()
    {
        // At most one model is active; an outfit other than the three diapers hides all three.
        Diaper1.SetActive(outfitType == OutfitType.DIAPER1);
        Diaper2.SetActive(outfitType == OutfitType.DIAPER2);
        Diaper3.SetActive(outfitType == OutfitType.DIAPER3);
    }

    private void BackToCluster()
    {
        interactable.SetBusy(false);
        interactable.InteractableCluster.ParentCluster.CollectInteractableCluster(interactable.InteractableCluster, false);
    }

    void Start()
    {
        interactable = GetComponent<Interactable>();
        UpdateView();
    }
}
