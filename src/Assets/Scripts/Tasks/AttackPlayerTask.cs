/*
 * Priority-4 task running the AttackPlayerTaskFsm; on assignment it sets the executant's
 * suspectedCharacter to player character 0, then runs the base assignment.
 */
using NodeCanvas.StateMachines;
using UnityEngine;

public class AttackPlayerTask : TaskBase
{

	public AttackPlayerTask()
	{
        this.behavior = Resources.Load<FSM>("AI/AttackPlayerTaskFsm");
        this.priority = 4;

        this.name = "ATTACK_PLAYER";
    }
	
	public override void Assign(TaskExecutant executant)
	{
        executant.executant.GetComponent<FSMOwner>().blackboard.SetValue("suspectedCharacter", EpisodeController.instance.characters.GetPlayerCharacter(0));
        base.Assign(executant);
    }
}
