using System;
using System.Collections;
using System.Collections.Generic;
using NodeCanvas.Framework;
using UnityEngine;

// The actions an objective runs when it is activated or done: NodeCanvas actions run one after another on this object.
public class ActionList : MonoBehaviour
{
    public List<ActionTask> actions = new List<ActionTask>();

    public void Execute()
    {
        Execute(null);
    }

    public void Execute(Action onFinished)
    {
        if (actions.Count == 0)
        {
            if (onFinished != null) onFinished();
            return;
        }
        StartCoroutine(Run(onFinished));
    }

    private IEnumerator Run(Action onFinished)
    {
        var blackboard = GetComponentInParent<Blackboard>();
        foreach (var action in actions)
        {
            if (action == null) continue;
            while (action.Execute(this, blackboard) == Status.Running)
            {
                yield return null;
            }
        }
        if (onFinished != null) onFinished();
    }
}
