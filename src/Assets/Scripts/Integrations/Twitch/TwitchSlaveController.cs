/*
 * Switches a character's AI between Twitch role behaviors. Start looks up the Twitch integration,
 * the state machine for this role and the ActorAi. InitRole sends the AI to a node from a starting
 * group under a default state machine loaded from Resources. StartRole retargets it to a node from
 * an escape group and switches to the role's state machine.
 */
using UnityEngine;
using NodeCanvas;
using NodeCanvas.StateMachines;
using NodeCanvas.Framework;

public class TwitchSlaveController : MonoBehaviour
{

    public TwitchIntegration.TwitchCharacterRole role;
    public bool available = true;

    ActorAi ai;
    TwitchIntegration twitchController;
    FSM defaultBehavior;

    private void Start()
    {
        twitchController = AppController.instance.integrations.GetIntegration<TwitchIntegration>(IntegrationId.TWITCH);
        defaultBehavior = TwitchBehaviorsConfiguration.GetTwitchRoleFsm(role.ToString());
        ai = GetComponent<ActorAi>();
    }

    public void InitRole(LocationNodeGroup initNode)
    {
        FSM state = Resources.Load<FSM>("AI/TwitchFsms/TwitchDefaultBehavior");
        // If Start has not yet found an ActorAi, the call does nothing.
        if (ai != null)
        {
            ai.owner.blackboard.SetValue("targetLocationNode", initNode.GetLocationNodeFromGroup());
            ai.SetDefaultBehavior(state);
        }

    }

    public void StartRole(LocationNodeGroup escapeNode)
    {
        // A null escape group leaves the current behavior untouched. Unlike InitRole, ai is not
        // null-checked here, so Start must have run first.
        if (escapeNode == null)
        {
            return;
        }

        ai.owner.blackboard.SetValue("targetLocationNode", escapeNode.GetLocationNodeFromGroup());
        ai.SetNewBehavior(defaultBehavior, true);
    }
}
