/*
 * A condition that is true when targetNode is set and its nodeType equals tag. A null node gives
 * false.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Node Has Type")]
[Category("PartyHard2")]
public class NodeHasTag : ConditionTask<GraphOwner>
{
    public BBParameter<LocationNode> targetNode;
    public LocationNodeType tag;
    public BBParameter<string> tagVar = new BBParameter<string>();

    protected override bool OnCheck()
        => targetNode.value != null && targetNode.value.nodeType == tag;
}
