/*
 * Hides the character's visuals, collider and marker while the animator is in the state this
 * behaviour is attached to, and restores them on exit, by calling SetVisualsEnabled on the parent
 * CharacterAnimations.
 */
using UnityEngine;

namespace Characters.Shared.AnimatorBehaviours
{
    public class HideAnimatorBehaviour : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
			CharacterAnimations character_anim = animator.GetComponentInParent<CharacterAnimations>();
			character_anim.SetVisualsEnabled(false);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
        {
            CharacterAnimations character_anim = animator.GetComponentInParent<CharacterAnimations>();
            character_anim.SetVisualsEnabled(true);
        }
    }
}
