using UnityEngine;

public class SetSurpriseEyes : InteractableWithCharacter
{
    /// <summary>
    /// Here we override the OnReleasedOnCharacter method and calculate if dropping this items on a character should
    /// perform an special action, or just behave like a regular (moving and collected) interactable
    /// NOTE: keep in mind OnDragEndedOverThis() on the CharacterReceiver just became conditional (if (interactable.InteractableWithCharacter != null)
    /// NOTE: if an InteractableWithCharacter should not behave as a normal interactable when dropped over the character and it does an special action then it should always return true to
    /// 	  prevent the base.ReleasedOnCharacter().
    /// NOTE: This could not be integrated on the neew Items class without hard refactoring on other items. This aproach works well for special behaviours like
    /// 	  Hearts / Swipeable items or feeding actions
    /// </summary>
    public override bool OnReleasedOnCharacter(Character character)
    {
        // This always returns false, so a head drop is refused. The item then behaves as a regular
        // interactable.
        return false;
    }

    /// <summary>
    /// Since the gameObject parent of this items should not be moved to the (3?) at a time they evaluate the events are overridden do nothing.
    /// These are just events that are suscribed to what needs to be done and overriden here.
    /// </summary>
    public override void OnDraggingOverCharacter(Character character)
    {
        // Cats and lying or sleeping characters are skipped. Exit uses the same test, so it only
        // resets eyes that this could have changed.
        if (character.CharacterType != CharacterType.Cat && !character.isLying && !character.isSleeping)
        {
            character.characterAnimation.ShowEyesSurprise();
        }
    }

    public override void OnDraggingExitCharacter(Character character)
    {
        if (character.CharacterType != CharacterType.Cat && !character.isLying && !character.isSleeping)
        {
            character.characterAnimation.ShowEyesNormal();
        }
    }
}
