/*
 * Searches the agent and its descendants for a Drawer whose GameObject name exactly equals Name,
 * stores the first match in target, and succeeds only if a match exists.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Find Drawer In Child")]
    [Category("PartyHard2/Decals")]
    public class FindDrawerByName : ActionTask
    {
        public string Name;


        public BBParameter<Drawer> target;

        protected override void OnExecute()
        {
            // Cleared first so a Drawer left from an earlier run cannot make this run succeed.
            target.value = null;

            Drawer[] drawersList = agent.gameObject.GetComponentsInChildren<Drawer>();
            Debug.Log("drawersList: " + drawersList.Length);
            foreach(Drawer drawer in drawersList)
            {
                if(drawer.gameObject.name == Name)
                {
                    target.value = drawer;
                    break;
                }
            }

            EndAction(target.value != null);
        }
    }
}
