/*
 * Sets the knowsPlayer flag on the agent's ActorAi from this task's setting and shows or hides the
 * matching aware emotion on the actor's hud. Agents without an ActorAi are left unchanged, and the
 * action always ends.
 */
using Cars2;

using Messages;

using Messenger = Cars2.Messenger;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Set Knows Player")]
[Category("PartyHard2/Alerts")]
public class SetKnowsPlayer : ActionTask
{
	[HeaderAttribute("Objective specific")]
	public bool knowsPlayer;
	public BBParameter<CharacterBase> target;
	private CharacterHud hud;

	protected override void OnExecute()
	{
		ActorAi actor = agent.gameObject.GetComponent<ActorAi>();
		if (actor != null)
		{
			actor.knowsPlayer = knowsPlayer;

			if (!knowsPlayer)
			{
				actor.hud.HideAwareEmotion();
			}
			else
			{
				actor.hud.ShowAwareEmotion();
			}
		}

		EndAction();
	}
}
