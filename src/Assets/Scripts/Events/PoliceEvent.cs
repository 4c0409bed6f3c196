/*
 * Runs a police response on top of a transport event. Once this transport's cops spawn, incoming
 * PoliceReportMessages are ranked by priority and turned into tasks that a TaskManager hands to
 * the cops: check a body, catch an actor, search territory, or leave. StartEvent subscribes to
 * spawn and chase messages and starts a search timer, and when it expires the cops are sent away.
 * A report that calls for catching the player publishes a chasing-status message that this same
 * class handles, switching to a chase with its own timer. Reports that arrive before the cops
 * exist are buffered and replayed on spawn, and EndEvent clears tags, tasks and subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.LevelChallenges;
using Extensions;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags.Internal;
using Ui.Ingame;
using UnityEngine;

public class PoliceEvent : TransportEvent
{
    public Sprite policePointerIcon;

    /// <summary>
    /// Created in Init and set to null in EndEvent, so Init must run before StartEvent and again
    /// before the event is reused.
    /// </summary>
    private TaskManager taskManager;
    /// <summary>
    /// Search timer; it is stopped when a chase starts and restarted by both restart methods.
    /// </summary>
    private Coroutine policeEventCor;
    private Coroutine chasePlayerCor;
    /// <summary>
    /// While true, CreateReportTask drops every report; it is set when a chase starts and cleared
    /// only by the two restart methods.
    /// </summary>
    private bool chasingPlayer;
    /// <summary>
    /// Stays null until this transport's actors spawn; CreateReportTask uses null to decide whether
    /// to buffer a report.
    /// </summary>
    private List<Actor> cops;
    private List<PoliceReportMessage> reportBuffer;
    private TinyMessenger.TinyMessageSubscriptionToken actorsSpawnedToken;
    private TinyMessenger.TinyMessageSubscriptionToken playerChasingStartedToken;
    public float eventCooldown = 5f;
    public float chaseCooldown = 5f;
    /// <summary>
    /// Once PlayerSuspect is set, SetupSuspect rejects every later suspect; once ActorSuspect is
    /// set, only the player can still become suspect. Neither flag is cleared in this class.
    /// </summary>
    private bool PlayerSuspect;
    private bool ActorSuspect;

    private PoliceActionE currentPoliceAction;
    /// <summary>
    /// Priority of the report being acted on; a new report must beat it strictly, and the restart
    /// methods reset it to 0.
    /// </summary>
    private int currentTaskPriority;
    private CharacterBase currentSuspect;

    public PoliceEvent()
    {
    }

    public override void Init()
    {
        base.Init();
        this.taskManager = new TaskManager();
        this.reportBuffer = new List<PoliceReportMessage>();
        this.currentTaskPriority = 0;
        this.currentPoliceAction = PoliceActionE.None;
        this.currentSuspect = null;
        Debug.Log("police ivent init");
    }
    
    public void SetupCooldown(float cooldown)
    {
        Debug.Log("SetupCooldown"+cooldown);
        this.eventCooldown = cooldown;
    }

    public override void StartEvent()
    {
        base.StartEvent();

        // Both subscriptions are undone in EndEvent through these tokens.
        this.actorsSpawnedToken = Messenger.episode.Subscribe<TransportActorsSpawnedMessage>(this.OnPolicemanSpawned);
        this.playerChasingStartedToken = Messenger.episode.Subscribe<PlayerChasingStatusMessage>(this.OnPlayerChasingStatus);
        
        if (AppControllerIntegrations.IsAlienFxIntegratable)
        {
            AlienFxIntegration.instance.PlayScenario(Integrations.AlienFx.Scenarios.AlienFxScenarioId.POLICE);
        }
        // If this timer runs out before a chase starts, AllCopsLeaveScene ends the search.
        this.policeEventCor = StartCoroutine(this.PoliceEventCooldown(this.eventCooldown));
        Debug.Log("StartEvent eventCooldown"+this.eventCooldown);
    }
    /// <summary>
    /// Handles the message that PrioritizePoliceActions publishes, as well as any other sender. A
    /// true Content only stops the chase timer, while false starts a chase and cancels the search
    /// timer, so only the chase timer can then send the cops away.
    /// </summary>
    public void OnPlayerChasingStatus(PlayerChasingStatusMessage message)
    {
        if (message.Content)
        {
            StopChasePlayerCor();
        }
        else
        {
            // Without this guard, repeated start messages would restart the chase timer.
            if (!chasingPlayer)
            {
                StopCoroutine(this.policeEventCor);
                chasingPlayer = true;
                AllCopsChasePlayer();
                this.chasePlayerCor = StartCoroutine(this.ChasePlayerCooldown());
                Debug.Log("POLICE EVENT started player chasing");
            }
        }
    }

    public void StopChasePlayerCor()
    {
        StopCoroutine(this.chasePlayerCor);
    }
    /// <summary>
    /// Picks one cop to catch the player: the first alive cop whose sensor sees a suspected
    /// character, otherwise the closest alive cop within 100 units. For example, cops at 30 and 60
    /// units, neither seeing anyone, give the one at 30. That cop gets CatchPlayerTask, and a
    /// backup task is queued that references it.
    /// </summary>
    public void AllCopsChasePlayer()
    {
        Debug.Log("AllCopsChasePlayer "+(this.cops == null)+" "+(this.cops != null && this.cops.Any()));
        if (this.cops == null)
        {
            return;
        }
        if (!this.cops.Any())
        {
            return;
        }
        // Existing tasks are cancelled first so the chase replaces whatever the cops were doing.
        this.taskManager.CancelAllTasks();
 
        Actor catchPlayer = null;
        Actor defaultRunner = null;
        float distance = 100f;
        PlayerCharacter playerCharacter = EpisodeController.instance.characters.GetPlayerCharacterDefault();
        foreach (Actor c in cops)
        {
            
            if (c.health.IsDead())
            {
                continue;
            }
            float dist = Vector3.Distance(c.gameObject.transform.position, playerCharacter.gameObject.transform.position);
            
            if (dist < distance)
            {
                distance = dist;
                defaultRunner = c;
            }
            // The break makes the first cop in list order that sees a suspect win, even if another
            // cop is closer.
            if (c.sensor.GetVisibleSuspectedCharacter() != null)
            {
                catchPlayer = c;
                break;
            }
        }
        if (catchPlayer == null)
        {
            catchPlayer = defaultRunner;
        }
        
        this.taskManager.AddTask(new CatchPlayerTask(), catchPlayer);
        this.taskManager.AddTask(new BackupCopChasePlayerTask(catchPlayer), null);
    }

    /// <summary>
    /// Also resets the action to None, so later reports start from a clean action. One
    /// LeaveSceneTask is queued per cop, each with no named executant.
    /// </summary>
    public void AllCopsLeaveScene()
    {
        currentPoliceAction = PoliceActionE.None;
        IngameUi.instance.policeEventUi.ShowRetreat();
        this.taskManager.CancelAllTasks();
        cops?.ForEach(c =>
        {
            this.taskManager.AddTask(new LeaveSceneTask(), null);
        });
    }

    /// <summary>
    /// Search phase: shows the search countdown, then after cooldown seconds sends the cops away.
    /// </summary>
    private IEnumerator PoliceEventCooldown(float cooldown)
    {
        IngameUi.instance.policeEventUi.ShowSearch(cooldown);
        yield return new WaitForSeconds(cooldown);
       
        AllCopsLeaveScene();
    }

    /// <summary>
    /// Chase phase: timed by chaseCooldown rather than by the argument that the search timer takes.
    /// </summary>
    private IEnumerator ChasePlayerCooldown()
    {
        IngameUi.instance.policeEventUi.ShowDanger(this.chaseCooldown);
        yield return new WaitForSeconds(this.chaseCooldown);
        this.AllCopsLeaveScene();
    } 

    /// <summary>
    /// Entry point for reports. Reports are ignored during a chase and buffered until cops spawn;
    /// otherwise a report is accepted only if its priority is strictly above currentTaskPriority,
    /// so an equal-priority report is dropped. An accepted report updates the suspect, chooses an
    /// action and runs it, except CatchSuspectPlayer, whose tasks come from the chase that the
    /// published message starts.
    /// </summary>
    public void CreateReportTask(PoliceReportMessage message)
    {
        if (this.chasingPlayer)
        {
            return;
        }
        if (this.cops == null)
        {
            this.reportBuffer.Add(message);
            return;
        }
        int messagePriority = this.CalculateTaskPriority(message);
        if (messagePriority <= this.currentTaskPriority)
        {
            return;
        }
        this.currentTaskPriority = messagePriority;
        SetupSuspect(message.suspect);
        PrioritizePoliceActions(message);
        if (this.currentPoliceAction != PoliceActionE.CatchSuspectPlayer)
        {
            ExecutePoliceActions(message.body, this.currentSuspect);
        }
    }
    /// <summary>
    /// Tags the suspect SUSPECT and returns true. Returns false for null, for SPECIAL- or
    /// DEAD-tagged characters, for any suspect once the player is suspected, and for a non-player
    /// while an actor is already suspected. On false, currentSuspect keeps its previous value.
    /// </summary>
    private bool SetupSuspect(CharacterBase suspect)
    {
        if (suspect != null)
        {
            if (AllTheTags.HasTag(suspect.gameObject, "SPECIAL") || AllTheTags.HasTag(suspect.gameObject, "DEAD"))
            {
                return false;
            }
            Debug.Log("SetupSuspect"+suspect.gameObject.name+" "+PlayerSuspect+" "+suspect.CompareTag("PlayerCharacter")+" "+ActorSuspect);
            if (this.PlayerSuspect)
            {
                return false;
            }
            if (!suspect.CompareTag("PlayerCharacter") && this.ActorSuspect)
            {
                return false;
            }
            Debug.Log("SetupSuspect add tag "+suspect.gameObject.name);
            if (!AllTheTags.HasTag(suspect.gameObject, "SUSPECT"))
            {
                AllTheTags.AddTag(suspect.gameObject, "SUSPECT");
            }
            if (suspect.CompareTag("PlayerCharacter"))
            {
                this.PlayerSuspect = true;
            }
            else
            {
                this.ActorSuspect = true;
            }
            this.currentSuspect = suspect;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scores from 1 to 4: 1 for any report, +1 with a suspect, +1 if that suspect is the player,
    /// and +1 more if the report also asks to catch. For example, a player suspect with
    /// catchSuspect gives 4, while an actor suspect gives 2 whatever catchSuspect says.
    /// </summary>
    private int CalculateTaskPriority(PoliceReportMessage message)
    {
        int priority = 0;
        priority++;
        CharacterBase suspect = message.suspect;
        if (suspect != null)
        {
            priority++;
            if (suspect.CompareTag("PlayerCharacter"))
            {
                priority++;
                if (message.catchSuspect)
                {
                    priority++;
                }
            }
        }
        return priority;
    }
    
    /// <summary>
    /// A body sets CheckBody, but a known suspect overrides it. This reads currentSuspect, not
    /// message.suspect, so after a rejected suspect the earlier one still decides the action. With
    /// neither a body nor a suspect, the previous action stays, which is None on a fresh event.
    /// </summary>
    private void PrioritizePoliceActions(PoliceReportMessage message)
    {
        if (message.body != null)
        {
            this.currentPoliceAction = PoliceActionE.CheckBody;
        }
        CharacterBase characterBase = this.currentSuspect;
        if (characterBase == null)
        {
            return;
        }
        bool catchSuspect = message.catchSuspect;
        if (characterBase.CompareTag("PlayerCharacter"))
        {
            if (catchSuspect)
            {
                this.currentPoliceAction = PoliceActionE.CatchSuspectPlayer;
                // Arrives at OnPlayerChasingStatus with false, which starts the chase.
                Messenger.episode.Publish<PlayerChasingStatusMessage>(new PlayerChasingStatusMessage(this, false));
            }
            else
            {
                this.currentPoliceAction = PoliceActionE.CheckTerritoryTask;
                // Strips SUSPECT from every non-player character.
                RemoveSuspectFromActors();
            }
        }
        else
        {
            this.currentPoliceAction = PoliceActionE.CatchSuspectActor;
        }
    }
    private void RemoveSuspectFromActors()
    {
        IEnumerable<CharacterBase> suspects = EpisodeController.instance.characters.GetAllCharactersWithTag("SUSPECT");
        foreach (CharacterBase characterBase in suspects)
        {
            if (characterBase.CompareTag("PlayerCharacter"))
            {
                continue;
            }
            AllTheTags.RemoveTag(characterBase.gameObject, "SUSPECT");
        }
    }

    /// <summary>
    /// None and CatchSuspectPlayer fall to the default branch, which sends every cop away. For
    /// example, a first report with no body and no suspect leaves the action at None, and the cops
    /// leave.
    /// </summary>
    private void ExecutePoliceActions(CharacterBase body, CharacterBase suspect)
    {
        switch (this.currentPoliceAction)
        {
            case PoliceActionE.CheckBody:
                Debug.Log("ExecutePoliceActions CheckBodyTask");
                AssignCheckBodyTask(body);
                break;
            case PoliceActionE.CatchSuspectActor:
                Debug.Log("ExecutePoliceActions CatchSuspectActor");
                AssignCatchSuspectTask(suspect);
                break;
            case PoliceActionE.CheckTerritoryTask:
                Debug.Log("ExecutePoliceActions CheckTerritoryTask");
                this.cops.ForEach(c =>
                {
                    this.taskManager.AddTask(new CheckTerritoryTask(), null);
                });
                break;
            default:
                Debug.Log("ExecutePoliceActions no task");
                this.cops.ForEach(c =>
                {
                    this.taskManager.AddTask(new LeaveSceneTask(), null);
                });
                break;
        }
    }

    /// <summary>
    /// Ignores spawns from other transports. Order matters here: cops is assigned before the
    /// buffered reports are replayed. If cops were still null, CreateReportTask would add to
    /// reportBuffer while List.ForEach iterates it, and that throws.
    /// </summary>
    private void OnPolicemanSpawned(TransportActorsSpawnedMessage message)
    {
        if (message.transport != this.currentTransport)
        {
            return;
        }
        foreach (Actor actor in message.spawnedActors)
        {
            actor.hud.ShowPoliceEmotion();
        }
        cops = message.spawnedActors;
        
        foreach (Actor c in cops)
        {
            c.health.onLoseConiousness += TriggerRestartPoliceSearchOnLose;
        }
        
        this.taskManager.AddExecutants(message.spawnedActors);
        this.taskManager.CheckExecutents();
        if (this.reportBuffer.Any())
        {
            this.reportBuffer.ForEach(r =>
            {
                this.CreateReportTask(r);
            });
            this.reportBuffer.Clear();
        }
        Messenger.episode.Publish<PoliceComingMessage>(new PoliceComingMessage(this));
        
    }

    /// <summary>
    /// Removes SUSPECT and BUSTED from every suspect. It awards the HideFromCops achievement for a
    /// PLAYER-tagged one and completes the HideFromCops challenge objective once for each suspect
    /// found.
    /// </summary>
    public void ClearSuspects()
    {
        IEnumerable<CharacterBase> allCharactersWithTag = EpisodeController.instance.characters.GetAllCharactersWithTag("SUSPECT");
        foreach (CharacterBase characterBase in allCharactersWithTag)
        {
            AllTheTags.RemoveTag(characterBase.gameObject, "SUSPECT");
            AllTheTags.RemoveTag(characterBase.gameObject, "BUSTED");
            if (AllTheTags.HasTag(characterBase.gameObject, "PLAYER") && AchievementController.Instance != null)
            {
                AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.HideFromCops);
            }
            LevelChallengeObjectiveController.Instance.CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.HideFromCops);
        }
    }

    public override void EndEvent()
    {
        base.EndEvent();

        IngameUi.instance.policeEventUi.Hide();

        // Stopping all coroutines matters here: either timer, left running, would later call
        // AllCopsLeaveScene on the taskManager that is set to null below.
        StopAllCoroutines();
        ClearSuspects();
        this.taskManager.ClearSubscriptions();
        this.taskManager.CancelAllTasks();
        this.taskManager = null;
        // Clears the CHECKED_BY_COP marks on every node, so a later police event starts with all
        // nodes unchecked.
        IEnumerable<LocationNode> allNodes = Location.current.nodes.GetAllNodes();
        foreach (LocationNode locationNode in allNodes)
        {
            if (AllTheTags.HasTag(locationNode.gameObject, "CHECKED_BY_COP"))
            {
                AllTheTags.RemoveTag(locationNode.gameObject, "CHECKED_BY_COP");
            }
        }
        Messenger.episode.Publish<PoliceEventEndedMessage>(new PoliceEventEndedMessage(this));
        Messenger.episode.Unsubscribe<TransportActorsSpawnedMessage>(this.actorsSpawnedToken);
        Messenger.episode.Unsubscribe<PlayerChasingStatusMessage>(this.playerChasingStartedToken);
    }

    /// <summary>
    /// Resets the chase after the player teleports to loc. It clears the chase state, every node's
    /// CHECKED_BY_COP mark, player character 0's BUSTED and PICKED_BY_COP tags, and the cops'
    /// suspect blackboard entries, then sends the closest alive cop to watch loc. The search timer
    /// restarts at half length (eventCooldown 5 gives 2.5 s). The synthetic report about player
    /// character 0 always passes the priority check, because priority is back at 0 and every report
    /// scores at least 1.
    /// </summary>
    public void RestartPoliceSearchAfterPlayerTeleport(LocationNode loc)
    {
        this.chasingPlayer = false;
        StopCoroutine(this.chasePlayerCor);
        this.currentPoliceAction = PoliceActionE.None;
        this.currentTaskPriority = 0;
        
        IEnumerable<LocationNode> allNodes = Location.current.nodes.GetAllNodes();
        foreach (LocationNode locationNode in allNodes)
        {
            if (AllTheTags.HasTag(locationNode.gameObject, "CHECKED_BY_COP"))
            {
                AllTheTags.RemoveTag(locationNode.gameObject, "CHECKED_BY_COP");
            }
        }
        
        AllTheTags.RemoveTag(EpisodeController.instance.characters.GetPlayerCharacter(0).gameObject, "BUSTED");
        AllTheTags.RemoveTag(EpisodeController.instance.characters.GetPlayerCharacter(0).gameObject, "PICKED_BY_COP");
        
        cops.ForEach(c =>
        {
            c.ai.owner.blackboard.SetValue<object>("tempSuspect", default(CharacterBase));
        });
        
        cops.ForEach(c =>
        {
            c.ai.owner.blackboard.SetValue<object>("suspectedCharacter", default(CharacterBase));
        });
        this.taskManager.CancelAllTasks();

        // Null when no alive cop is within 200 units of loc.
        Actor actor = GetClosestAliveActor(loc);
        this.taskManager.AddTask(new TeleportOverwatchTask(loc), actor);
        this.policeEventCor = StartCoroutine(this.PoliceEventCooldown(this.eventCooldown/2));
        PoliceReportMessage message = new PoliceReportMessage(null, null, EpisodeController.instance.characters.GetPlayerCharacter(0), false);
        this.CreateReportTask(message);
    }

    private void TriggerRestartPoliceSearchOnLose(CharacterHealth owner)
    {
        Debug.Log("TriggerRestartPoliceSearchOnLose");
    }
    private void TriggerRestartPoliceSearchOnRegain(CharacterHealth owner)
    {
        Debug.Log("TriggerRestartPoliceSearchOnRegain");
    }
    /// <summary>
    /// Same reset as after a teleport, except that only COP_CHECK nodes lose their CHECKED_BY_COP
    /// mark and no overwatch task is assigned.
    /// </summary>
    public void RestartPoliceSearch()
    {
        this.chasingPlayer = false;
        StopCoroutine(this.chasePlayerCor);
        this.currentPoliceAction = PoliceActionE.None;
        this.currentTaskPriority = 0;

        IEnumerable<LocationNode> allNodes = Location.current.nodes.GetAllNodesOfType(LocationNodeType.COP_CHECK);
        foreach (LocationNode locationNode in allNodes)
        {
            if (AllTheTags.HasTag(locationNode.gameObject, "CHECKED_BY_COP"))
            {
                AllTheTags.RemoveTag(locationNode.gameObject, "CHECKED_BY_COP");
            }
        }
        AllTheTags.RemoveTag(EpisodeController.instance.characters.GetPlayerCharacter(0).gameObject, "BUSTED");
        AllTheTags.RemoveTag(EpisodeController.instance.characters.GetPlayerCharacter(0).gameObject, "PICKED_BY_COP");
        cops.ForEach(c =>
        {
            c.ai.owner.blackboard.SetValue<object>("tempSuspect", default(CharacterBase));
        });
        cops.ForEach(c =>
        {
            c.ai.owner.blackboard.SetValue<object>("suspectedCharacter", default(CharacterBase));
        });
        this.taskManager.CancelAllTasks();
        this.policeEventCor = StartCoroutine(this.PoliceEventCooldown(this.eventCooldown/2));
        PoliceReportMessage message = new PoliceReportMessage(null, null, EpisodeController.instance.characters.GetPlayerCharacter(0), false);
        this.CreateReportTask(message);
    }

    /// <summary>
    /// Returns the closest alive cop within 200 units of loc, or null if none qualifies.
    /// </summary>
    private Actor GetClosestAliveActor(LocationNode loc)
    {
        Actor defaultRunner = null;
        float distance = 200f;
        foreach (Actor c in cops)
        {
 
            if (c.health.IsDead())
            {
                continue;
            }
            float dist = Vector3.Distance(c.transform.position, loc.transform.position);
            
            if (dist < distance)
            {
                distance = dist;
                defaultRunner = c;
            }
        }
        return defaultRunner;

    }
    
    /// <summary>
    /// The loop keeps no early exit, so the last alive cop in list order gets CheckBodyTask. Then
    /// cops.Count - 1 backup tasks pointing at that cop are queued, for example one check and two
    /// backups for 3 cops. The backup count includes dead cops.
    /// </summary>
    private void AssignCheckBodyTask(CharacterBase body)
    {
        this.taskManager.CancelTasksForExecutants();
        Actor a = null;
        foreach (Actor c in cops)
        {
            if (!c.health.IsDead())
            {
                a = c;
            }
        }
        if (a != null)
        {
            this.taskManager.AddTask(new CheckBodyTask(body), a);
        }

        for (int i = 0; i < cops.Count - 1; i++)
        {
            this.taskManager.AddTaskWithoutLine(new BackupBodyTerritoryCopTaskFsm(a));
        }
    }

    /// <summary>
    /// Works like AssignCheckBodyTask but with CatchSuspectTask: the last alive cop catches, and
    /// cops.Count - 1 backups reference it.
    /// </summary>
    private void AssignCatchSuspectTask(CharacterBase suspect)
    {
        this.taskManager.CancelTasksForExecutants();
        Actor a = null;
        foreach (Actor c in cops)
        {
            if (!c.health.IsDead())
            {
                a = c;
            }
        }
        if (a != null)
        {
            this.taskManager.AddTask(new CatchSuspectTask(suspect), a);
        }

        for (int i = 0; i < cops.Count - 1; i++)
        {
            this.taskManager.AddTaskWithoutLine(new BackupBodyTerritoryCopTaskFsm(a));
        }
    }

    public PoliceActionE CurrentPoliceAction()
    {
        return this.currentPoliceAction;
    }

    public enum PoliceActionE
    {
        None,
        CheckBody,
        CatchSuspectActor,
        CheckTerritoryTask,
        CatchSuspectPlayer
    }
}
