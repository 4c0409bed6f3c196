/*
 * Plays or stops one audio sample through the app-wide audio service, then finishes successfully
 * in the same frame. With a bound target transform it either fires a one-shot at the target's
 * position or, when the one-shot flag is off, starts or stops the sample on the target's game
 * object. With no target it plays a one-shot on the agent.
 */
using Assets.Scripts.Audio;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Sound")]
    [Name("Play Game Sound")]
    public class PlayGameSound : ActionTask
    {
        public enum PlayActionE
        {
            Play,
            Stop
        }

        public AudioBank.AudioSample sound;
        public bool useTrasformForOneShot;
        /// <summary>
        /// Only read in the non-one-shot branch with a bound target; the one-shot and no-target
        /// paths always play.
        /// </summary>
        public BBParameter<PlayActionE> actionType;
        public BBParameter<Transform> target;

        protected override void OnExecute()
        {
            // The first check covers a missing parameter wrapper and the second an unassigned
            // Transform; either one sends control to the agent fallback below.
            if (target != null && target.value != null)
            {
                if (useTrasformForOneShot)
                {
                    AppController.instance.audio.PlayOneShot(sound, target.value.position);
                }
                else
                {
                    if (actionType.value == PlayActionE.Play)
                    {
                        AppController.instance.audio.Play(target.value.gameObject, sound, true);
                    }

                    if (actionType.value == PlayActionE.Stop)
                    {
                        // FMOD's IMMEDIATE stop mode cuts the sound at once instead of letting it
                        // fade out.
                        AppController.instance.audio.Stop(target.value.gameObject, sound, FMOD.Studio.STOP_MODE.IMMEDIATE);
                    }
                }
            }
            else
            {
                AppController.instance.audio.PlayOneShot(sound, agent.gameObject);
            }



            EndAction(true);
        }
    }
}
