/*
 * A condition that returns ActorMovement.IsArrived() for the character parameter's object, or for
 * the agent when no character is set. The component is looked up again on every check.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("If Character Arrived")]
[Category("PartyHard2")]
public class TargetArrived : ConditionTask<GraphOwner>
{
    public BBParameter<CharacterBase> character;

    private bool isArrived;

    protected override string OnInit()
    {
        return null;
    }

    bool IsArrived()
   {
        if(character.value != null)
            return character.value.gameObject.GetComponent<ActorMovement>().IsArrived();
       return agent.gameObject.GetComponent<ActorMovement>().IsArrived();
   }

    protected override bool OnCheck()
    {
        return IsArrived();
    }
}
