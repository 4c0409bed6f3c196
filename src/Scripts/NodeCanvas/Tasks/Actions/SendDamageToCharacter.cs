/*
 * Deals count points of physical damage (default 5) to the attack target's health. The action
 * fails when no target is set and succeeds right after the damage call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;
namespace NodeCanvas.Tasks.Actions
{
	[Name("Send Damage To Character")]
	[Category("PartyHard2/Character")]
	public class SendDamageToCharacter : ActionTask
	{
		public BBParameter<CharacterBase> attackTarget;
		public int count = 5;

        protected override void OnExecute()
		{
			if (attackTarget.isNull)
			{
                EndAction(false);
				return;
			}
			attackTarget.value.health.ReceiveDamage(count, DamageType.PHYSICAL, false, string.Empty);
			EndAction(true);
		}
	}
}
