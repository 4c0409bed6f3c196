/*
 * Advances a location-node path by asking it for its next node and writing the result to a
 * blackboard variable.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Location Nodes")]
    public class LocationNodePathGetNode : ActionTask
    {

        [RequiredField]
        [BlackboardOnly]
        public BBParameter<LocationNodePath> targetPath;
        [BlackboardOnly]
        public BBParameter<LocationNode> saveAs;

        protected override void OnExecute()
        {
            saveAs.value = targetPath.value.GetNextLocationNode();
            // Succeeds even if the path returns null, unlike the group variant, which fails.
            EndAction(true);
        }

    }

}
