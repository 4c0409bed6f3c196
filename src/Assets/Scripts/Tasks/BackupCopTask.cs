/*
 * Priority-5 backup task using the BackupCopTaskFsm. Assignment stores the target cop in the
 * executant's backupCop variable and copies that cop's suspectedCharacter into the executant's
 * blackboard, then runs the base assignment.
 */
using NodeCanvas.StateMachines;
using UnityEngine;

public class BackupCopTask : TaskBase
{

    private CharacterBase backupTargetCop;

    public BackupCopTask(Actor cop)
    {
        this.behavior = Resources.Load<FSM>("AI/BackupCopTaskFsm");
        // At 5, no task in these files outranks it, and TaskManager only preempts for a strictly
        // higher priority.
        this.priority = 5;

        this.name = "BACKUP_COP";

        this.backupTargetCop = cop;
    }
    
    public override void Assign(TaskExecutant executant)
    {
        var target = backupTargetCop;

        if (executant.executant.GetComponent<FSMOwner>().blackboard.GetVariable("backupCop") == null)
        {
            executant.executant.GetComponent<FSMOwner>().blackboard.AddVariable("backupCop", typeof(CharacterBase));
        }

        executant.executant.GetComponent<FSMOwner>().blackboard.SetValue("backupCop", target);
        executant.executant.GetComponent<FSMOwner>().blackboard.SetValue
            (
                "suspectedCharacter",
                backupTargetCop.GetComponent<NodeCanvas.Framework.Blackboard>().GetValue<CharacterBase>("suspectedCharacter")
            );
        base.Assign(executant);
    }
}
