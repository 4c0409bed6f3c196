/*
 * Stores the player character at index 0 in this graph's blackboard variable suspectedCharacter,
 * then always succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
namespace NodeCanvas.Tasks.Actions
{
	[Name("Set Player As Suspect")]
	[Category("PartyHard2/Emergencies")]
	public class SetPlayerAsSuspect : ActionTask
	{
		protected override void OnExecute()
		{
			blackboard.SetValue("suspectedCharacter", EpisodeController.instance.characters.GetPlayerCharacter(0));
			EndAction(true);
		}
	}
}
