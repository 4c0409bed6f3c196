/*
 * Priority-0 backup task running the BackupBodyTerritoryCopTaskFsm. Assignment writes the cop
 * being backed up into the executant's blackboard and copies that cop's suspectedCharacter, so the
 * helper goes after the same suspect.
 */
using NodeCanvas.StateMachines;
using UnityEngine;

public class BackupBodyTerritoryCopTaskFsm : TaskBase {

    private CharacterBase backupTargetCop;

    public BackupBodyTerritoryCopTaskFsm(Actor cop)
    {
        this.behavior = Resources.Load<FSM>("AI/BackupBodyTerritoryCopTaskFsm");
        this.priority = 0;

        this.name = "BACKUP_COP";

        this.backupTargetCop = cop;
    }
    public override void Assign(TaskExecutant executant)
    {
        var target = backupTargetCop;

        // Creates the CharacterBase variable the first time, so the following SetValue has a typed
        // slot to write to.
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
