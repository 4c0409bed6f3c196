/*
 * Looks up a child of the agent's transform by the name in Name, stores the result in child, and
 * succeeds only when one was found.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Find Child By Name")]
    [Category("PartyHard2")]
    public class FindChildByName : ActionTask
    {
        public string Name;

        public BBParameter<UnityEngine.Transform> child;

        protected override void OnExecute()
        {

            child.value = null;
            // With a plain name Transform.Find checks only direct children; a path such as "a/b"
            // goes deeper.
            child.value = agent.transform.Find(Name);
            EndAction(child.value != null);
        }


    }

}
