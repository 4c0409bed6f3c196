/*
 * Deals 100 acid damage to the agent's own actor and succeeds immediately, without checking the
 * outcome.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
namespace NodeCanvas.Tasks.Actions
{
	[Category("PartyHard2")]
    [Name("Character Acid Death")]
	public class CharacterAcidDeath : ActionTask
	{
		private Actor actor;
		
		
		protected override void OnExecute()
		{
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
			actor.health.ReceiveDamage(100, DamageType.ACID, false);
			EndAction(true);
		}
	}
}
