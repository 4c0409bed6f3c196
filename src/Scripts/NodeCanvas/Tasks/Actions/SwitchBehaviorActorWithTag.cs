/*
 * Switches living characters to a given FSM behavior, either all characters or only those with a
 * tag. Dead candidates and those tagged SPECIAL are dropped, and the rest pass through Shuffle. A
 * positive count limits how many are switched. A null behavior fails the action before anything
 * changes.
 */
using Assets.Scripts.Characters;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using NodeCanvas.Tasks.Conditions;
using Extensions;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Switch Behavior For Characters")]
    [Category("PartyHard2/AI")]
    public class SwitchBehaviorForCharactersWithTag : ActionTask
    {
        public BBParameter<string> tag;

        public int count = 0;

        public BBParameter<NodeCanvas.StateMachines.FSM> behavior;

        public bool reset;

        private int counter;

        protected override void OnExecute()
        {
            this.counter = 0;
            if (behavior.isNull)
            {
                EndAction(false);
                return;
            }

            IEnumerable<CharacterBase> allCharactersWithTag = null;

            // A null tag parameter means every character in the episode is considered.
            if (!tag.isNull)
            {
                allCharactersWithTag = EpisodeController.instance.characters.GetAllCharactersWithTag(tag.value);
            }
            else
            {
                allCharactersWithTag = EpisodeController.instance.characters.GetAllCharacters();
            }

            allCharactersWithTag = allCharactersWithTag.Where((CharacterBase c) =>
            {
                        // Each candidate must carry a CharacterHealth component for this check.
                        return !c.gameObject.GetComponent<CharacterHealth>().IsDead()
                               && !c.gameObject.HasTag("SPECIAL");
            }).Shuffle();

            // With 10 eligible characters, count 3 switches three of them in Shuffle's order;
            // count 0 or less switches all ten.
            if (count > 0)
            {
                allCharactersWithTag = allCharactersWithTag.Take(count);
            }

            foreach (var item in allCharactersWithTag)
            {
                if (item != null)
                {
                    item.GetComponent<ActorAi>().SetNewBehavior(behavior.value, reset);
                }
            }
            EndAction(true);
        }
    }
}
