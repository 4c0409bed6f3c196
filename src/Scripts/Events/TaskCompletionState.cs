/// <summary>
/// Three states with values 0 to 2: pending, in progress, completed.
/// </summary>
public enum TaskCompletionState
{
    PENDING,
    PROGRESS,
    COMPLETED
}
