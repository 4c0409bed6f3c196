/*
 * Writes the character nearest the agent, excluding the agent itself, to the blackboard variable
 * named by targetVariable. It fails when no variable name is configured or no other character
 * exists.
 */
using System.Linq;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Assets.Scripts;
using Assets.Scripts.CharacterControllers;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Select Single Character Target")]
    [Category("PartyHard2")]
    public class SelectSingleCharacterTarget: ActionTask
    {
        public string targetVariable;
        private CharacterBase result;

        protected override void OnExecute()
        {
            // Only null is rejected here; an empty name is passed on to SetValue.
            if (targetVariable == null)
            {
                EndAction(false);
                return;
            }

            // Ordering by distance before FirstOrDefault makes the first non-agent character the
            // nearest one.
            result = EpisodeController.instance.characters.GetAllCharacters()
                .OrderBy(c => Vector3.Distance(agent.transform.position, c.transform.position))
                .FirstOrDefault(c => c.gameObject != agent.gameObject);


            if (result != null)
            {
                blackboard.SetValue<CharacterBase>(targetVariable, result.gameObject.GetComponent<CharacterBase>());
                EndAction(true);
            }
            else
                EndAction(false);
        }

    }
}
