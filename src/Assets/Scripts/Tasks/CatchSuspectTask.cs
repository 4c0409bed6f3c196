/*
 * Priority-3 task that runs the CatchSuspectTaskFsm against a suspect fixed at construction, which
 * is written into suspectedCharacter on assignment.
 */
using NodeCanvas.StateMachines;
using UnityEngine;

public class CatchSuspectTask : TaskBase
{
    public CharacterBase suspect;

    public CatchSuspectTask(CharacterBase suspect)
    {
        // The log reads suspect.gameObject, so suspect must be non-null here.
        Debug.Log("suspect " + suspect.gameObject.name);
        this.behavior = Resources.Load<FSM>("AI/CatchSuspectTaskFsm");
        this.priority = 3;

        this.name = "CATCH_SUSPECT";
        this.suspect = suspect;
    }

    public override void Assign(TaskExecutant executant)
    {
        executant.executant.GetComponent<FSMOwner>().blackboard.SetValue("suspectedCharacter", this.suspect);
        base.Assign(executant);
    }
}
