// A location node that belongs to an object (a boom box, a big screen, a bike): the owner registers it with the
// location while it is active and unregisters it after, so it does not register itself on Start.
public class TemporalLocationNode : LocationNode
{
    /// <summary>
    /// Does not call base.Init; it only clears currentOwner.
    /// </summary>
    protected override void Init()
    {
        currentOwner = null;
    }
}
