/*
 * Police event that uses a transport and is driven by helicopter reports. Init creates the task
 * manager and buffer and must come before StartEvent, which subscribes to transport spawns. Each
 * report tags its suspect at once, even before cops arrive. The report is then buffered until
 * OnPolicemanSpawned for the current transport sets cops and replays it. With cops present, a
 * player suspect triggers either a chase request or one territory check per cop. A non-player
 * suspect gets a catch task only when a catch is requested. A chase runs a countdown, after which
 * all cops leave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TinyMessenger;
using Tasks;
using System.Linq;
using PigeonCoopToolkit.AllTheTags.Internal;

public class HelicopterEvent : TransportEvent
{
	public Sprite policePointerIcon;

	
	TaskManager						taskManager;
	Coroutine						policeEventCor;
	Coroutine 						chasePlayerCor;
	bool 							chasingPlayer;
	List<Actor> 					cops;
	
	List<HelicopterReportMessage>	reportBuffer;
	
	TinyMessageSubscriptionToken 	actorsSpawnedToken;
	TinyMessageSubscriptionToken 	playerChasingStartedToken;
	
	public float eventCooldown = 5f;
	public float chaseCooldown = 5f;

	public override void Init()
	{
		base.Init();
		
		taskManager = new TaskManager();
		reportBuffer = new List<HelicopterReportMessage>();
	}
	
	public override void StartEvent()
	{
		base.StartEvent();
		actorsSpawnedToken = Messenger.episode.Subscribe<TransportActorsSpawnedMessage>(OnPolicemanSpawned);
	}
	
	/// <summary>
	/// Content true stops the chase countdown. Content false starts the chase once, because
	/// chasingPlayer is never reset here.
	/// </summary>
	public void OnPlayerChasingStatus(PlayerChasingStatusMessage message)
	{
		if (message.Content)
			StopChasePlayerCor();
		else if(!chasingPlayer)
		{
			// A police coroutine is stopped only if one was started.
			if (policeEventCor != null)
				StopCoroutine(policeEventCor);
			chasingPlayer = true;
			AllCopsChasePlayer();
			chasePlayerCor = StartCoroutine(ChasePlayerCooldown());
			
			Debug.Log("POLICE EVENT started player chasing");
		}
	}
	
	void Update()
	{
		// Pressing N dumps the current tasks to the debug output.
		if (Input.GetKeyDown(KeyCode.N))
			taskManager.DebugShowTasks();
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

	public void CreateReportTask(HelicopterReportMessage message)
	{	
		if (chasingPlayer)
			return;


		
		// A suspect marked SPECIAL stops the report entirely, including buffering.
		if (message.suspect != null )
		{
			if(message.suspect.gameObject.HasTag("SPECIAL")) {return;}
			
			if(!message.suspect.gameObject.HasTag("SUSPECT")) {
				// Tagging happens before the cops check, so a suspect is marked even while its
				// report waits in the buffer.
				message.suspect.gameObject.AddTag("SUSPECT");
			}
			
		}

		if (cops == null)
		{
			reportBuffer.Add(message);
			Debug.Log("reports added to buffer");
			return;
		}

		// A report with no suspect queues nothing once cops exist.
		if (message.suspect != null)
		{
			if (message.suspect.gameObject.CompareTag("PlayerCharacter"))
			{
				if (message.catchSuspect)
				{
					Messenger.episode.Publish(new PlayerChasingStatusMessage(this, false));
				}
				else
				{
					// One territory check per cop, for example three cops give three tasks.
					cops.ForEach(c =>
					{
						taskManager.AddTask(new CheckTerritoryTask());
					});
				}
			}
			else
			{
				// Without catchSuspect, a non-player suspect is only tagged and gets no task.
				if (message.catchSuspect)
					taskManager.AddTask(new CatchSuspectTask(message.suspect));
			}
		}
	}
	
	void OnPolicemanSpawned(TransportActorsSpawnedMessage message)
	{
		if (message.transport != currentTransport)
			return;
		
		foreach (var actor in message.spawnedActors)
		{
			actor.hud.ShowPoliceEmotion();
		}
		
		// Set before the replay so the replayed reports do not go back into the buffer while it is
		// being iterated.
		cops = message.spawnedActors;
		
		if (reportBuffer.Any())
		{
			Debug.Log("created tasks from report buffer");
			reportBuffer.ForEach(r => 
			{
				CreateReportTask(r);
			});
			
			reportBuffer.Clear();
		}

		// Cops become executants only after the replayed reports have queued their tasks.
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
		
		// Disposing the token stops spawn messages from reaching this event after it ends.
		if (actorsSpawnedToken != null)
		{
			actorsSpawnedToken.Dispose();
			actorsSpawnedToken = null;
		}
		
		Ui.Ingame.IngameUi.instance.policeEventUi.Hide();
		StopAllCoroutines();
		ClearSuspects();
		// Subscriptions are cleared before the reference is dropped, so the manager stops reacting
		// once the event ends.
		taskManager.ClearSubscriptions();
		taskManager = null;
		
		var copCheckNodes = Location.current.nodes.GetAllNodesOfType(LocationNodeType.COP_CHECK);
		foreach (var n in copCheckNodes)
		{
			if(n.gameObject.HasTag("CHECKED_BY_COP"))
				n.gameObject.RemoveTag("CHECKED_BY_COP");
		}
	}
}
