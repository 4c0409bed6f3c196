/*
 * Priority-5 task running the CatchPlayerTaskFsm against a player who is chosen at assignment time
 * and written into suspectedCharacter.
 */
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Linq;
using UnityEngine;

public class CatchPlayerTask : TaskBase
{

	public CatchPlayerTask()
	{
        this.behavior = Resources.Load<FSM>("AI/CatchPlayerTaskFsm");
        this.priority = 5;

        this.name = "CATCH_PLAYER";
    }

    /// <summary>
    /// Returns the first player tagged SUSPECT; otherwise the first player in the collection;
    /// otherwise null when there are no players. Which player counts as first follows the
    /// collection's enumeration order.
    /// </summary>
    private PlayerCharacter GetPlayerSuspect()
    {
        foreach (var player in EpisodeController.instance.characters.GetAllPlayers())
        {
            if (AllTheTags.HasTag(player.Value.gameObject, "SUSPECT"))
            {
                return player.Value;
            }
        }

        return EpisodeController.instance.characters.GetAllPlayers().Values.FirstOrDefault();
    }

    public override void Assign(TaskExecutant executant)
    {
        executant.executant.GetComponent<FSMOwner>().blackboard.SetValue("suspectedCharacter", GetPlayerSuspect());
        base.Assign(executant);
    }
}
