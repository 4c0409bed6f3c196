/*
 * Same assignment as the other backup tasks, but with the BackupCopTaskFsm at priority 0, so in
 * TaskManager any higher-priority task can take the executant away from it.
 */
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;

public class BackupCopChasePlayerTask : TaskBase
{
    private CharacterBase backupTargetCop;

    public BackupCopChasePlayerTask(Actor cop)
    {
        this.behavior = Resources.Load<FSM>("AI/BackupCopTaskFsm");
        this.priority = 0;

        this.name = "BACKUP_COP";

        this.backupTargetCop = cop;
    }

    public override void Assign(TaskExecutant executant)
    {
        if (executant.executant.GetComponent<FSMOwner>().blackboard.GetVariable("backupCop") == null)
        {
            executant.executant.GetComponent<FSMOwner>().blackboard.AddVariable("backupCop", typeof(CharacterBase));
        }

        executant.executant.GetComponent<FSMOwner>().blackboard.SetValue("backupCop", backupTargetCop);

        // Reads the suspect from the backed-up cop's own Blackboard component, so both cops share
        // one target.
        executant.executant.GetComponent<FSMOwner>().blackboard.SetValue
            (
                "suspectedCharacter",
                 backupTargetCop.GetComponent<Blackboard>().GetValue<CharacterBase>("suspectedCharacter")
            );

        base.Assign(executant);
    }
}
