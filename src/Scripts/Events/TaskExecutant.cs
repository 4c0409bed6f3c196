/*
 * Pairs one Actor with at most one running TaskBase and links the two both ways. StartTask sets
 * the link and hands the task's FSM to the actor's AI, while CompleteTask and CancelTask undo it.
 */
using NodeCanvas.StateMachines;
using UnityEngine;

public class TaskExecutant
{
    public Actor executant;
    public TaskBase currentTask;

    public TaskExecutant(Actor executant)
    {
        this.executant = executant;
    }

    public void StartTask(TaskBase task)
    {
        this.currentTask = task;
        this.currentTask.state = TaskCompletionState.PROGRESS;
        this.currentTask.Assign(this);
        this.executant.ai.SetNewBehavior(task.behavior, false);
    }

    public void CompleteTask()
    {
        if (this.currentTask == null)
        {
            return;
        }
        this.currentTask.state = TaskCompletionState.COMPLETED;
        // Clearing both sides makes BelongsToActor return false for this task afterwards.
        this.currentTask.executant = null;
        this.currentTask = null;
    }

    public void CancelTask()
    {
        Debug.Log("CancelTask"+this.executant.gameObject.name);
        if (this.currentTask != null)
        {
            // A cancelled task goes back to PENDING rather than COMPLETED.
            this.currentTask.state = TaskCompletionState.PENDING;
        }
        this.executant.ai.StopCurrentBehavior();
        this.currentTask = null;
    }

    public string name
    {
        get
        {
            return this.executant.name;
        }
    }

    public bool Available()
    {
        // The executant counts as idle exactly when it holds no task.
        return this.currentTask == null;
    }
}
