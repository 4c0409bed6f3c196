/*
 * Runs when the agent finds a body. It decides whether a suspect is noticed, scares nearby
 * characters and records the suspect. Bodies tagged DEATH_BY_ACCIDENT skip the search, and so does
 * a sensor search that returns no suspect; both finish straight away. With a suspect, a coroutine
 * calls the sensor's noticing step every frame until the sensor calls OnSuspectFound. That
 * callback always scares nearby characters and, on success, stores the suspect and shows warnings
 * when it is the player.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using System;
using System.Collections;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2")]
    [Name("Find suspect around body")]
    public class ProcessDiscoveredBody : ActionTask
    {
        public BBParameter<CharacterBase> body;
        public float noticeDelay = 1f;

        private Actor actor;
        private CharacterBase suspect;
        private Coroutine noticingCoroutine;
        private bool noticing;
        /// <summary>
        /// Noticing delay actually passed to the sensor; it stays 0 unless CheckPlayerDuringAttack
        /// raises it.
        /// </summary>
        private float trueNoticeDelay;

        protected override void OnExecute()
        {
            // Reset on each run so a delay from an earlier player case does not carry over.
            trueNoticeDelay = 0f;
            actor = EpisodeControllerCharacters.GetActor(agent.gameObject);

            if (actor == null)
            {
                EndAction(false);
                return;
            }

            // body.value is dereferenced, so the body parameter must be bound to a character.
            if (PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(body.value.gameObject, "DEATH_BY_ACCIDENT"))
            {
                OnSuspectFound(false);
            }
            else
            {
                suspect = this.actor.sensor.ProcessSuspectSearch(body.value);
                if (suspect == null)
                {
                    OnSuspectFound(false);
                }
                else
                {
                    Debug.Log("suspect is" + suspect.gameObject.name);
                    Debug.Log(suspect);
                    CheckPlayerDuringAttack();
                    noticingCoroutine = StartCoroutine(NoticeCor());
                }
            }
        }

        protected override void OnStop()
        {
            noticing = false;
            if (noticingCoroutine != null)
            {
                StopCoroutine(noticingCoroutine);
                noticingCoroutine = null;
            }
        }

        /// <summary>
        /// The delay applies only to a player suspect whose victim died more than 1.5 seconds ago.
        /// Example: death at 100.0 and now 101.0 gives 1.0, so the delay stays 0; now 102.0 gives
        /// 2.0, so noticeDelay is used. The body must have an Actor, and deathTime must be on the
        /// realtimeSinceStartup clock.
        /// </summary>
        private void CheckPlayerDuringAttack()
        {
            if (suspect.CompareTag("PlayerCharacter"))
            {
                float timedeath = body.value.GetComponent<Actor>().health.deathTime;
                if (Time.realtimeSinceStartup - timedeath > 1.5f)
                {
                    trueNoticeDelay = noticeDelay;
                }
            }
        }

        private IEnumerator NoticeCor()
        {
            noticing = true;

            // The loop ends when OnSuspectFound or OnStop clears noticing.
            while (noticing)
            {
                yield return new WaitForEndOfFrame();

                actor.sensor.ProcessCharacterNoticing(suspect, trueNoticeDelay, new Action<bool>(this.OnSuspectFound));
            }

        }

        private void OnSuspectFound(bool suspectFound)
        {
            noticing = false;
            // Runs for every outcome. The radius is half the sight radius, so 10 gives 5.
            EpisodeController.instance.characters.ScareAllCharactersAroundBody(actor,
                                                                               EpisodeControllerCharacters.GetActor(body.value.gameObject),
                                                                               (actor.sensor.sightRadius * .5f));

            if (suspectFound)
            {
                if (suspect.CompareTag("PlayerCharacter"))
                {
                    actor.hud.ShowSightline(suspect.gameObject);
                }

                // Success is passed on through the suspectedCharacter blackboard value, because
                // the action below ends successfully in every case.
                blackboard.SetValue("suspectedCharacter", suspect);

                if (suspect.CompareTag("PlayerCharacter"))
                {
                    EpisodeController.instance.cameras.currentCamera.ShowDanger();
                }
            }

            EndAction();
        }
    }
}
