/*
 * Finds the character closest to the agent, other than the agent, that carries the given
 * AllTheTags tag and writes it to saveTo. When none matches, the action fails and saveTo is left
 * unchanged.
 */
using System.Linq;
using Assets.Scripts.CharacterControllers;
using Extensions;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Select nearest Exclusive Character Target")]
    [Category("PartyHard2")]
    public class SelectExclusiveCharacter : ActionTask
    {
        public BBParameter<CharacterBase> saveTo;
        public string exclusiveTag;
        private CharacterBase result;

        protected override void OnExecute()
        {
            // Sorting by distance before FirstOrDefault makes the first match the nearest
            // qualifying character.
            result = EpisodeController.instance.characters.GetAllCharacters()
                .OrderBy(c => UnityEngine.Vector3.Distance(agent.transform.position, c.transform.position))
                .FirstOrDefault( c => c.gameObject != agent.gameObject && AllTheTags.HasTag(c.gameObject,exclusiveTag));

            if (result != null)
            {
                saveTo.value = result;
                EndAction(true);
            }
            else
                EndAction(false);
        }
    }
}
