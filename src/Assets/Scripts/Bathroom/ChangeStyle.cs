/*
 * Applies a grooming change (haircut, hair colour or beard) to a character touched by a dragged
 * tool. Hovering over a character starts a one-second timer that applies the change, and leaving
 * cancels it. Releasing on a character applies the change at once if no timer is pending. After a
 * change, or when the character is a cat, any hair dryer or shaver sound on the same object may be
 * stopped and the tool returns to its starting position.
 */
using UnityEngine;
using DG.Tweening;

[System.Flags]
public enum StyleType { Haircut, HairColor, Beard }

public class ChangeStyle : InteractableWithCharacter
{
    public StyleType styleType;

    private HairDryer hairDryer;
    private Shaver shaver;

    private Interactable interactable;
    private Tween changeStyleTween;

    private Character characterToChangeStyle;

    /// <summary>
    /// Only the first character hovered is kept; later hover calls are ignored until
    /// OnDraggingExitCharacter clears the field.
    /// </summary>
    public override void OnDraggingOverCharacter(Character character)
    {
        if (characterToChangeStyle == null)
        {
            characterToChangeStyle = character;
            changeStyleTween = DOTween.Sequence().AppendInterval(1f).AppendCallback(ApplyStyleChange);
        }
    }

    public override void OnDraggingExitCharacter(Character character)
    {
        characterToChangeStyle = null;
        if (changeStyleTween != null)
        {
            changeStyleTween.Kill();
        }
    }

    public override bool OnReleasedOnCharacter(Character character)
    {

        // When a hover timer is pending, the release does not apply the style here and returns
        // false.
        if (characterToChangeStyle == null)
        {
            characterToChangeStyle = character;
            ApplyStyleChange();
            // Cleared again so a later hover can start a fresh timer.
            characterToChangeStyle = null;
            return true;
        }

        characterToChangeStyle = null;
        return false;
    }

    private void ApplyStyleChange()
    {
        // Cats get no change: the tool's sound stops and the tool goes straight back.
        if (characterToChangeStyle.CharacterType == CharacterType.Cat)
        {
            if (hairDryer != null) hairDryer.OnDrop(false);
            if (shaver != null) shaver.OnDrop(false);
            interactable.DragAndDrop.IsDragging = false;
            interactable.DragAndDrop.ReturnToStartingPosition();
            return;
        }

        var particlesPosition = Camera.main.WorldToScreenPoint(characterToChangeStyle.transform.position);

        // Adults get particles 200 screen pixels above the character's origin and others 100. For
        // example, a character at screen y 300 shows particles at 500 if adult and at 400 if not.
        if ((characterToChangeStyle.CharacterType & CharacterType.Any_Adult) > 0)
        {
            particlesPosition.y += 200;
        }
        else
        {
            particlesPosition.y += 100;
        }

        switch (styleType)
        {
            case StyleType.Haircut:
                characterToChangeStyle.GetComponent<CharacterOutfit>().ToggleHairCut(false);
                EffectsController.instance.ShowSuccessParticles(particlesPosition);
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSuccess);

                break;
            case StyleType.HairColor:
                characterToChangeStyle.GetComponent<CharacterOutfit>().ToggleHairColor(false);
                EffectsController.instance.ShowSuccessParticles(particlesPosition);
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSuccess);

                if (hairDryer != null)
                {
                    hairDryer.OnDrop(false);
                }

                break;
            case StyleType.Beard:

                // Only adult males have their beard toggled; for anyone else the shaver still
                // stops and the tool resets, but no particles play. Beard particles sit 50 px
                // lower, so an adult male at screen y 300 gets them at 450.
                if (characterToChangeStyle.CharacterType == CharacterType.Adult_Male)
                {
                    characterToChangeStyle.GetComponent<CharacterOutfit>().ToggleBeard(false);
                    particlesPosition.y -= 50f;
                    EffectsController.instance.ShowSuccessParticles(particlesPosition);
                    GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSuccess);
                }

                if (shaver != null)
                {
                    shaver.OnDrop(false);
                }

                break;
        }

        // Reset the position
        interactable.DragAndDrop.IsDragging = false;
        interactable.DragAndDrop.ReturnToStartingPosition();
    }

    private void Start()
    {
        interactable = GetComponent<Interactable>();
        hairDryer = GetComponent<HairDryer>();
        shaver = GetComponent<Shaver>();
    }

}
