/*
 * Priority-5 task running the TeleportOverwatchTaskFsm; assignment writes the location node given
 * at construction into the executant's targetLocationNode blackboard variable.
 */
using NodeCanvas.StateMachines;
using UnityEngine;

public class TeleportOverwatchTask : TaskBase
{

    private LocationNode locationNode;

    public TeleportOverwatchTask(LocationNode loc)
    {
        this.behavior = Resources.Load<FSM>("AI/TeleportOverwatchTaskFsm");
        this.priority = 5;

        this.name = "TELEPORT_OVERWATCH";

        this.locationNode = loc;

    }
    
    public override void Assign(TaskExecutant executant)
    {
        executant.executant.GetComponent<FSMOwner>().blackboard.SetValue("targetLocationNode", this.locationNode);
        base.Assign(executant);
    }
}
