/*
 * Same animated action as PerformAction, but the animating actor comes from an optional target
 * parameter and falls back to the agent when unbound. Voice sounds and the configured sound still
 * use the agent's tag and position. Time added while the actor is lifted is not handled by
 * restarting the timer. Instead the running Timer coroutine re-reads the shared time field after
 * each wait and waits out any increase. OnStop reverses the sit state, stops the animation and
 * reports a player carrier, just as in PerformAction.
 */
using Assets.Scripts.Audio;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using System;
using System.Collections;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2")]
    [Name("Perform Animated Action Target")]
    public class PerformActionTarget : ActionTask
    {
        public BBParameter<CharacterBase> target;
        public BBParameter<CharacterAnimations.ActionAnimationId> action;
        public BBParameter<AudioBank.AudioSample> sound;
        [SliderField(0, 60)] public BBParameter<float> minTime = 15f;
        [SliderField(0, 120)] public BBParameter<float> maxTime = 40f;
        public PlaySoundAt playAt;
        public string animationName = string.Empty;
        public float setFrame;

        private Actor actor;
        private float time;
        private Coroutine timer;
        private Liftable liftable;
        private bool lifted;

        public bool pauseMovement;

        protected override void OnExecute()
        {
            // An unbound target means the agent. A bound target holding no character gives a null
            // actor and a failure.
            if (target.isNone)
            {
                actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
            }
            else
            {
                actor = target.value != null ? EpisodeControllerCharacters.GetActor(target.value.gameObject) : null;
            }

            if (actor == null)
            {
                EndAction(false);
            }
            else
            {
                liftable = actor.GetComponent<Liftable>();
                // The resolved actor must have a Liftable component, because it is used here, in
                // OnUpdate and in AttackPossibleLifter.
                lifted = liftable.lifted;

                // With the default sliders this is a random float between 15 and 40 seconds.
                time = UnityEngine.Random.Range(minTime.value, maxTime.value);
                timer = StartCoroutine(Timer(time));
                // Precedence: name plus a non-zero frame, then name alone, then the enum action.
                if (animationName != string.Empty && setFrame != 0)
                {
                    actor.animations.StartActionFrame(animationName, setFrame);
                }
                else if (animationName != string.Empty)
                {
                    actor.animations.StartActionByName(animationName);
                }
                else
                {
                    actor.animations.StartAction(action.value);
                }

                // Sleeping state: the sensor is disabled and the sleep sign shown, and OnStop
                // reverses both.
                if (action.value == CharacterAnimations.ActionAnimationId.SIT)
                {
                    actor.ai.sensorInactive = true;
                    actor.hud.ShowSleepSign();
                }

                // The tag check and the one-shot use the agent, not the target actor.
                if (action.value == CharacterAnimations.ActionAnimationId.DANCE && AllTheTags.HasTag(agent.gameObject, "FEMALE"))
                {
                    AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Female_Dancing, agent.gameObject);
                }

                if (action.value == CharacterAnimations.ActionAnimationId.PUKE)
                {
                    if (AllTheTags.HasTag(agent.gameObject, "FEMALE"))
                    {
                        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Female_Vomit, agent.gameObject);
                    }
                    else
                    {
                        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Male_Vomit, agent.gameObject);
                    }
                }
            }

            if (playAt == PlaySoundAt.START)
            {
                PlaySound();
            }
        }

        protected override void OnStop()
        {
            if (timer != null)
            {
                StopCoroutine(timer);
            }

            if (actor != null)
            {
                AttackPossibleLifter();
                actor.animations.StopAction(action.value);

                if (action.value == CharacterAnimations.ActionAnimationId.SIT)
                {
                    actor.ai.sensorInactive = false;
                    actor.hud.HideSleepSign();
                }

            }

            if (playAt == PlaySoundAt.END)
            {
                PlaySound();
            }
        }

        private IEnumerator Timer(float delay)
        {
            yield return new WaitForSeconds(delay);
            // Any amount added to time during a wait is waited out as well. Example: delay 20,
            // time raised to 30 meanwhile, so it waits 10 more; if time is raised to 40 during
            // that wait, it waits another 10.
            while (time > delay)
            {
                float extra = time - delay;
                delay = time;
                // delay now tracks the total already waited, so the loop ends once no further
                // increase has arrived.
                yield return new WaitForSeconds(extra);
            }
            EndAction();
        }

        protected override void OnUpdate()
        {
            if (action.value == CharacterAnimations.ActionAnimationId.SIT)
            {
                if (!lifted && liftable.lifted)
                {
                    actor.hud.ShowSleepSign();
                    lifted = true;
                    // Only time grows here; the running Timer picks up the new value after its
                    // current wait.
                    time += Game.context.config.characters.guaranteedLiftedSleepingTime;
                }
                if (lifted && !liftable.lifted)
                {
                    lifted = false;
                }
            }
        }

        private void PlaySound()
        {
            if (sound.value != AudioBank.AudioSample.None)
            {
                AppController.instance.audio.PlayOneShot(sound.value, agent.transform.position);
            }
        }

        private void AttackPossibleLifter()
        {
            // A sitting actor carried by a character tagged PlayerCharacter counts as attacked by
            // that carrier.
            if (action.value == CharacterAnimations.ActionAnimationId.SIT && liftable.ownerCarrier != null && liftable.ownerCarrier.CompareTag("PlayerCharacter"))
            {
                actor.ai.SendAttackedEvent(liftable.ownerCarrier);
            }
        }
    }
}
