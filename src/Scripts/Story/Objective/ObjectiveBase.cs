/*
 * Objective state machine used by all objective components. Init resets the state, lets the
 * subclass subscribe in BeforeInit, and activates at once when there are no dependencies;
 * otherwise CheckActivation activates later. Subclasses set isFinished and call OnUpdate. For an
 * ACTIVE objective this runs Finish, which moves to FINALIZING, runs the onDone list with
 * FinalizeObjective to set FINISHED, and records completion and achievements. ObjectiveGroup and
 * ObjectiveDepends let activation wait on any one of several groups of objectives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Integrations.AlienFx.Scenarios;
using Ui;
using Ui.Ingame;
using Ui.Ingame.Objectives;
using Assets.Scripts.Ui.LevelSelect;
using static Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements;
using Assets.Scripts.TwitchControllers;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class ObjectiveBase : MonoBehaviour, Objective
{
    /// <summary>
    /// When false, CreateObjectiveDirection adds no arrow.
    /// </summary>
    [Header("System")] public bool showDirections = true; //for direction arrows

    [Header("Dependencies")] public List<ObjectiveBase> dependsOn;

    [Header("Advices")] public Dialog advice;
    public string contextHelp;

    [Header("Activation")] public ActionList onActivated;

    [Header("On Done")] public ActionList onDone;

    public enum ObjectiveDoneStat
    {
        None = 0,
        Corrupt = 1,
        Drug = 2,
        Stealth = 3,
        Mystic = 4,
    }

    public ObjectiveState currentState;
    /// <summary>
    /// Activate copies this into currentState. Its default value is ACTIVE, and DeActivate on a
    /// disabled objective stores FAILED here, so revealing that objective later shows it as failed.
    /// </summary>
    private ObjectiveState backLogState;
    public bool isOptional;

    public bool isHidden;

    [Header("Add to UpdateList")] public bool isUpdatable;

    [Header("Set 'FALSE' to hide in screens")]
    public bool IsTrackable = true;


    [Header("Stat values")] public ObjectiveDoneStat DoneStat = ObjectiveDoneStat.None;
    public int DoneStatValue;

    protected bool initialized;
    /// <summary>
    /// Setting this alone changes nothing; OnUpdate turns it into completion, and only while the
    /// state is ACTIVE.
    /// </summary>
    protected bool isFinished; //flag for soft finishing objective

    protected DynamicLocalizedString objectiveText;

    protected ObjectiveDirection objectiveDirection;
    public ObjectiveUi uiObj;

    public bool forceAchievement;
    public EClientGameState achievementTrigger;

    protected ObjectiveBase()
    {
    }

    public virtual void Process()
    {
    }

    public ObjectiveUi GetUi()
    {
        return uiObj;
    }

    /// <summary>
    /// The immediate OnUpdate refreshes the view. It can also complete an objective whose finish
    /// was waiting for a UI.
    /// </summary>
    public void SetUi(ObjectiveUi go)
    {
        uiObj = go;
        OnUpdate();
    }

    public ObjectiveState GetState()
    {
        return currentState;
    }

    /// <summary>
    /// A failed objective stays failed; the view is still refreshed.
    /// </summary>
    public void SetDone()
    {
        if (currentState != ObjectiveState.FAILED)
        {
            isFinished = true;
        }
        OnUpdate();
    }

    public virtual void Init()
    {
        // A DISABLE state is kept, so hidden objectives stay hidden until ShowTask.
        if (currentState != ObjectiveState.DISABLE)
            currentState = ObjectiveState.NOT_ACTIVE;

        // BeforeInit runs while initialized is still false, so the OnUpdate inside Activate
        // returns early. The final OnUpdate below does the real first update.
        BeforeInit();

        // Null entries are dropped so that PrerequirementsDone never dereferences null and an
        // all-null list counts as having no dependencies.
        dependsOn.RemoveAll(o => o == null);

        if (dependsOn.Count == 0 && currentState != ObjectiveState.DISABLE)
        {
            Activate();
        }

        objectiveText = new DynamicLocalizedString(contextHelp, LocalizationStrings.Category_OBJECTIVES);

        initialized = true;
        OnUpdate();
    }

    protected virtual void BeforeInit()
    {
    }

    /// <summary>
    /// Creates two child objects holding the onActivated and onDone action lists. Activate and
    /// Finish call Execute on these lists without a null check.
    /// </summary>
    public void EditorInit()
    {
        GameObject child;

        child = new GameObject();
        child.transform.parent = transform;
        child.name = "_onActivatedAL";
        onActivated = child.AddComponent<ActionList>();

        child = new GameObject();
        child.transform.parent = transform;
        child.name = "_onDoneAL";
        onDone = child.AddComponent<ActionList>();
    }

    /// <summary>
    /// This does nothing before Init. Finish moves the state to FINALIZING, so later calls do not
    /// finish again. When uiObj is null, Finish returns early and the state stays ACTIVE, so
    /// completion is retried on each later update.
    /// </summary>
    public virtual void OnUpdate()
    {
        if (!initialized)
            return;

        if (currentState == ObjectiveState.ACTIVE)
        {
            Process();
            if (isFinished)
                Finish();
        }

        if (uiObj != null)
            uiObj.UpdateView();
    }

    public void CheckActivation()
    {
        if (!initialized)
            return;


        // Only NOT_ACTIVE objectives activate here; DISABLE ones wait for ShowTask.
        if (currentState == ObjectiveState.NOT_ACTIVE && PrerequirementsDone())
            Activate();
    }

    /// <summary>
    /// Has an effect only on a DISABLE objective.
    /// </summary>
    public virtual void ShowTask()
    {
        if (currentState == ObjectiveState.DISABLE)
            Activate();
    }

    /// <summary>
    /// A hidden objective keeps its DISABLE state, and the failure is parked in backLogState. When
    /// Twitch is enabled, failing also triggers a player arrest.
    /// </summary>
    public void DeActivate()
    {
        if (currentState == ObjectiveState.DISABLE)
        {
            backLogState = ObjectiveState.FAILED;
        }
        else
            currentState = ObjectiveState.FAILED;

        if (TwitchController.Instance != null && TwitchController.Instance.TWITCH_ENABLED)
            EpisodeController.instance.ProcessPlayerCharacterArrest();

        if (uiObj != null)
            uiObj.UpdateView();
    }

    protected virtual void Activate()
    {
        // Both branches leave currentState equal to backLogState: ACTIVE by default, or FAILED
        // after a hidden failure.
        if (backLogState == ObjectiveState.ACTIVE)
            currentState = ObjectiveState.ACTIVE;
        else
            currentState = backLogState;


        if (objectiveDirection != null)
        {
            objectiveDirection.activated = true;
        }

        onActivated.Execute();

        // A hidden objective skips the view refresh and OnUpdate here, so a pending finish is
        // handled on its next update.
        if (isHidden && currentState != ObjectiveState.FINISHED)
            return;

        if (uiObj != null)
            uiObj.UpdateView();

        OnUpdate();
    }

    /// <summary>
    /// Leaves the state at FINALIZING; FINISHED is set only by FinalizeObjective, which is handed
    /// to the onDone list.
    /// </summary>
    private void Finish()
    {
        if (uiObj == null)
            return;

        currentState = ObjectiveState.FINALIZING;

        if (objectiveDirection != null)
        {
            objectiveDirection.activated = false;
        }

        onDone.Execute(FinalizeObjective);

        if (AppControllerIntegrations.IsAlienFxIntegratable)
            AlienFxIntegration.instance.PlayScenario(AlienFxScenarioId.TAKS_COMPLETE);

        uiObj.UpdateView();

        // Completion is recorded under the scene name with contextHelp as the key.
        LevelObjectivesController.instance.SetObjectiveDone(SceneManager.GetActiveScene().name, contextHelp);

        if (forceAchievement)
        {
            ProcessAchievement();
        }
        
        if (isHidden && AchievementController.Instance != null)
        {
            // The key joins the level index and contextHelp, so index 3 and "findKey" give
            // "3findKey".
            AchievementController.Instance.ProcessHiddenAchievement(AppController.instance.levels.GetCurrLevelMeta().index + contextHelp);
        }
    }


    /// <summary>
    /// KillAll uses the current level index; every other trigger is passed straight through.
    /// </summary>
    public virtual void ProcessAchievement()
    {
        if (AchievementController.Instance != null)
        {
            if (achievementTrigger == EClientGameState.KillAll)
            {
                AchievementController.Instance.ProcessKillAllAchievement(AppController.instance.levels.GetCurrLevelMeta().index);
            }
            else
            {
                AchievementController.Instance.ProcessAchievement(achievementTrigger);
            }
        }
    }

    private void FinalizeObjective()
    {
        currentState = ObjectiveState.FINISHED;
    }

    /// <summary>
    /// Dependencies that are still FINALIZING do not count as done.
    /// </summary>
    public virtual bool PrerequirementsDone()
    {
        if (dependsOn.Count == 0)
            return true;

        return dependsOn.All(r => r.currentState == ObjectiveState.FINISHED);
    }


    /// <summary>
    /// ACTIVE is 0, so it is the default for both currentState and backLogState.
    /// </summary>
    public enum ObjectiveState
    {
        ACTIVE = 0, //Objective started but not finished
        FINISHED,
        NOT_ACTIVE, //Initialized but dependencies not completed
        FINALIZING,
        FAILED,
        DISABLE //Objective hidden, to active it use ShowTask of main object
    }

    public bool IsActive()
    {
        return currentState == ObjectiveState.ACTIVE;
    }

    public bool IsHidden()
    {
        return isHidden;
    }

    public bool IsOptional()
    {
        return isOptional;
    }

    public bool IsUpdatable()
    {
        return isUpdatable;
    }

    public bool ShowAdvice()
    {
        if (advice == null)
        {
            Debug.LogWarning("No advice text for objective.");
            return false;
        }

        advice.Play();
        return true;
    }


    /// <summary>
    /// Returns true only when the dependency was added; duplicates are rejected.
    /// </summary>
    public bool AddDependency(ObjectiveBase dependency)
    {
        if (dependsOn == null)
            dependsOn = new List<ObjectiveBase>();

        if (!dependsOn.Contains(dependency))
        {
            dependsOn.Add(dependency);
            return true;
        }

        return false;
    }

    /// <summary>
    /// A null list is replaced with an empty one and false is returned.
    /// </summary>
    public bool RemoveDependency(ObjectiveBase dependency)
    {
        if (dependsOn == null)
        {
            dependsOn = new List<ObjectiveBase>();
            return false;
        }

        if (dependsOn.Contains(dependency))
        {
            dependsOn.Remove(dependency);
            return true;
        }
        return false;
    }


    /// <summary>
    /// The stored arrow is switched on by Activate and off by Finish.
    /// </summary>
    protected void CreateObjectiveDirection(Transform transform, ObjectiveBase objective)
    {
        if (showDirections)
            objectiveDirection = IngameUi.instance.AddObjectiveDirection(transform, objective);
    }


    /// <summary>
    /// objectiveText is created in Init, so this depends on Init having run. Optional objectives
    /// get a "* " prefix.
    /// </summary>
    public virtual string GetText()
    {
        if (isOptional)
        {
            return "* " + objectiveText.Value;
        }

        return objectiveText.Value;
    }
}

[Serializable]
public class ObjectiveGroup
{
    public List<ObjectiveBase> objectiveGroup;
    public string name = "Group";

    /// <summary>
    /// An empty group counts as finished.
    /// </summary>
    public bool Finished()
    {
        if (objectiveGroup.Count == 0)
            return true;

        return objectiveGroup.All(r => r.currentState == ObjectiveBase.ObjectiveState.FINISHED);
    }
}

/// <summary>
/// Calculated dependencies of previous objective groups
/// </summary>
public class ObjectiveDepends : ObjectiveBase
{
    [Header("Depend Groups")] public List<ObjectiveGroup> dependGroups;

    /// <summary>
    /// Any single finished group is enough; for example, with groups [A, B] and [C], finishing C
    /// alone activates this objective.
    /// </summary>
    public override bool PrerequirementsDone()
    {
        if (dependGroups.Count == 0) return true;

        return dependGroups.Any(r => r.Finished());
    }

    /// <summary>
    /// Activation depends on dependGroups instead of dependsOn, and unlike the base Init this ends
    /// without a final OnUpdate.
    /// </summary>
    public override void Init()
    {
        if (currentState != ObjectiveState.DISABLE)
            currentState = ObjectiveState.NOT_ACTIVE;

        BeforeInit();

        dependsOn.RemoveAll(o => o == null);

        if (dependGroups.Count == 0 && currentState != ObjectiveState.DISABLE)
            Activate();

        objectiveText = new DynamicLocalizedString(contextHelp, LocalizationStrings.Category_OBJECTIVES);

        initialized = true;
    }
}
