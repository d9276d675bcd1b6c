/*
 * Maps each shared CharacterAnimation value to the adult's Animator states after the base class
 * has reset blinking and the sitting flag. Idle, walk, sit and sleep play a state directly on
 * layer 0. Eating, surprise and dress go through the base class's timed helpers. Any other value
 * plays nothing new.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Classe de Animações do Adulto
/// </summary>
public class AdultAnimations : CharacterAnimationsBase {

    public override void ShowAnimation(CharacterAnimation animation)
    {
        base.ShowAnimation(animation);

        switch (animation)
        {

            case CharacterAnimation.IDLE:
                animator.Play("Adult Idle", 0);

                break;

            case CharacterAnimation.WALK:
                animator.Play("Adult Walking", 0);
                break;

            case CharacterAnimation.EATING:
                ShowEating();
                break;

            case CharacterAnimation.SIT_DOWN:
                animator.Play("Adult Idle Sit", 0);
                break;

            case CharacterAnimation.SLEEP:
                animator.Play("Adult Sleeping", 0);
                break;

            case CharacterAnimation.SURPRISE:
                ShowSurprise("Adult Surprise");
                break;

            case CharacterAnimation.DRESS:
                ShowWearing("Adult Wearing");
                break;
        }
    }
}
