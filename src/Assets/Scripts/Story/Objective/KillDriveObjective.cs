/*
 * Finishes after count KillDriveMessage messages, each lowering count by one. On finishing it
 * reveals a hidden task and unsubscribes, and the isFinished check ignores any message that still
 * arrives.
 */
using UnityEngine;

public class KillDriveObjective : ObjectiveBase
{
    private TinyMessenger.TinyMessageSubscriptionToken token;

    public int count = 1; 

    protected override void BeforeInit()
    {
        token = Messenger.episode.Subscribe<KillDriveMessage>(onItemGot);
    }

    private void onItemGot(KillDriveMessage obj)
    {
        if (isFinished)
        {
            return;
        }
        count--;
        if (count <= 0)
        {
            isFinished = true;

            if (isHidden)
            {
                ShowTask();
            }
            Messenger.episode.Unsubscribe<KillDriveMessage>(token);
        }
        OnUpdate();
    }

}
