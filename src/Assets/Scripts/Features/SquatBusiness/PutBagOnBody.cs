/*
 * Marks a character's body as bagged. It tells the animations to show it in a bag, adds the
 * BODY_BAGGED tag and removes REPORTED, then succeeds. It fails when there is no target or the
 * target has no animations.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Emergencies")]
    [Name("Put Body In Bag")]
    public class PutBagOnBody : ActionTask
    {
        public BBParameter<CharacterBase> target;

        protected override void OnExecute()
        {
            if (target.value == null || target.value.animations == null)
            {
                EndAction(false);
                return;
            }

            target.value.animations.MarkInBag();
            AllTheTags.AddTag(target.value.gameObject, "BODY_BAGGED");
            AllTheTags.RemoveTag(target.value.gameObject, "REPORTED");
            EndAction(true);
        }
    }
}
