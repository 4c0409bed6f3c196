/*
 * Priority-1 task running the CheckTerritoryTaskFsm, with no blackboard setup on assignment.
 */
using NodeCanvas.StateMachines;
using UnityEngine;

public class CheckTerritoryTask : TaskBase {
	
	public CheckTerritoryTask()
	{
        this.behavior = Resources.Load<FSM>("AI/CheckTerritoryTaskFsm");
        this.priority = 1;

        this.name = "CHECK_TERRITORY";
    }
}
