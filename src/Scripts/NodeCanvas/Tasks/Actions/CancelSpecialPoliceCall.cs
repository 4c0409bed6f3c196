    /*
     * Clears the episode's police call event flag and ends at once, with no condition under which
     * it can fail.
     */
    using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Characters")]
    [Name("Cancel Special PoliceCall")]
    public class CancelSpecialPoliceCall : ActionTask
    {


        protected override void OnExecute()
        {
            EpisodeController.instance.events.policeCall = false;
            EndAction();
        }
    }
}
