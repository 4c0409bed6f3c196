/*
 * Has no listener of its own, so completion is left to base calls such as SetDone.
 */
using Ui;
using UnityEngine;

public class TextObjective : ObjectiveBase
{
    protected override void BeforeInit()
    {
    }

    public void UpdateTask()
    {
    }
}
