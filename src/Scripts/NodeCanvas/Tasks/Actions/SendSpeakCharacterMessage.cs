/*
 * Publishes a speak-with-character message on the episode messenger, carrying the actor found for
 * the agent's game object, then ends the action at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Conditions;
[Name("Send Speak Character Message")]
[Category("PartyHard2/Alerts")]
public class SendSpeakCharacterMessage : ActionTask
{
    protected override void OnExecute()
    {
        Actor character = EpisodeControllerCharacters.GetActor(agent.gameObject);
        Messenger.@episode.Publish(new SpeakWithCharMessage(character));
        EndAction();
    }
}
