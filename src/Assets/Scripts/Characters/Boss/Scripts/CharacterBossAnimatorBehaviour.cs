/*
 * Boss variant of the animator state behaviour that adds a death-type enum and keeps the base
 * OnStateEnter flag handling unchanged.
 */
using UnityEngine;

public class CharacterBossAnimatorBehaviour : CharacterAnimatorBehaviour
{
	public enum BossDeathTypeE
	{
		KnockOut,
		DeathNormal,
		DeathExplode,
		DeathThroat
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
	}
}
