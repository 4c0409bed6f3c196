/*
 * Writes a character into a named variable on the target character's blackboard. When no value
 * character is set, it falls back to the agent's own actor.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;
namespace NodeCanvas.Tasks.Actions
{
	[Name("SetTargetParametr")]
	[Category("PartyHard2")]
	public class SetTargetParametr : ActionTask
	{
		public BBParameter<CharacterBase> targetCharacter;
		public BBParameter<CharacterBase> valueCharacter;
		public string valueName;
		protected override void OnExecute()
		{
			if (valueCharacter.value == null)
			{
				// Because the fallback is written through the parameter, the actor stays there for
				// later runs.
				valueCharacter.value = EpisodeControllerCharacters.GetActor(agent.gameObject);
			}

			targetCharacter.value.GetComponent<Blackboard>().SetValue(valueName, valueCharacter.value);
			EndAction(true);
		}
	}
}
