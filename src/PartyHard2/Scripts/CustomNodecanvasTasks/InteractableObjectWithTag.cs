/*
 * A condition that searches within radius of the agent's Actor for an interactable object that
 * carries the given tag. It claims the object by setting isLocked and writes it to the agent's
 * blackboard under targetInteractable's variable name. OnInit caches the Actor, and OnCheck calls
 * LookForIO. If the blackboard variable does not exist yet, OnCheck creates it before storing the
 * object. The check returns false for an empty tag or when no unlocked match is found.
 */
using Interactables.Base;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

[Name("Character has io with tag in radius")]
[Category("PartyHard2")]
public class InteractableObjectWithTag : ConditionTask<GraphOwner>
{
    public BBParameter<InteractableObject> targetInteractable;
    private Actor actor;
    public BBParameter<float> radius;
    public BBParameter<string> tag;
    public BBParameter<bool> ignoreVisibility;

    protected override string OnInit()
    {
        actor = agent.GetComponent<Actor>();

        return null;
    }

    protected override bool OnCheck()
    {
        // An empty tag fails the check before any range query is made.
        if (string.Empty.Equals(tag.value))
            return false;

        var io = LookForIO();

        if (io == null)
            return false;

        // The variable is created with the parameter's type, so the SetValue below always has a
        // slot to write to.
        if (agent.blackboard.GetVariable(targetInteractable.name) == null)
            agent.blackboard.AddVariable(targetInteractable.name, targetInteractable.varType);

        agent.blackboard.SetValue(targetInteractable.name, io);

        return true;
    }

    private InteractableObject LookForIO()
    {
        var allInteractablesInRange = EpisodeController.instance.interactables.GetAllInteractablesInRangeList(
            actor.transform.position,
            radius.value,
            ignoreVisibility.value);

        // This is a Fisher–Yates shuffle: each slot i swaps with a random index from i to the end.
        // When several objects match, the claimed one can therefore differ from one check to the
        // next.
        for (int i = 0; i < allInteractablesInRange.Count; i++)
        {
            // Randomize the list order of produced results
            var index = Random.Range(i, allInteractablesInRange.Count);
            var output = allInteractablesInRange[i];
            allInteractablesInRange[i] = allInteractablesInRange[index];
            allInteractablesInRange[index] = output;
        }

        if (allInteractablesInRange.Count <= 0)
            return null;

        InteractableObject retVal = null;

        foreach (var interactableObject in allInteractablesInRange)
        {
            if (interactableObject != null)
            {
                // The BOSS tag must agree on both sides. A non-BOSS actor matches only non-BOSS
                // objects with the tag, and a BOSS actor matches only BOSS objects with the tag.
                if (interactableObject.gameObject.HasTag(tag.value) &&
                    !interactableObject.gameObject.HasTag("BOSS") &&
                    !actor.gameObject.HasTag("BOSS") ||
                    interactableObject.gameObject.HasTag(tag.value) &&
                    interactableObject.gameObject.HasTag("BOSS") &&
                    actor.gameObject.HasTag("BOSS"))
                {
                    retVal = interactableObject.GetComponent<InteractableObject>();
                    // Locked matches are dropped and the search continues. The first unlocked
                    // match is locked and returned, so later searches skip it while it stays
                    // locked.
                    if (!retVal.isLocked)
                    {
                        retVal.isLocked = true;
                        break;
                    }
                    retVal = null;
                }
            }
        }

        return retVal;
    }
}
