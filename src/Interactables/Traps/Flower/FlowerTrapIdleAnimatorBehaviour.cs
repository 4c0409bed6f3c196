/*
 * Marks the flower trap IDLE whenever the animator enters this state, so the trap accepts targets
 * again.
 */
using UnityEngine;

namespace Interactables.Traps.Flower
{
	public class FlowerTrapIdleAnimatorBehaviour : StateMachineBehaviour
	{
		override public void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
		{
			animator.GetComponent<FlowerTrapInteractable>().SetState(FlowerTrapInteractable.State.IDLE);
		}
	}
}
