/*
 * A condition that detects the police event ending. It is true only on a check where the event
 * existed at the previous check (or at init) and is now null. After that it stays false until a
 * new event appears and ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Police Event Ended")]
[Category("PartyHard2")]
public class PoliceEventEnded : ConditionTask<GraphOwner>
{
    bool currentlyInactive;

    protected override string OnInit()
    {
        currentlyInactive = EpisodeController.instance.events.policeEvent == null;
        return null;
    }

    protected override bool OnCheck()
    {
        if (!currentlyInactive)
            return currentlyInactive = EpisodeController.instance.events.policeEvent == null;
        currentlyInactive = EpisodeController.instance.events.policeEvent == null;
        return false;
    }
}
