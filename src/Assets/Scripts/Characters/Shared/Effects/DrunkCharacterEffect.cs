/*
 * A timed effect that tags the owner DRUNK while it lasts and removes the tag when it ends or is
 * removed. A duplicate application swaps DRUNK for SICK without restarting the timer, because the
 * base ProcessDuplicate is not called.
 */
using PigeonCoopToolkit.AllTheTags.Internal;

public class DrunkCharacterEffect : TimedCharacterEffect
{
    protected override void OnApply()
    {
        base.OnApply();

        AllTheTags.AddTag(owner.gameObject, "DRUNK");
    }

    protected override void OnEnd()
    {
        base.OnEnd();

        AllTheTags.RemoveTag(owner.gameObject, "DRUNK");
    }

    protected override void OnRemove()
    {
        base.OnRemove();

        AllTheTags.RemoveTag(owner.gameObject, "DRUNK");
    }

    public override void ProcessDuplicate()
    {
        AllTheTags.AddTag(owner.gameObject, "SICK");
        AllTheTags.RemoveTag(owner.gameObject, "DRUNK");
    }
}
