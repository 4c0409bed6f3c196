/*
 * A condition that returns the liftable flag of the character's Liftable component. OnInit caches
 * the component and returns a message if it is missing. The character is read only at init, so
 * later changes to the parameter are not followed.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Character Liftable")]
[Category("PartyHard2")]
public class TargetLiftable : ConditionTask<GraphOwner>
{
    public BBParameter<CharacterBase> character;

    private Liftable characterLiftable;

    protected override string OnInit()
    {
        characterLiftable = character.value.gameObject.GetComponent<Liftable>();
        if (characterLiftable == null)
            return "Liftable is missing on " + character.value.gameObject.name;

        return null;
    }

    protected override bool OnCheck() => characterLiftable.liftable;
}
