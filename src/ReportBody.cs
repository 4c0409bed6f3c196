/*
 * An actor reports a body or suspect to the police. Execution reads both from the blackboard and
 * shows a phone marker. It then either calls at once, runs toward a cop when a police event is
 * already active, or runs to a random telephone node. Once movement reports arrival, OnUpdate
 * starts the call: a call animation and dial sound, then after two seconds a PoliceReportMessage
 * and cleared blackboard entries. Stopping restores the AI tick, hides the HUD markers and stops
 * both coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Audio;
using Assets.Scripts.BaseClasses;
using Assets.Scripts.CharacterControllers;
using Assets.Scripts.Locations;
using Assets.Scripts.TwitchControllers;
using Assets.Scripts.Ui.Combo;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

[Name("Call Police")]
[Category("PartyHard2/Emergencies")]
public class ReportBody : ActionTask
{
    public bool immediate;

    private Actor actor;

    private Coroutine endCallAnimation;
    private Coroutine reportBodyWithDelay;

    /// <summary>
    /// OnUpdate calls CallCops every frame after arrival; this flag limits the animation, sound and
    /// report coroutine to once per execution and is reset in OnExecute.
    /// </summary>
    private bool called = false;
    private bool prioritizeSuspect = false;

    private CharacterBase body;
    private CharacterBase suspect;

    /// <summary>
    /// Both waits are created once per task instance and reused by each run.
    /// </summary>
    private WaitForSeconds waitReport = new WaitForSeconds(2);

    private WaitForSeconds endCallsWait = new WaitForSeconds(2);

    protected override void OnExecute()
    {
        actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
        if (actor == null)
        {
            EndAction(false);
            return;
        }

        // When a Twitch controller exists, the call is recorded as a CallCops action for the
        // actor's Twitch user.
        if (TwitchController.Instance != null)
            TwitchController.Instance.AddTwitchAction(actor.TwitchUserID,
                TwitchAction.TwitchActionE.CallCops);

        called = false;

        FormPoliceReport();

        if (immediate)
        {
            CallCops();
            return;
        }
        // With an active police event, the actor runs to a cop, waits two seconds and publishes
        // the report with prioritizeSuspect set to true.
        if (EpisodeController.instance.events.policeEvent != null)
        {
            reportBodyWithDelay = StartCoroutine(ReportWithDelay());
        }
        else
        {
            RunToTelephoneSpot();
        }
    }

    private IEnumerator ReportWithDelay()
    {
        var cops = EpisodeController.instance.characters.GetCharactersWithTag("COP");
        CharacterBase cop = null;
        foreach (var character in cops)
        {
            // CompareTag checks the Unity tag of the object, not an AllTheTags tag; the first cop
            // without the DEAD tag is chosen.
            if (!character.CompareTag("DEAD"))
            {
                cop = character;
                break;
            }
        }

        if (cop != null)
        {
            actor.movement.MoveTo(cop.transform, ActorMovement.ActorMovementSpeed.FAST_RUN);
        }

        yield return waitReport;
        prioritizeSuspect = true;

        Messenger.episode.Publish(new PoliceReportMessage(actor, body, suspect, prioritizeSuspect));
        EndAction(true);
    }

    private void RunToTelephoneSpot()
    {
        var list = Location.current.nodes.GetAllNodesOfType(LocationNodeType.TELEPHONE).ToList();
        // The integer Random.Range excludes its upper bound, so every telephone node in the list
        // can be picked.
        var node = list[Random.Range(0, list.Count)];
        actor.movement.MoveTo(node.transform, ActorMovement.ActorMovementSpeed.FAST_RUN);

        // An actor that both saw a suspect action and knew the player forgets the player; CallCops
        // applies the same rule.
        if (actor.ai.sawSuspectAction && actor.ai.knowsPlayer)
        {
            actor.ai.knowsPlayer = false;
        }
    }

    private void CallCops()
    {
        if (actor.ai.sawSuspectAction && actor.ai.knowsPlayer)
        {
            actor.ai.knowsPlayer = false;
        }

        if (called)
            return;
        called = true;
        actor.animations.StartAction(CharacterAnimations.ActionAnimationId.CALL);
        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Dial_Number, Vector3.zero);
        endCallAnimation = StartCoroutine(EndCallAnimation());
    }

    protected override void OnUpdate()
    {
        if (!actor.movement.IsArrived())
            return;
        CallCops();
    }

    protected override void OnStop()
    {
        if (actor != null)
        {
            actor.ai.RestoreDefaultAiTick();
            actor.animations.StopAction(CharacterAnimations.ActionAnimationId.CALL);
            actor.hud.HideAlertAndSightline();
        }

        if (endCallAnimation != null)
        {
            StopCoroutine(endCallAnimation);
        }

        if (reportBodyWithDelay != null)
        {
            StopCoroutine(reportBodyWithDelay);
        }
    }

    private IEnumerator EndCallAnimation()
    {
        yield return endCallsWait;

        // Clearing suspectedCharacter and deadBody after publishing means the next
        // FormPoliceReport reads null for both unless new values are written.
        Messenger.episode.Publish(new PoliceReportMessage(EpisodeControllerCharacters.GetActor(agent.gameObject), body, suspect, prioritizeSuspect));
        blackboard.SetValue("suspectedCharacter", null);
        blackboard.SetValue("deadBody", null);
        EndAction(true);
    }

    private void FormPoliceReport()
    {
        suspect = blackboard.GetValue<CharacterBase>("suspectedCharacter");
        body = blackboard.GetValue<CharacterBase>("deadBody");

        if (body != null)
        {
            ComboUi.instance.BodyFound();
        }

        // The phone marker points at the suspect when one is known, otherwise at the body; with
        // neither, no marker is shown.
        if (suspect == null && body != null)
        {
            actor.hud.ShowPhone(body.gameObject);
        }
        else if (suspect != null)
        {
            actor.hud.ShowPhone(suspect.gameObject);
        }
    }
}
