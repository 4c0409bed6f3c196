/*
 * Manages a character's fixed four-slot item array: picking items up, dropping, consuming and
 * destroying them, and tracking the selected slot. Pickups go through TakeItem, which publishes a
 * message on the episode messenger, frees a slot when the inventory is full and parents the item
 * under inventoryRoot. Many changes end in CheckCraftUI, so the attached InventoryCraftController
 * re-evaluates crafting. Init must run first, because it creates that controller and absorbs items
 * already placed under inventoryRoot. Changing the selection hides every item mesh, notifies the
 * unselected items and shows the current item only when that is allowed.
 */
using System;
using Assets.Scripts.Audio;
using static Assets.Scripts.Audio.AudioBank;
using Interactables;
using Interactables.Base;
using Interactables.Items.Base;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Interactables.Containers;
using Interactables.Items;
using pumpkin.events;

public class CharacterInventory : CharacterBase
{
    /// <summary>
    /// This is the slot count: items is allocated at this size and SelectItem clamps indices to
    /// 0..3.
    /// </summary>
    private const int MAX_INVENTORY_SIZE = 4;

    public Transform inventoryRoot;
    public Transform dropHook;

    /// <summary>
    /// Slots may hold null, and nothing compacts the array, so an item stays in its slot until it
    /// is removed.
    /// </summary>
    [HideInInspector]
    public Item[] items = new Item[MAX_INVENTORY_SIZE];

    /// <summary>
    /// SelectItem is the only setter and clamps the value, so it always stays in 0..3; it can point
    /// at an empty slot.
    /// </summary>
    public int currentItemIndex { get; private set; }

    /// <summary>
    /// DropItem uses this id to look up the player character whose inventory counts as the current
    /// player's.
    /// </summary>
    public int playerID;

    public InventoryCraftController inventoryCraftController;

    /// <summary>
    /// This starts false, so GetAvailableInteraction returns null for a non-empty slot 0 until
    /// SetCanUse(true) is called.
    /// </summary>
    bool canUseItems = false;

    public override void Init()
    {
        base.Init();
        // The controller must exist before the TakeItem calls below, because TakeItem ends with
        // CheckCraftUI.
        inventoryCraftController = gameObject.AddComponent<InventoryCraftController>();
        inventoryCraftController.Init();

        Item[] preloadedItems;
        // Items already childed under inventoryRoot are taken without sound and flagged as being
        // in the inventory.
        preloadedItems = inventoryRoot.GetComponentsInChildren<Item>();

        foreach (Item item in preloadedItems)
        {
            TakeItem(item, false);
            InteractableObject interactable = item.GetComponent<InteractableObject>();

            interactable.inInventory = true;

            item.owner = this;
            
        }
    }

    public void TakeItem(Item pickup, bool playSound = true)
    {
        // The message is published before the item is stored, so listeners hear of the pickup even
        // when a full inventory forces another item out first.
        Messenger.episode.Publish(new GetItemMessage(pickup));
        AddReplaceItem(pickup, playSound);
        CheckCraftUI();
    }

    private void AddReplaceItem(Item item, bool playSound)
    {
        // When all four slots are filled, one item is dropped first: the selected item, or slot 3
        // if the selected item is undropppable. For example, with a full inventory and an
        // undropppable item selected at index 1, slot 3 is dropped and the new item lands in slot
        // 3.
        if (IsInventoryFull())
        {
            if (!GetCurrentItem().undropppable)
            {
                DropCurrentItem();
            }
            else
            {
                DropItem(3);
            }
        }

        if (playSound) AppController.instance.audio.PlayOneShot(AudioSample.Pick_Up);

        item.transform.parent = inventoryRoot;
        item.transform.localPosition = Vector3.zero;

        item.MarkTaken(this);

        // set item within subitem suppport
        SetOwnerSubItem(item);

        item.SetPositionInInventory();

        // The free slot is looked up after the optional drop, so on a full inventory it is the
        // slot that was just emptied. GetFirstFreeIndex returns 0 when nothing is free.
        int newPosition = GetFirstFreeIndex();
        items[newPosition] = item;
    }

    /// <summary>
    /// Copies the given item's owner to every Item component on the same GameObject, including
    /// itself, so sibling components share one owner.
    /// </summary>
    private void SetOwnerSubItem(Item item)
    {
        item.GetComponents<Item>().ToList().ForEach(e => e.owner = item.owner);
    }

    /// <summary>
    /// Visits every slot by index; DropItem returns early for empty slots.
    /// </summary>
    public void DropAllItems()
    {
        for (int i = 0; i < items.Length; i++)
        {
            DropItem(i);
        }
    }

    public void DropCurrentItem()
    {
        DropItem(currentItemIndex);
    }

    /// <summary>
    /// Finds the slot by reference equality with this exact instance; an item that is not in the
    /// inventory is ignored.
    /// </summary>
    public void DropItem(Item item)
    {
        bool found = false;
        int i = 0;
        foreach (var inventoryItem in items)
        {
            if (inventoryItem == item)
            {
                found = true;
                break;
            }

            i++;
        }

        if (found)
        {
            DropItem(i);
        }
    }

    private void DropItem(int id)
    {
        var item = items[id];

        if (item == null)
        {
            return;
        }

        AppController.instance.audio.PlayOneShot(AudioSample.Put_Down);

        PlayerCharacter player = EpisodeController.instance.characters.GetPlayerCharacter(playerID);

        // This is true when the slot's item belongs to the player found by playerID. A missing
        // player makes it false.
        bool ownerIsCurrentPlayer = player != null &&
            items[id].owner.gameObject == player.inventory.gameObject;

        bool dropIsNotPrefab = true;

        GameObject itemInChestPrefab = dropIsNotPrefab ? null : LevelItemChest.GetPrefabByStringItemPrefab(items[id].name);

        // This branch detaches the item, places it at dropHook, empties the slot and returns the
        // selection to slot 0, which may be empty.
        if (ownerIsCurrentPlayer || (dropIsNotPrefab && itemInChestPrefab == null || item.name == "pref_polaroidPhoto1Item"))
        {
            item.UnMarkTaken();
            item.transform.parent = null;
            item.transform.position = dropHook.transform.position;
            items[id] = null;

            SelectItem(0);
        }
        else
        {
            var interactableObject = items[id].GetComponent<InteractableObject>();
            EpisodeController.instance.interactables.UnregisterInteractable(interactableObject);

            Destroy(items[id].gameObject);
            if (itemInChestPrefab != null)
            {
                var itemPrefab = Instantiate(itemInChestPrefab);
                var itemInteractableObject = itemPrefab.GetComponent<InteractableObject>();

                itemPrefab.transform.position = dropHook.transform.position;
                itemPrefab.transform.rotation = Quaternion.identity;

                EpisodeController.instance.interactables.RegisterInteractabe(itemInteractableObject);
            }
        }

        CheckCraftUI();
    }

    public void ConsumeCurrentItem()
    {
        ConsumeItem(currentItemIndex);
    }

    /// <summary>
    /// For each requested item, destroys the first slot from 1 to 3 with the same ItemCraftId. Slot
    /// 0 is not searched, and each request removes at most one item, so two requests with the same
    /// craft id remove two matching slots. There is no reselection or crafting recheck here.
    /// </summary>
    public void DestroyItems(Item[] itemsToDestroy)
    {
        var itemsLength = itemsToDestroy.Length;

        foreach (var itemToDestroy in itemsToDestroy)
        {
            for (int i = 1; i < MAX_INVENTORY_SIZE; i++)
            {
                if (items[i] != null && items[i].ItemCraftId == itemToDestroy.ItemCraftId)
                {
                    Destroy(items[i].gameObject);
                    itemsLength--;
                    items[i] = null;

                    if (itemsLength <= 0)
                    {
                        break;
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Counts the non-empty slots of the inventory reached through the inherited inventory member.
    /// </summary>
    public int GetItemsCount()
    {
        var count = 0;

        for (int i = 0; i < inventory.items.Length; i++)
        {
            if (inventory.items[i] != null)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Destroys any slot from 1 to 3 that holds this exact instance, without reselecting or
    /// rechecking crafting.
    /// </summary>
    public void DestroyItem(Item item)
    {
        for (int i = 1; i < MAX_INVENTORY_SIZE; i++)
        {
            if (items[i] == item)
            {
                Destroy(items[i].gameObject);
                items[i] = null;
            }
        }

    }

    /// <summary>
    /// The selected slot must be occupied; afterwards the selection returns to slot 0.
    /// </summary>
    public void DestoryCurrentItem()
    {
        Destroy(items[currentItemIndex].gameObject);
        items[currentItemIndex] = null;
        SelectItem(0);
    }

    /// <summary>
    /// Matches by ItemCraftId rather than by instance and removes only the first match in slots 1
    /// to 3, then returns. CheckCraftUI runs only when nothing matched; the SelectItem(0) call
    /// rechecks crafting readiness.
    /// </summary>
    public void DestoryItem(Item item)
    {
        for (int i = 1; i < MAX_INVENTORY_SIZE; i++)
        {
            if (items[i] != null && items[i].ItemCraftId == item.ItemCraftId)
            {
                Destroy(items[i].gameObject);
                items[i] = null;

                i--;
                SelectItem(0);

                return;
            }
        }

        CheckCraftUI();
    }

    /// <summary>
    /// After a slot is cleared, the index steps back so the same slot is checked again, now empty,
    /// before the loop moves on. SelectItem(0) runs once for each destroyed item.
    /// </summary>
    public void DestoryAllItem()
    {
        for (int i = 0; i < MAX_INVENTORY_SIZE; i++)
        {
            if (items[i] != null)
            {
                Destroy(items[i].gameObject);
                items[i] = null;

                i--;
                SelectItem(0);
            }
        }
    }

    private void ConsumeItem(int id)
    {
        var item = items[id];

        if (item == null)
        {
            return;
        }

        // The item is detached and moved to dropHook before Consume runs, so it is already out of
        // the inventory when its own consume logic executes.
        item.UnMarkTaken();
        item.transform.parent = null;
        item.transform.position = dropHook.transform.position;
        items[id] = null;
        SelectItem(0);


        item.Consume();

        CheckCraftUI();
    }

    public Item GetCurrentItem()
    {
        return items[currentItemIndex];
    }

    /// <summary>
    /// The order matters: all meshes are hidden, the index is clamped (7 becomes 3, -1 becomes 0),
    /// every non-selected item is told it is deselected, crafting readiness is rechecked, and then
    /// only the new current item's mesh may be shown.
    /// </summary>
    public void SelectItem(int newIndex)
    {
        HideMeshItems();
        currentItemIndex = Mathf.Clamp(newIndex, 0, MAX_INVENTORY_SIZE - 1);
        OnDeselectEvent(currentItemIndex);

        inventoryCraftController.CheckIfReadyForCraft();
        ShowMeshItem();
    }

    public void HideMeshItems()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                items[i].SetMeshActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the current item's mesh only if the item is flagged noHideMesh and this character is
    /// neither liftable nor lifted. It expects a Liftable component on the same GameObject.
    /// </summary>
    public void ShowMeshItem()
    {
        Liftable liftable = GetComponent<Liftable>();
        if (items[currentItemIndex] != null && items[currentItemIndex].noHideMesh &&
            !liftable.liftable && !liftable.lifted)
        {
            items[currentItemIndex].SetMeshActive(true);
        }

    }

    private void OnDeselectEvent(int selectIndex)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                if (i != selectIndex) items[i].OnDeselectItem();
            }
        }
    }

    /// <summary>
    /// Returns one of three results: an empty list when slot 0 is empty, null when item use is
    /// disabled, or otherwise the current item's use interactions. When the selected slot is empty,
    /// it falls back to slot 0's interactions.
    /// </summary>
    public IEnumerable<Interactables.Base.Interactions.Interaction> GetAvailableInteraction()
    {
        if (items[0] == null)
        {
            return new List<Interactables.Base.Interactions.Interaction>();
        }

        if (!canUseItems)
        {
            return null;
        }

        if (GetCurrentItem() == null)
        {
            return items[0].GetUseInteractions();
        }

        return GetCurrentItem().GetUseInteractions();
    }

    private int GetNextItem(int index)
    {
        var found = false;
        int newIndex = 0;

        for (int i = index; i >= 0; i--)
        {
            if (items[i] != null)
            {
                found = true;
                newIndex = i;
                break;
            }
        }

        if (!found)
        {
            newIndex = GetFirstTakenIndex();
        }

        return newIndex;
    }

    private int GetFirstTakenIndex()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the lowest empty index. It also returns 0 when every slot is filled, so the result
    /// alone cannot tell a free slot 0 from a full inventory.
    /// </summary>
    private int GetFirstFreeIndex()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == null)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// Full means four non-null entries, counted over the whole array.
    /// </summary>
    private bool IsInventoryFull()
    {
        return items.Count(i => i != null) >= MAX_INVENTORY_SIZE;
    }

    public void SetCanUse(bool newCanUse)
    {
        canUseItems = newCanUse;
    }

    /// <summary>
    /// Passes dir to every occupied slot whose item allows flipping, whether selected or not.
    /// </summary>
    public void FlipItems(int dir)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] != null && items[i].canFlip)
            {
                items[i].FlipItem(dir);
            }
        }
    }

    private void CheckCraftUI()
    {
        // Component availability is evaluated before readiness for crafting.
        inventoryCraftController.CheckIfHasComponentsForCraft();
        inventoryCraftController.CheckIfReadyForCraft();
    }
}
