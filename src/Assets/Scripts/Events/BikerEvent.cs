/*
 * Turns police report messages into a single tracked suspect and writes that suspect to the state
 * machine blackboard of every character tagged COP. init creates the task manager and subscribes
 * CreateReportTask to the episode messenger. Reports are ignored once a player chase has begun. A
 * chase status message switches all cops to catching the player and starts a countdown shown in
 * the police UI. When the countdown ends, every cop is given a leave-scene task.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TinyMessenger;
using Tasks;
using System.Linq;
using PigeonCoopToolkit.AllTheTags.Internal;

public class BikerEvent : MonoBehaviour
{
	public Sprite policePointerIcon;

	private TaskManager						taskManager;
	private Coroutine					policeEventCor;
	private Coroutine 					chasePlayerCor;
	/// <summary>
	/// Set to true when a chase starts and never cleared here. From then on, new reports and a
	/// second chase start are both ignored.
	/// </summary>
	private bool 						chasingPlayer;
	public List<Actor> cops;

	private List<PoliceReportMessage>			reportBuffer;
	
	private TinyMessageSubscriptionToken 		actorsSpawnedToken;
	private TinyMessageSubscriptionToken 		playerChasingStartedToken;
	private TinyMessageSubscriptionToken 		policeCalledToken;
	
	/// <summary>
	/// Once the player is the suspect, SetupSuspect rejects everyone. ActorSuspect allows only one
	/// non-player suspect.
	/// </summary>
	private bool PlayerSuspect;
	private bool ActorSuspect;
	
	public float 							eventCooldown = 5f;
	public float 							chaseCooldown = 5f;

	private CharacterBase                   currentSuspect;

	/// <summary>
	/// Must run before any report arrives, because CreateReportTask and the cop helpers rely on
	/// taskManager and the subscription made here.
	/// </summary>
	public void init()
	{
		taskManager = new TaskManager();

		currentSuspect = null;
		
		policeCalledToken = Messenger.episode.Subscribe<PoliceReportMessage>(CreateReportTask);
	}
	
	public void CreateReportTask(PoliceReportMessage message)
	{
		Debug.LogError("CreateReportTask");

				if (chasingPlayer)
					return;

				SetupSuspect(message.suspect);
	}
	
	/// <summary>
	/// Content true stops the chase countdown. Content false starts a chase, but only if one is not
	/// already running.
	/// </summary>
	public void OnPlayerChasingStatus(PlayerChasingStatusMessage message)
	{
		if (message.Content)
			StopChasePlayerCor();
		else if(!chasingPlayer)
		{
			StopCoroutine(policeEventCor);
			chasingPlayer = true;
			AllCopsChasePlayer();
			chasePlayerCor = StartCoroutine(ChasePlayerCooldown());
		}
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

		// Pending tasks are cancelled first, then one CatchPlayerTask is queued per cop. The
		// lambda ignores its cop, so three cops give three identical tasks.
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
	/// Returns true only when a new suspect is tagged. Example: an actor report sets ActorSuspect;
	/// a second actor is then rejected; a player report is still accepted and sets PlayerSuspect;
	/// after that every report is rejected.
	/// </summary>
	bool SetupSuspect(CharacterBase suspect)
	{
        Debug.LogError("SetupSuspect");
        if (suspect !=null ) 
		{
			if(suspect.gameObject.HasTag("SPECIAL")) {return false;}
			if(PlayerSuspect) { return false; }
			if(!suspect.CompareTag("PlayerCharacter") && ActorSuspect) { return false; }
			// A character already tagged SUSPECT returns false, and the cops' blackboards are not
			// rewritten.
			if(!suspect.gameObject.HasTag("SUSPECT"))
			{
			    suspect.gameObject.AddTag("SUSPECT");
				if(suspect.CompareTag("PlayerCharacter")) 
				{
					PlayerSuspect = true;
				}
				else ActorSuspect = true;
				this.currentSuspect = suspect;

				var charCops = EpisodeController.instance.characters.GetCharactersWithTag("COP");
				foreach (CharacterBase cop in charCops)
				{
					Debug.Log("set suspect  for bikers " + cop.gameObject);
                    // Every COP-tagged character's FSM blackboard gets the suspect under the key
                    // "suspectedCharacter".
                    cop.GetComponent<NodeCanvas.StateMachines.FSMOwner>().blackboard.SetValue("suspectedCharacter", suspect);
				}

				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Strips SUSPECT from every character except the player. The suspect flags are left unchanged.
	/// </summary>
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
}
