/*
 * Pauses the agent while its sensor decides whether it recognizes the character stored under
 * tempSuspect on the blackboard. A coroutine calls the sensor's noticing step every frame until
 * the sensor reports back through OnSuspectFound. On success the suspect goes to
 * suspectedCharacter, a sightline is shown, and the camera shows danger for a player. In every
 * outcome tempSuspect is cleared and the action ends successfully. OnStop resumes movement and,
 * unless the suspect was recognized, cancels the sensor's noticing.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2")]
    [Name("Recognize suspect")]
    public class ProcessDiscoveredSuspect : ActionTask
    {
        public float noticeDelay = 1f;

        private Actor actor;
        private CharacterBase suspect;
        private bool suspectFound;
        private bool noticing;
        private Coroutine noticeCor;

        protected override void OnExecute()
        {
            // Reset on each run so OnStop can tell whether this run recognized the suspect.
            suspectFound = false;
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            if (actor == null)
            {
                EndAction(false);
                return;
            }

            suspect = blackboard.GetValue<CharacterBase>("tempSuspect");

            if (suspect == null)
            {
                OnSuspectFound(false);
                return;
            }

            // Paired with the Resume call in OnStop, which runs however the action ends.
            actor.movement.Pause();
            noticeCor = StartCoroutine(NoticeCor());
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (noticeCor != null)
            {
                StopCoroutine(noticeCor);
                noticeCor = null;
            }
            noticing = false;

            // Cancels any noticing the sensor has built up when the action stops early or without
            // recognition.
            if (!suspectFound)
            {
                actor.sensor.CancelCharacterNoticing();
            }
            actor.movement.Resume();
        }

        private IEnumerator NoticeCor()
        {
            noticing = true;
            while (noticing)
            {
                yield return new WaitForEndOfFrame();
                actor.sensor.ProcessCharacterNoticing(suspect, noticeDelay, OnSuspectFound);
            }
        }

        private void OnSuspectFound(bool success)
        {
            noticing = false;
            if (success)
            {
                actor.hud.ShowSightline(suspect.gameObject);
                blackboard.SetValue("suspectedCharacter", suspect);
                suspectFound = true;
                Debug.Log("PRE");
                if (suspect.gameObject.CompareTag("PlayerCharacter"))
                {
                    Debug.Log("POST");
                    EpisodeController.instance.cameras.currentCamera.ShowDanger();
                }
            }
            // Cleared in both outcomes so a later run does not reuse an old suspect.
            blackboard.SetValue("tempSuspect", null);
            EndAction();
        }
    }
}
