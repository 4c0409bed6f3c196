// Stand-in of NodeCanvas behaviour trees: a tree of nodes ticked from its root, decorators, action leaves, and the owner.
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
    public class BehaviourTree : Graph
    {
        public bool repeat = true;

        /// <summary>
        /// NodeCanvas's tree runs its root only once per updateInterval setting; this stub has no
        /// interval and runs the root on every graph update.
        /// </summary>
        protected override void OnGraphUpdate()
        {
            var result = primeNode.Execute(agent, blackboard);
            if (result != Status.Running && !repeat)
            {
                Stop(result == Status.Success);
            }
        }
    }

    public abstract class BTDecorator : Node
    {
        public Connection decoratedConnection;

        public T SetChild<T>(T child) where T : Node
        {
            decoratedConnection = new Connection { targetNode = child };
            return child;
        }

        protected override Status OnExecute(Component agent, IBlackboard blackboard) => decoratedConnection != null ? decoratedConnection.Execute(agent, blackboard) : Status.Optional;

        internal override void Relink(Dictionary<Node, Node> map)
        {
            if (decoratedConnection != null)
            {
                decoratedConnection = new Connection { targetNode = map[decoratedConnection.targetNode] };
            }
        }
    }

    public class ActionNode : Node
    {
        public ActionTask action;
        protected override Status OnExecute(Component agent, IBlackboard blackboard) => action != null ? action.Execute(agent, blackboard) : Status.Optional;

        internal override Node Duplicate()
        {
            var copy = (ActionNode)base.Duplicate();
            copy.action = action != null ? (ActionTask)action.Clone() : null;
            return copy;
        }
    }

    public class BehaviourTreeOwner : GraphOwner<BehaviourTree>
    {
    }
}
