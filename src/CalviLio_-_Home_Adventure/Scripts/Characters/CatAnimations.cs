/*
 * Maps each CharacterAnimation value to the cat's Animator state on layer 0, after the base class
 * has handled the request. Surprise goes through the base ShowSurprise helper rather than a direct
 * Play, and unlisted values get only the base handling.
 */
using UnityEngine;

public class CatAnimations : CharacterAnimationsBase 
{
	public override void ShowAnimation(CharacterAnimation animation)
    {
        base.ShowAnimation(animation);

        switch (animation)
        {
            case CharacterAnimation.IDLE :
                animator.Play("Cat Idle", 0);
                break;
            case CharacterAnimation.SLEEP:
                animator.Play("Cat Sleeping", 0);
                break;
            case CharacterAnimation.SIT_DOWN:
                animator.Play("Cat Idle Sit", 0);
                break;
            case CharacterAnimation.EATING:
                animator.Play("Cat Eating", 0);
                break;
            case CharacterAnimation.SURPRISE:
                ShowSurprise("Cat Surprise");
                break;
        }
    }
}
