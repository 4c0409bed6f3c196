/*
 * Priority-2 task running the ProcessDeadBodyDiscoveryTaskFsm with the given body in deadBody. It
 * shares the CHECK_BODY name with CheckBodyTask, so a check by name cannot tell the two apart.
 */
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;

public class ProcessDeadBodyDiscoveryTask : TaskBase
{

    private CharacterBase body;

    public ProcessDeadBodyDiscoveryTask(CharacterBase body)
    {
        this.name = "CHECK_BODY";
        this.behavior = Resources.Load<FSM>("AI/ProcessDeadBodyDiscoveryTaskFsm");
        this.priority = 2;
        this.body = body;
    }

    public override void Assign(TaskExecutant executant)
    {
        executant.executant.GetComponent<FSMOwner>().blackboard.SetValue("deadBody", this.body);
        base.Assign(executant);
    }
}
