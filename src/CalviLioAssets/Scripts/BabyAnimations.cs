/*
 * Maps CharacterAnimation values to the baby's Animator states after the base class resets
 * blinking and the sitting flag. Only idle, sleep, eating, surprise and dress are handled. Walk
 * and sit leave the current Animator state as it is, though SIT_DOWN still sets the sitting flag
 * in the base.
 */
using UnityEngine;
using DG.Tweening;


/// <summary>
/// Classe de animações do Bebê
/// </summary>
public class BabyAnimations : CharacterAnimationsBase {



    public override void ShowAnimation(CharacterAnimation animation)
    {
        base.ShowAnimation(animation);

        switch (animation)
        {

            case CharacterAnimation.IDLE:
                animator.Play("Baby Idle", 0);
                break;

            case CharacterAnimation.SLEEP:
                animator.Play("Baby Sleeping", 0);
                break;

            case CharacterAnimation.EATING:
                ShowEating();
                break;

            case CharacterAnimation.SURPRISE:
                ShowSurprise("Baby Surprise");
                break;

            case CharacterAnimation.DRESS:
                ShowWearing("Baby Wearing");
                break;
        }
    }

}
