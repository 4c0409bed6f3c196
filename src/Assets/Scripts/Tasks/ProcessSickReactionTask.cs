/*
 * Priority-2 task also named PANIC, but running the ProcessSickTaskFsm instead.
 */
using NodeCanvas.StateMachines;
using UnityEngine;

public class ProcessSickReactionTask : TaskBase {

	public ProcessSickReactionTask () {
        this.name = "PANIC";
        this.behavior = Resources.Load<FSM>("AI/ProcessSickTaskFsm");
        this.priority = 2;
    }
}
