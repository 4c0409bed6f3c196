/*
 * Finishes and reveals itself when an item is used whose class matches any entry of itemsExample.
 */
using System.Collections.Generic;
using Interactables.Items.Base;
using Ui;
using UnityEngine;

public class UseTargetItemObjective : ObjectiveBase
{
    TinyMessenger.TinyMessageSubscriptionToken token;

    public List<Item> itemsExample;

    protected override void BeforeInit()
    {
        token = Messenger.episode.Subscribe<UseItemMessage>(onItemGot);
    }

    void onItemGot(UseItemMessage obj)
    {
        foreach (var item in itemsExample)
        {
            // The match is by runtime type, not by instance, so any item of the same class as an
            // example counts.
            if (item.GetType() == obj.goItem.GetType())
            {
                ShowTask();
                isFinished = true;
                OnUpdate();
                Messenger.episode.Unsubscribe<UseItemMessage>(token);
            }
        }
    }
}
