/*
 * A condition that is true when a police event exists and its CurrentPoliceAction equals the
 * configured action. Without an event it returns false without comparing.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Is Police Action Equals")]
[Category("PartyHard2")]
public class IsPoliceActionEquals : ConditionTask<GraphOwner>
{
    public BBParameter<PoliceEvent.PoliceActionE> currentPoliceAction;

    protected override bool OnCheck()
    {
        return EpisodeController.instance.events.policeEvent != null &&
            currentPoliceAction.value == EpisodeController.instance.events.policeEvent.CurrentPoliceAction();
    }
}
