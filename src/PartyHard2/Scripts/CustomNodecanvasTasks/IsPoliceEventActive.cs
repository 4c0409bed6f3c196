/*
 * A condition that is true when a police event object exists or the episode's policeCall flag is
 * set.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Is Police Event Active")]
[Category("PartyHard2")]
public class IsPoliceEventActive : ConditionTask<GraphOwner>
{
    protected override bool OnCheck()
    {
        return EpisodeController.instance.events.policeEvent != null || EpisodeController.instance.events.policeCall;
    }
}
