/*
 * Turns the blackboard's suspected character into a helicopter report. It clears
 * suspectedCharacter and deadBody, publishes the report with the agent's actor and the suspect,
 * and succeeds.
 */
using Assets.Scripts.Entities;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Create Helicopter Report")]
[Category("PartyHard2/Helicopter")]
public class CreateHelicopterReport : ActionTask
{
    protected override void OnExecute()
    {
        Debug.Log("helicopter report created");
        CharacterBase suspect = blackboard.GetValue<CharacterBase>("suspectedCharacter");
        // The suspect is read before the entry is cleared, so it still goes into the published
        // message.
        blackboard.SetValue("suspectedCharacter", null);
        blackboard.SetValue("deadBody", null);

        Messenger.episode.Publish(new HelicopterReportMessage(EpisodeControllerCharacters.GetActor(agent.gameObject), suspect, true));

        EndAction(true);
    }
}
