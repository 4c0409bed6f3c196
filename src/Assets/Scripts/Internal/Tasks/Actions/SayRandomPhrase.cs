/*
 * Makes a character show one randomly chosen localized phrase in its HUD, with a set probability,
 * and plays a male or female talking sound. A missed chance roll ends in success with nothing
 * said. An empty phrase list or a missing speaker ends in failure.
 */
using Assets.Scripts.CharacterControllers;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Audio;
using PigeonCoopToolkit.AllTheTags.Internal;
using Ui;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Say Random Phrase")]
    [Category("PartyHard2")]
    public class SayRandomPhrase : ActionTask
    {
        public BBParameter<CharacterBase> speaker;
        public List<string> phrases;
        private CharacterBase character;
        [SliderField(0,1)]
        public float chance = 1f;

        protected override void OnExecute()
        {

            // Random.value lies in 0..1 inclusive, so chance 1 always passes; with chance 0.3
            // roughly 70% of runs end here without speaking.
            if (Random.value > chance)
            {
                EndAction();
                return;
            }

            if (speaker.isNull || speaker.isNone)
            {
                character = agent.gameObject.GetComponent<CharacterBase>();
            }
            else
            {
                character = speaker.value.gameObject.GetComponent<CharacterBase>();
            }
            if (phrases == null || phrases.Count == 0 || character == null)
            {
                EndAction(false);
                return;
            }

            character.hud.HideText();
            // Each phrase is a localization key, trimmed before lookup in the FSM category; any
            // text already shown is hidden first so the new line replaces it.
            character.hud.Say(LocalizationStrings.Get(phrases[Random.Range(0, phrases.Count)].Trim(), LocalizationStrings.Category_FSM));

            // The sound depends on whether the speaker has the MALE tag; any other speaker gets
            // the female sample.
            if (AllTheTags.HasTag(character.gameObject, "MALE"))
            {
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Male_Talking, agent.gameObject);
            }
            else
            {
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Female_Talking, agent.gameObject);
            }

            EndAction(true);
        }
    }
}
