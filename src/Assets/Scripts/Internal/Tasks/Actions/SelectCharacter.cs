/*
 * Gathers candidate characters, narrows them, and stores either one character or a list under a
 * blackboard variable. Candidates come from the episode registry, optionally by tag. The object
 * with the PlayerCharacter Unity tag and the agent itself are always dropped. Optional tag
 * exclusion, distance and line-of-sight filters follow, then the set is shuffled and optionally
 * capped. Single mode stores one character or leaves the variable untouched; list mode either
 * appends to or replaces a list.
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
    [Name("Select Characters")]
    [Category("PartyHard2")]
    public class SelectCharacter : ActionTask
    {
        public BBParameter<string> tag;
        public BBParameter<string> tagToFilter;
        public int count;
        public float radius;
        public bool canSee;
        public bool single;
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

            // A null or empty exclusion tag skips this filter; otherwise characters carrying that
            // AllTheTags tag are removed.
            if (!tagToFilter.isNull && !string.IsNullOrEmpty(tagToFilter.value))
            {
                characters = characters.Where(t => !AllTheTags.HasTag(t.gameObject, tagToFilter.value));
            }

            // A radius of zero or less disables the distance check; the comparison is strict, so a
            // character exactly at the radius is left out.
            if (radius > 0)
            {
                characters = characters.Where(c => Vector3.Distance(c.transform.position, agent.transform.position) < radius);
            }

            if (canSee)
            {
                characters = characters.Where(c => agent.GetComponent<ActorSensor>().CanSeeCharacter(c));
            }
            characters = characters.Shuffle();
            if (count > 0)
            {
                // A count of zero or less means no cap; with count 3, up to three of the shuffled
                // characters remain.
                characters = characters.Take(count);
            }

            if (single)
            {
                var character = characters.FirstOrDefault();
                if (character != null)
                    blackboard.SetValue(intoVar, character);
                EndAction();
                return;
            }

            bool contains = blackboard.GetVariableNames().Contains(intoVar);
            // The existing list is extended only when the variable exists, clearPrew is off and a
            // list-typed variable is found. Otherwise a new list replaces whatever the variable
            // held. Appending does not check for characters already in the list.
            if (contains && !clearPrew && blackboard.GetVariable<List<CharacterBase>>(intoVar) != null)
            {
                blackboard.GetVariable<List<CharacterBase>>(intoVar).value.AddRange(characters);
            }
            else
            {
                blackboard.SetValue(intoVar, characters.ToList());
            }
            EndAction();
        }
    }
}
