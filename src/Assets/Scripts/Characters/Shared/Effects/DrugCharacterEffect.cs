/*
 * A timed effect that tags the owner HIGH_ON_DRUGS while it lasts and removes the tag when it ends
 * or is removed. A duplicate application swaps that tag for DRUG_OVERDOSE. It does not call the
 * base ProcessDuplicate, so the timer keeps counting from the first application.
 */
using PigeonCoopToolkit.AllTheTags.Internal;

public class DrugCharacterEffect : TimedCharacterEffect
{
    private const string DRUG_TAG = "HIGH_ON_DRUGS";

    protected override void OnApply()
    {
        base.OnApply();

        AllTheTags.AddTag(owner.gameObject, DRUG_TAG);
    }

    protected override void OnEnd()
    {
        base.OnEnd();

        AllTheTags.RemoveTag(owner.gameObject, DRUG_TAG);
    }

    protected override void OnRemove()
    {
        base.OnRemove();

        AllTheTags.RemoveTag(owner.gameObject, DRUG_TAG);
    }

    public override void ProcessDuplicate()
    {
        AllTheTags.AddTag(owner.gameObject, "DRUG_OVERDOSE");
        AllTheTags.RemoveTag(owner.gameObject, DRUG_TAG);
    }
}
