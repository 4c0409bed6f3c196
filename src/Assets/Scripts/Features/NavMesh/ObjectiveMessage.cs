/*
 * Publishes the configured message text as an FSMEventMessage on the episode messenger and
 * succeeds at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Alerts")]
    [Name("Objective Message")]
    public class ObjectiveMessage : ActionTask
    {
        public string message;

        protected override void OnExecute()
        {
            Messenger.episode.Publish<FSMEventMessage>(new FSMEventMessage(message));
            EndAction(true);
        }
    }
}
