/*
 * Finishes when an object enters the configured zone while the objective is active. BeforeInit
 * subscribes CheckEntered to the zone and points a direction marker at it, and ShowTask switches
 * the zone object on.
 */
using UnityEngine;

public class PlaceToLocationObjective : ObjectiveBase
{
    [Header("Objective specific")] public ActiveZone zone;
    public bool finishOnEnter = true;
    public string Tag = string.Empty;

    protected override void BeforeInit()
    {
        if (zone != null)
        {
            zone.Subscribe(CheckEntered);
            CreateObjectiveDirection(zone.transform, this);
        }
        else
        {
            Debug.LogWarning("There is no zone for objective " + gameObject.name);
        }
    }

    public void ActivateTask()
    {
        currentState = ObjectiveState.ACTIVE;
        ShowTask();
    }

    public override void ShowTask()
    {
        base.ShowTask();
        if (zone != null)
        {
            zone.gameObject.SetActive(true);
        }
    }

    public void CheckEntered(GameObject obj)
    {
        // An empty Tag accepts any object; otherwise only objects with that tag count, and others
        // return before OnUpdate.
        if(!string.IsNullOrEmpty(Tag) && !obj.HasTag(Tag)) return;

        if (!isFinished && IsActive() && finishOnEnter)
        {
            isFinished = true;
        }

        OnUpdate();
    }
}
