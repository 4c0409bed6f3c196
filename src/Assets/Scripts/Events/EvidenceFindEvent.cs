/*
 * StartEvent publishes an evidence-find message for player character 0; EndEvent reports
 * completion; Init does nothing.
 */
using UnityEngine;
using Tasks;

public class EvidenceFindEvent : EventBase
{
	private TaskManager 			taskManager;
	
	public override void Init()
	{
	
	}

	public override void StartEvent()
	{
		var cop = EpisodeController.instance.characters.GetPlayerCharacter(0);
		Messenger.episode.Publish(new EvidenceFindMessage(cop));
	}

	public override void EndEvent()
	{
		EpisodeController.instance.events.OnEventEnded(this);
	}
}
