/*
 * Adds a tag either to every living character in a named blackboard list that lacks the SPECIAL
 * tag, or to a single target character. When no target is set, the agent tags itself.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Linq;
using Rewired;
using System.Collections.Generic;

namespace NodeCanvas.Tasks.Actions
{

    [Category("PartyHard2/Tags")]
    [Name("Add Tag To Character")]
    public class AddTag : ActionTask
    {
        public BBParameter<CharacterBase> target;
        public string targetList;
        public BBParameter<string> tag;

        protected override void OnExecute()
        {

            // A non-empty list name takes precedence over the target parameter.
            if (targetList != null&& targetList!=string.Empty)
            {
                var temp = blackboard.GetVariable<List<CharacterBase>>(targetList).value;


                temp = temp.Where(c => !c.gameObject.GetComponent<CharacterHealth>().IsDead() && !AllTheTags.HasTag(c.gameObject,"SPECIAL")).ToList();
                // Fails when filtering leaves nobody, for example when every listed character is
                // dead or tagged SPECIAL.
                if (temp.Count == 0)
                {
                    EndAction(false);
                    return;
                }
                foreach (var c in temp)
                {
                    AllTheTags.AddTag(c.gameObject,tag.value);
                }
            }
            else
            {
                // With no target the agent itself gets the tag, and the task ends here.
                if (target.value == null)
                {
                    AllTheTags.AddTag(agent.gameObject, tag.value);
                    EndAction(true);
                    return;
                }
                AllTheTags.AddTag(target.value.gameObject, tag.value);
            }

            EndAction(true);
        }
    }
}
