/*
 * Asks a location-node group for a node, stores it in a blackboard variable and succeeds only when
 * a node came back. When lockByActor is set, the agent's actor is passed to the group; otherwise
 * null is passed.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{

    [Category("PartyHard2/Location Nodes")]
    public class LocationNodeGroupGetNode : ActionTask
    {
        [RequiredField]
        [BlackboardOnly]
        public BBParameter<LocationNodeGroup> targetGroup;
        [BlackboardOnly]
        public BBParameter<LocationNode> saveAs;
        public bool lockByActor;

        protected override void OnExecute()
        {
            // targetGroup is a RequiredField, so its value is dereferenced without a check.
            saveAs.value = targetGroup.value.GetLocationNodeFromGroup((!lockByActor) ? null : EpisodeControllerCharacters.GetActor(agent.gameObject));
            if (saveAs.isNull)
            {
                EndAction(false);
            }
            else
            {
                EndAction(true);
            }
        }

    }
}
