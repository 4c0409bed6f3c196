using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{

    /// <summary>
    /// Tells the agent's ActorReactions component to finish its current reaction; the task itself
    /// calls no EndAction.
    /// </summary>
    [Name("Finish actor reaction")]
    [Category("PartyHard2/Tags")]
    public class FinishActorReactionTask : ActionTask
    {
        protected override void OnExecute()
        {
            agent.GetComponent<ActorReactions>().FinishReaction();
        }
    }

}
