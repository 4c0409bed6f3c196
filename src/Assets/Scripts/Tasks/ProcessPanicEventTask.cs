/*
 * Priority-2 task named PANIC running the ProcessPanicTaskFsm, with no assignment setup.
 */
using NodeCanvas.StateMachines;
using UnityEngine;

public class ProcessPanicEventTask : TaskBase
{

	public ProcessPanicEventTask()
	{
        this.name = "PANIC";
        this.behavior = Resources.Load<FSM>("AI/ProcessPanicTaskFsm");
        this.priority = 2;
    }
}
