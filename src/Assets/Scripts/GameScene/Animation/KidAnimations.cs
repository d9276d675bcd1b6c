/*
 * Maps each CharacterAnimation value to a kid-specific animator state on layer 0, or to a shared
 * helper for eating, surprise and dressing. Values with no case here get only what the base call
 * did.
 */
using UnityEngine;

public class KidAnimations : CharacterAnimationsBase {

	public override void ShowAnimation(CharacterAnimation animation)
	{
		base.ShowAnimation(animation);

		switch (animation)
		{
		case CharacterAnimation.IDLE:
			animator.Play("Kid Idle", 0);
			break;
			
		case CharacterAnimation.WALK:
			animator.Play("Kid Walking", 0);
			break;

		case CharacterAnimation.EATING:
			ShowEating();
			break;
			
		case CharacterAnimation.SIT_DOWN:
			animator.Play("Kid Idle Sit", 0);
			break;
			
		case CharacterAnimation.SLEEP:
			animator.Play("Kid Sleeping", 0);
			break;

		case CharacterAnimation.SURPRISE:
			ShowSurprise ("Kid Surprise");
			break;

		case CharacterAnimation.ON_TRICYCLE:
			animator.Play ("Kid Trycicle", 0);
			break;

		case CharacterAnimation.DRESS:
			ShowWearing("Kid Wearing");
			break;
		}
	}
}
