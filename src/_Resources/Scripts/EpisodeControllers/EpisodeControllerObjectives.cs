/*
 * Builds the objective list from the children of an "_Objectives" transform and registers each
 * with the in-game UI. It then runs a per-frame coroutine that updates and checks them. In Twitch
 * mode only children whose index is in the Twitch list, or index 12, are kept; the others are
 * destroyed. SetObjectivesPaused stops the loop at whichever objective it reached.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.TwitchControllers;
using Ui.Ingame;
using UnityEngine;

public class EpisodeControllerObjectives : EpisodeControllerBase
{
    List<Objective> objectiveList = new List<Objective>();
    public bool pauseObjectives;

    Transform objectivesRoot;
    Transform ObjectivesRoot {
        get {
            // Found or created on first access, so it exists before CreateObjectiveGo or Init
            // reads it.
            if(objectivesRoot == null) {
                objectivesRoot = transform.FindChild("_Objectives");

                if(objectivesRoot == null) {
                    GameObject go = new GameObject();
                    objectivesRoot = go.transform;
                    objectivesRoot.parent = transform;
                    objectivesRoot.name = "_Objectives";
                }
            }
            return objectivesRoot;
        }
    }

    public GameObject CreateObjectiveGo() {
        GameObject go = new GameObject();
        go.transform.parent = ObjectivesRoot.transform;
        // The parent is set first, so childCount already includes the new object: with 2 existing
        // children it becomes "_Objective3".
        go.name ="_Objective" + ObjectivesRoot.childCount;
        return go;
    }

    public void Init() {

        if(TwitchController.Instance != null && TwitchController.Instance.TWITCH_ENABLED && (TwitchController.Instance.ObjectivesList.Count > 0))
        {
            // GetComponentInChildren also checks the object itself, so this returns the root's own
            // Transform and the loop walks its direct children.
            Transform t = ObjectivesRoot.transform.GetComponentInChildren<Transform>();
            int count = 0;
            foreach (Transform child in t)
            {

                Objective o = (Objective)child.GetComponent(typeof(Objective));
                // The index counts every child, with or without an Objective; Unity defers
                // Destroy, so the iteration over children isn't disturbed.
                if (o != null && (TwitchController.Instance.ObjectivesList.Contains(count) || count == 12))
                {
                    objectiveList.Add(o);
                }
                else
                {
                    Destroy(child.gameObject);
                }

                count++;
            }
        }
        else
        {
            foreach (Transform child in ObjectivesRoot.transform)
            {
                Objective o = (Objective)child.GetComponent(typeof(Objective));
                if (o != null)
                {
                    objectiveList.Add(o);
                }
            }
        }
        foreach (Objective o in objectiveList) {
            o.Init();
            IngameUi.instance.AddObjectiveUi(o);
        }

        StartCoroutine(ProcessObjectives());
    }

    public void RefreshObjectives() {
        foreach(Objective o in objectiveList) {
            o.Init();
        }
    }

    public IEnumerator ProcessObjectives() {

        while(true) {

            foreach(Objective o in objectiveList) {
                // A pause waits here and resumes at the same objective, so one pass may span many
                // frames.
                while(pauseObjectives) {
                    yield return null;
                }

                if(o.IsUpdatable()) {
                    o.OnUpdate();
                }
            }

            // Updates run for all objectives before any activation check in the same pass.
            foreach(Objective o in objectiveList) {
                while(pauseObjectives) {
                    yield return null;
                }

                o.CheckActivation();
            }

            yield return null;
        }
    }

    public void SetObjectivesPaused(bool newValue) {
        pauseObjectives = newValue;
    }

    IEnumerable<Objective> GetAllActiveObjectives() {
        return objectiveList.Where(o => o.GetState() == ObjectiveBase.ObjectiveState.ACTIVE);
    }


}
