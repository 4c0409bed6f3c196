/*
 * Turns the blackboard's suspect and dead body into a police report published with the agent's
 * actor. Both entries are cleared first so a later report starts empty, and the task then
 * succeeds.
 */
using Assets.Scripts.Entities;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Create Police Report")]
[Category("PartyHard2/Cop")]

public class CreatePoliceReport : ActionTask {

    protected override void OnExecute()
    {

        CharacterBase suspect = blackboard.GetValue<CharacterBase>("suspectedCharacter");
        CharacterBase curdeadBody = blackboard.GetValue<CharacterBase>("deadBody");
        
        // Both values are already held in locals, so clearing the blackboard here does not empty
        // the message.
        blackboard.SetValue("suspectedCharacter", null);
        blackboard.SetValue("deadBody", null);

        Debug.Log("CreatePoliceReport0"+agent.gameObject);

        Messenger.episode.Publish(new PoliceReportMessage(EpisodeControllerCharacters.GetActor(agent.gameObject), curdeadBody, suspect, true));
        Debug.Log("CreatePoliceReport1" + agent.gameObject);

        EndAction(true);
        
    }
}
