/// <summary>
/// Messages about a task: TaskStateMessage carries the acting actor and its TaskProgressState,
/// while FSMEventMessage carries only an event name and hands null to the EpisodeMessage base.
/// </summary>
public enum TaskProgressState
{
    STARTED,
    FINISHED,
    INTERRUPTED
}

public class TaskStateMessage : EpisodeMessage
{
    public Actor Executant { get; private set; }
    public TaskProgressState Content { get; private set; }

    public TaskStateMessage(Actor executant, TaskProgressState content) : base(executant)
    {
        Executant = executant;
        Content = content;
    }
}

public class FSMEventMessage : EpisodeMessage
{
    public string eventName;

    public FSMEventMessage(string eventName) : base(null)
    {
        this.eventName = eventName;
    }
}
