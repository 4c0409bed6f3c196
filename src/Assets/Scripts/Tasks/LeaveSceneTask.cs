/*
 * Priority-0 task running the GoBackToTransportTaskFsm; TaskManager assigns it when no pending
 * task remains.
 */
using NodeCanvas.StateMachines;
using UnityEngine;

public class LeaveSceneTask : TaskBase {

    public LeaveSceneTask () {
        this.behavior = Resources.Load<FSM>("AI/GoBackToTransportTaskFsm");
        this.priority = 0;

        this.name = "LEAVE_SCENE";
    }
}
