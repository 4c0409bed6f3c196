/*
 * An actor runs to the POLICE-tagged character and, once close enough, marks the suspect from the
 * blackboard with the SUSPECT tag. With no police present, the actor heads to the first telephone
 * node and looks for police again every second through a coroutine. A dead officer fails the
 * action.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.BaseClasses;
using Assets.Scripts.CharacterControllers;
using Assets.Scripts.Locations;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

[Name("Report Suspect To Officer")]
[Category("PartyHard2/Emergencies")]
public class ReportSuspectToPolice : ActionTask
{
    private Actor actor;
    private CharacterBase police;
    private CharacterBase suspect;

    private Coroutine recheckPolicePresence;
    private bool recheck;

    protected override void OnExecute()
    {
        actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
        if (actor == null)
        {
            EndAction(false);
            return;
        }

        suspect = blackboard.GetValue<CharacterBase>("suspectedCharacter");
        police = EpisodeController.instance.characters.GetCharacterWithTag("POLICE");
    }

    protected override void OnUpdate()
    {
        if (police == null)
        {
            actor.movement.MoveTo(
                Location.current.nodes.GetAllNodesOfType(LocationNodeType.TELEPHONE).FirstOrDefault().transform, ActorMovement.ActorMovementSpeed.FAST_RUN);

            // OnUpdate runs every frame, so the recheck flag lets only one recheck coroutine exist
            // at a time; the coroutine clears it after querying again, and OnStop resets it so an
            // interrupted wait does not block later runs.
            if (!recheck)
            {
                recheckPolicePresence = StartCoroutine(RecheckPolicePresense());
            }
            return;
        }

        if (police.health.IsDead())
        {
            EndAction(false);
            return;
        }

        // The report happens only when the agent is strictly closer than 5 units; until then the
        // move order is repeated each frame toward the officer's current position.
        if (Vector3.Distance(agent.transform.position, police.transform.position) < 5)
        {
            Report();
        }
        else
        {
            actor.movement.MoveTo(police.transform, ActorMovement.ActorMovementSpeed.FAST_RUN);
        }
    }

    private IEnumerator RecheckPolicePresense()
    {
        recheck = true;
        yield return new WaitForSeconds(1);
        police = EpisodeController.instance.characters.GetCharacterWithTag("POLICE");
        recheck = false;
    }

    protected override void OnStop()
    {
        if (recheckPolicePresence != null)
        {
            StopCoroutine(recheckPolicePresence);
        }
        recheck = false;
    }

    private void Report()
    {
        // Police and medic characters are never marked as suspects, and a null suspect still ends
        // in success.
        if (suspect!= null && 
            !AllTheTags.HasTag(suspect.gameObject, "POLICE") && 
            !AllTheTags.HasTag(suspect.gameObject, "MEDIC"))
        {
            AllTheTags.AddTag(suspect.gameObject, "SUSPECT");
        }

        EndAction(true);
    }
}
