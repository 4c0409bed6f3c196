/*
 * Picks one random character and stores it under intoVar. The object with the PlayerCharacter
 * Unity tag and the agent are excluded, and the candidates can be limited by tag, radius and
 * sight. When none qualify, the variable keeps its previous value and the action still succeeds.
 */
using Assets.Scripts;
using Assets.Scripts.CharacterControllers;
using Extensions;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Select One Character")]
    [Category("PartyHard2")]
    public class SelectOneCharacter : ActionTask
    {
        public BBParameter<string> tag;
        public float radius;
        public bool canSee;
        public bool clearPrew;
        public string intoVar = "dynamicCharacterList";

        protected override void OnExecute()
        {
            IEnumerable<CharacterBase> characters;

            if (!tag.isNull)
            {
                characters = EpisodeController.instance.characters.GetAllCharactersWithTag(tag.value);
            }
            else
            {
                characters = EpisodeController.instance.characters.GetAllCharacters();
            }

            characters = characters.Where(t => !t.gameObject.CompareTag("PlayerCharacter") && t.gameObject != agent.gameObject);

            if (radius > 0)
            {
                // A radius of zero or less disables this check; the comparison is strict, so a
                // character exactly at the radius is excluded.
                characters = characters.Where(c => Vector3.Distance(c.transform.position, agent.transform.position) < radius);
            }

            if (canSee)
            {
                // Each remaining candidate is tested against the agent's ActorSensor sight check.
                characters = characters.Where(c => agent.GetComponent<ActorSensor>().CanSeeCharacter(c));
            }
            // Shuffling before FirstOrDefault makes the choice random rather than registry order.
            characters = characters.Shuffle();
            
            CharacterBase character = characters.FirstOrDefault();
            
            if (character != null)
                blackboard.SetValue(intoVar, character);
            EndAction();
        }
    }
}
