/*
 * A condition that returns IsUnconcious() from the character's CharacterHealth. OnInit caches the
 * component and returns a message if it is missing. The character is read only at init.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Character Uncoscious")]
[Category("PartyHard2")]
public class TargetUnconscious : ConditionTask<GraphOwner>
{
    public BBParameter<CharacterBase> character;

    private CharacterHealth characterHealth;

    protected override string OnInit()
    {
        characterHealth = character.value.gameObject.GetComponent<CharacterHealth>();
        if (characterHealth == null)
            return "CharacterHealth is missing on " + character.value.gameObject.name;

        return null;
    }

    protected override bool OnCheck() => characterHealth.IsUnconcious();
}
