/*
 * Police event that uses a transport and turns reports into tasks for the cops that transport
 * spawns. Reports arriving before the cops are buffered, then replayed in OnPolicemanSpawned,
 * which also makes the cops task executants. Each report is scored, and it acts only if it beats
 * the current priority. When it does, the suspect is set, an action chosen and a task queued.
 * EndEvent hides the police UI, stops coroutines, clears SUSPECT and CHECKED_BY_COP tags, drops
 * the task manager and unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tasks;
using TinyMessenger;
using PigeonCoopToolkit.AllTheTags.Internal;

public class EmptyEvent : TransportEvent
{
	public Sprite policePointerIcon;

	
	TaskManager						taskManager;
	Coroutine						policeEventCor;
	Coroutine 						chasePlayerCor;
	bool 							chasingPlayer;
	List<Actor> 					cops;
	
	List<PoliceReportMessage>						reportBuffer;
	
	TinyMessageSubscriptionToken 					actorsSpawnedToken;
	TinyMessageSubscriptionToken 					playerChasingStartedToken;
	
	bool PlayerSuspect;
	bool ActorSuspect;
	
	enum PoliceActionE
	{
		None = 0,
		CheckBody,
		CatchSuspectActor,
		CheckTerritoryTask,
		CatchSuspectPlayer
	}

	/// <summary>
	/// Keeps its value between reports. If a report has neither a body nor a suspect, the previous
	/// action is reused.
	/// </summary>
	PoliceActionE currentPoliceAction;
	
	/// <summary>
	/// Starts at 0 and only rises, so a report that does not strictly outrank the last accepted one
	/// is dropped.
	/// </summary>
	int currentTaskPriority;

	CharacterBase currentSuspect;
	
	public float eventCooldown = 5f;
	public float chaseCooldown = 5f;

	public override void Init()
	{
		base.Init();
	}
	
	public override void StartEvent()
	{
		base.StartEvent();
	}

	public void OnPlayerChasingStatus(PlayerChasingStatusMessage message)
	{
	}
	
	void Update()
	{
		base.EndEvent();
	}
	
	public void StopChasePlayerCor()
	{
		StopCoroutine(chasePlayerCor);
	}
	
	public void AllCopsChasePlayer()
	{
		if (cops == null)
			return;

		if (!cops.Any())
			return;

		taskManager.CancelAllTasks();
		cops.ForEach(c =>
		{
            taskManager.AddTask(new CatchPlayerTask());
		});
	}

	public void AllCopsLeaveScene()
	{
		Ui.Ingame.IngameUi.instance.policeEventUi.ShowRetreat();

		taskManager.CancelAllTasks();
		cops.ForEach(c =>
		{	
			taskManager.AddTask(new LeaveSceneTask());
		});
	}
	
	IEnumerator PoliceEventCooldown()
	{
		Ui.Ingame.IngameUi.instance.policeEventUi.ShowSearch(eventCooldown);
		yield return new WaitForSeconds(eventCooldown);
		AllCopsLeaveScene();
	}

	IEnumerator ChasePlayerCooldown()
	{
		Ui.Ingame.IngameUi.instance.policeEventUi.ShowDanger(chaseCooldown);
		yield return new WaitForSeconds(chaseCooldown);
		AllCopsLeaveScene();
	}

	/// <summary>
	/// Example: a body-only report scores 1 and beats 0, so it is accepted. Another body-only
	/// report also scores 1, which is not more than 1, so it is ignored. An actor-suspect report
	/// scores 2 and is accepted.
	/// </summary>
	public void CreateReportTask(PoliceReportMessage message)
	{	
		if (chasingPlayer)
			return;

		// No cops have spawned yet, so the report is held and replayed once they arrive.
		if (cops == null)
		{
			reportBuffer.Add(message);
			return;
		}
		
		int taskPriority = CalculateTaskPriority(message);
		
		if (taskPriority <= currentTaskPriority)
			return;
		
		currentTaskPriority = taskPriority;

		SetupSuspect(message.suspect);
		PrioritizePoliceActions(message);
		ExecutePoliceActions(message.body, currentSuspect);
	}
	
	bool SetupSuspect(CharacterBase suspect)
	{
		if (suspect !=null )
		{
			if(suspect.gameObject.HasTag("SPECIAL") || suspect.gameObject.HasTag("DEAD")) { return false; }
			Debug.Log("SetupSuspect" + suspect.gameObject.name + " " + PlayerSuspect + " " + suspect.CompareTag("PlayerCharacter") + " " + ActorSuspect);
			if(PlayerSuspect) { return false; }
			if(!suspect.CompareTag("PlayerCharacter") && ActorSuspect) { return false; }
			Debug.Log("SetupSuspect add tag " + suspect.gameObject.name);
			if(!suspect.gameObject.HasTag("SUSPECT"))
			{
			    suspect.gameObject.AddTag("SUSPECT");
				if(suspect.CompareTag("PlayerCharacter")) 
				{
					PlayerSuspect = true;
				}
				else ActorSuspect = true;
				this.currentSuspect = suspect;

				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Result is 1 to 4: one as a base, plus one for a suspect, plus one if that suspect is the
	/// player, plus one if a catch is requested. catchSuspect counts only for a player suspect, so
	/// player plus catch scores 4.
	/// </summary>
	int CalculateTaskPriority(PoliceReportMessage message)
	{
		int priority = 0;
		
		priority++;
		
		var suspect = message.suspect;
		if (suspect != null)
		{
			priority++;
			
			if (suspect.CompareTag("PlayerCharacter"))
			{
				priority++;
				
				if (message.catchSuspect)
					priority++;
			}
		}
		
		return priority;
	}
	
	/// <summary>
	/// Uses currentSuspect rather than message.suspect. If SetupSuspect rejected this report's
	/// suspect, the earlier suspect decides the action, and any suspect overrides the body check.
	/// </summary>
	void PrioritizePoliceActions(PoliceReportMessage message)
	{
		var body = message.body;
		if (body != null)
			currentPoliceAction = PoliceActionE.CheckBody;
		
		var suspect = currentSuspect;
		if (suspect == null)
			return;
		
		var catchSuspect = message.catchSuspect;
		
		if (suspect.CompareTag("PlayerCharacter"))
		{
			if (catchSuspect)
			{
				currentPoliceAction = PoliceActionE.CatchSuspectPlayer;
				// Content false is the value that BikerEvent and HelicopterEvent treat as the
				// start of a chase.
				Messenger.episode.Publish(new PlayerChasingStatusMessage(this, false));
			}
			else
			{
				currentPoliceAction = PoliceActionE.CheckTerritoryTask;
				// Only non-player characters lose the SUSPECT tag; the player keeps it.
				RemoveSuspectFromActors();
			}
		}
		else
		{
			currentPoliceAction = PoliceActionE.CatchSuspectActor;
		}
	}

	void RemoveSuspectFromActors()
	{
		var charsSuspect = EpisodeController.instance.characters.GetAllCharactersWithTag("SUSPECT");
		
		foreach (var character in charsSuspect)
		{
			if(character.CompareTag("PlayerCharacter")) 
			{
				continue;
			}
			character.gameObject.RemoveTag("SUSPECT");
		}
	}
	
	/// <summary>
	/// CatchSuspectPlayer has no case, so no task is queued for it; the chase comes only from the
	/// message. The body and actor cases queue one task, and the territory case queues one per cop.
	/// </summary>
	void ExecutePoliceActions(CharacterBase body, CharacterBase suspect)
	{
		switch (currentPoliceAction)
		{
			case PoliceActionE.CheckBody:
				taskManager.AddTask(new CheckBodyTask(body));
				break;
			case PoliceActionE.CatchSuspectActor:
				taskManager.AddTask(new CatchSuspectTask(suspect));
				break;
			case PoliceActionE.CheckTerritoryTask:
				cops.ForEach(c => taskManager.AddTask(new CheckTerritoryTask()));
				break;
		}
	}
	
	void OnPolicemanSpawned(TransportActorsSpawnedMessage message)
	{
		// Spawns from any other transport are ignored.
		if (message.transport != currentTransport)
			return;
		
		foreach (var actor in message.spawnedActors)
		{
			actor.hud.ShowPoliceEmotion();
		}
		
		// cops is set before the replay so the replayed reports are not buffered again during the
		// ForEach over reportBuffer.
		cops = message.spawnedActors;
		
		if (reportBuffer.Any())
		{
			Debug.Log("created tasks from report buffer");
			reportBuffer.ForEach(r => 
			{
				CreateReportTask(r);
			});
			
			// Cleared after the loop so the buffered reports are not replayed on a later spawn.
			reportBuffer.Clear();
		}
		
		Messenger.episode.Publish(new PoliceComingMessage(this));
		taskManager.AddExecutants(message.spawnedActors);
	}

	public void ClearSuspects()
	{
		var charsSuspect = EpisodeController.instance.characters.GetAllCharactersWithTag("SUSPECT");
		
		foreach (var character in charsSuspect)
		{
			character.gameObject.RemoveTag("SUSPECT");
		}
	}
	
	public override void EndEvent()
	{
		base.EndEvent();
		
		Ui.Ingame.IngameUi.instance.policeEventUi.Hide();
		StopAllCoroutines();
		ClearSuspects();
		taskManager.ClearSubscriptions();
		taskManager = null;
		
		// Resets every COP_CHECK node that cops marked during this event.
		var copCheckNodes = Location.current.nodes.GetAllNodesOfType(LocationNodeType.COP_CHECK);
		foreach (var n in copCheckNodes)
		{
			if(n.gameObject.HasTag("CHECKED_BY_COP"))
				n.gameObject.RemoveTag("CHECKED_BY_COP");
		}
		
		Messenger.episode.Unsubscribe<TransportActorsSpawnedMessage>(actorsSpawnedToken);
		Messenger.episode.Unsubscribe<PlayerChasingStatusMessage>(playerChasingStartedToken);
	}
}
