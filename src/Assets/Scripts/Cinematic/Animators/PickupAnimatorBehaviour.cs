/*
 * Notifies the parent CharacterCarrier when the animator enters the sub-state machine this
 * behaviour is attached to, and again when it leaves, marking the start and end of a lift.
 */
using UnityEngine;

namespace Characters.Shared.AnimatorBehaviours
{
    public class PickupAnimatorBehaviour : StateMachineBehaviour
    {
        public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
            CharacterCarrier carrier = animator.GetComponentInParent<CharacterCarrier>();
            carrier.OnLiftStarted();
        }

        public override void OnStateMachineExit(Animator animator, int stateMachinePathHash)
        {
            CharacterCarrier carrier = animator.GetComponentInParent<CharacterCarrier>();
            carrier.OnLiftEnded();
        }
    }
}
