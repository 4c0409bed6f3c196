/*
 * Holds a task's state, its FSM behavior and the TaskExecutant running it; BelongsToActor tells
 * whether that executant's actor is a given live actor.
 */
using NodeCanvas.StateMachines;
using UnityEngine;

public class TaskBase
{
    public string name = "base task";
    public bool exclusive;
    public TaskCompletionState state = TaskCompletionState.PENDING;
    public TaskExecutant executant;
    public FSM behavior;
    public int priority;

    public TaskBase()
    {
    }

    public virtual void Assign(TaskExecutant executant)
    {
        this.executant = executant;
    }

    public bool BelongsToActor(Actor actor)
    {
        // False when the task is unassigned, when actor is null or destroyed (Unity's bool
        // conversion), or when either side is removedFromGame; otherwise it compares GameObjects.
        return !(this.executant == null || !actor || actor.removedFromGame || this.executant.executant.removedFromGame) && this.executant.executant.gameObject == actor.gameObject;
    }
}
