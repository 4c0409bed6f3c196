/*
 * Applies a character effect to the given target, or to the agent's own actor when no target is
 * set; it fails only when no effect is supplied.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{

	[Category("PartyHard2/Character")]
    [Name("Apply Effect To Character")]
    public class ApplyCharacterEffect : ActionTask
    {

		public BBParameter<CharacterEffect> drugEffect;
		public BBParameter<CharacterBase> target;

		
		protected override void OnExecute()
		{
            if (drugEffect.value == null) { EndAction(false); return; }
            if (target.value != null)
            {
                // The target path reads the effects component straight from the target, while the
                // agent path goes through the actor lookup.
                target.value.GetComponent<CharacterEffects>().ApplyEffect(drugEffect.value);
            }
            else
            {
                EpisodeControllerCharacters.GetActor(agent.gameObject).effects.ApplyEffect(drugEffect.value);
            }
			EndAction(true);
		}
	}
}
