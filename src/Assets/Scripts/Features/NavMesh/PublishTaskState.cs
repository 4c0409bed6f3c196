/*
 * Publishes a TaskStateMessage that pairs the agent's Actor component with the configured progress
 * state, then succeeds. GetComponent gives null when the agent has no Actor, and that null is
 * published as is.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category("PartyHard2/Tasks")]
[Name("Publish task state")]
public class PublishTaskState : ActionTask
{
    public TaskProgressState state;

    protected override void OnExecute()
    {
        Messenger.episode.Publish<TaskStateMessage>(new TaskStateMessage(agent.gameObject.GetComponent<Actor>(), state));
        EndAction(true);
    }
}
