/*
 * Radio trap that summons a UFO once the player has handed over two items. Each use by a
 * player-tagged activator either consumes a HakerChipItem and a SodaItem from the inventory,
 * recording each one once, or, when both are in, marks the trap used, reports the CallUfo
 * achievement and starts the UFO event. After both items are in, the prompt changes to
 * ChargeContext so that the next use makes the call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Game.AchievementController;
using static Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements;
using Interactables.Base.Interactions;
using Interactables.Items;
using Interactables.Items.Base;
using Interactables.Traps;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

public class RadioStationTrap : TrapBase, InteractionSource
{
    public FlyingUfoInteractable UFO;
    public string ChargeContext;
    public string DiscardPhrase;
    PlayerCharacter player;
    bool chipActivated;
    bool sodaActivated;
    bool itemsReady;
    public IEnumerable<Interaction> GetInteractions(CharacterBase user)
    {
        if (isUsed)
        {
            return new List<Interaction>();
        }

        var listInteraction = new List<Interaction>();

        listInteraction.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, CheckItem));
        return listInteraction;
    }

    private void CheckItem(GameObject activator, Interaction interactio)
    {
        // Non-player activators are ignored entirely.
        if (activator != null && activator.HasTag("PLAYER"))
        {
            player = activator.GetComponent<PlayerCharacter>();
            if (itemsReady)
            {
                CallAliens(activator, interactio);
            }
            else
            {
                CheckPreparing();
            }

        }
    }

    void CallAliens(GameObject activator, Interaction interactio)
    {
        SetUsed(activator, true);
        if (UFO == null) return;
		if (AchievementController.Instance != null)
			AchievementController.Instance.ProcessAchievement (EClientGameState.CallUfo);
        UFO.StartEvent();
    }

    void CheckPreparing()
    {
        bool preparing = false;
        // The inventory is copied to a list first, so destroying items below does not alter the
        // list being searched.
        List<Item> items = player.inventory.items.ToList();
        // Items are matched by full type-name string, so only these exact classes count, not
        // subclasses.
        Item item = items.Find(e => e != null && e.GetType().ToString() == "Interactables.Items.HakerChipItem");
        if (item != null && !chipActivated)
        {
            preparing = true;
            player.inventory.DestoryItem(item);
            chipActivated = true;
        }

        item = items.Find(e => e != null && e.GetType().ToString() == "Interactables.Items.SodaItem");
        if (item != null && !sodaActivated)
        {
            preparing = true;
            player.inventory.DestoryItem(item);
            sodaActivated = true;
        }

        itemsReady = (chipActivated && sodaActivated);
        if (itemsReady)
        {
            contextHelpDLString.Value = ChargeContext;
        }
        else if (!preparing)
        {
            // The discard phrase is spoken only when this use consumed nothing and the set is
            // still incomplete.
            SayDiscardPhrase();
        }
    }

    void SayDiscardPhrase()
    {
        player.hud.Say(Ui.LocalizationStrings.Get(DiscardPhrase, Ui.LocalizationStrings.Category_Interactable));
    }
}
