/*
 * Removes an AllTheTags tag from a character and then ends in success.
 */
using NodeCanvas.Framework;
using UnityEngine;
using ParadoxNotion;
using ParadoxNotion.Design;
using Assets.Scripts;
using Assets.Scripts.CharacterControllers;
using Assets.Scripts.Locations;
using PigeonCoopToolkit.AllTheTags.Internal;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Remove Tag From Character")]
    [Category("PartyHard2/Tags")]
    public class RemoveTag : ActionTask
    {
        public BBParameter<CharacterBase> target;
        public BBParameter<string> tag;

        protected override void OnExecute()
        {
            // An empty target parameter falls back to the agent itself, so one node can clear a
            // tag either on its own owner or on another character.
            if (target.value == null)
            {
                AllTheTags.RemoveTag(agent.gameObject, tag.value);
            }
            else
            {
                AllTheTags.RemoveTag(target.value.gameObject, tag.value);
            }
            EndAction(true);
        }
    }
}
