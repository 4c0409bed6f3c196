/*
 * Handles crafting from a character's inventory. Init must run first: it loads the
 * InventoryItemsPool from Resources, resolves each recipe's Item references through Ensure, and
 * finds the CharacterInventory. CheckIfReadyForCraft asks the pool for a recipe that uses the
 * selected item and whose components are all held, then stores the result, the items to consume
 * and the highlight slot. CraftItem consumes that stored state: it instantiates and announces the
 * result, registers it, destroys the consumed inputs and gives the new item to the inventory.
 * RecipeItem and RecipeComponent hold inspector-set prefabs plus hidden Item references that
 * Ensure fills.
 */
using Interactables.Base;
using Interactables.Base.Items;
using Interactables.Containers;
using Interactables.Items.Base;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Interactables
{
    public class InventoryCraftController : MonoBehaviour
    {
        private Item itemToCraft;

        private Item[] itemsInRecipe;
        private Item[] itemsToDestruct;

        private bool readyForCraft;
        private bool hasComponentsForCraft;

        /// <summary>
        /// -1 means no slot is highlighted.
        /// </summary>
        public int inventorySlotToHighLight = -1;

        public InventoryItemsPool inventoryItemsPool;

        private CharacterInventory inventory;

        public void Init()
        {            
            inventoryItemsPool = Resources.Load<InventoryItemsPool>("InventoryItemsPool");

            inventoryItemsPool.Ensure();

            inventory = GetComponentInParent<CharacterInventory>();
        }

        public bool ReadyForCraft
        {
            get => readyForCraft;
            set => readyForCraft = value;
        }

        public bool HasComponentsForCraft 
        {
            get => hasComponentsForCraft;
            set => hasComponentsForCraft = value;
        }

        /// <summary>
        /// Only reports whether some recipe is complete, without regard to the selected item.
        /// </summary>
        public void CheckIfHasComponentsForCraft() {
            HasComponentsForCraft = inventoryItemsPool.CheckHasComponentsForCraft(inventory.items);
        }

        public void CheckIfReadyForCraft()
        {
            // Fills itemToCraft, itemsToDestruct and itemsInRecipe, which CraftItem reads, so this
            // must run before CraftItem.
            ReadyForCraft = inventoryItemsPool.CheckAvailableRecipes(inventory.currentItemIndex, inventory.items,out itemToCraft, out itemsToDestruct, out itemsInRecipe);

            SelectCraftItemsSlotsToHighlight();
        }

        /// <summary>
        /// Spawns the prefab at player 0's position and registers it with the interactables, but
        /// does not place it in the inventory.
        /// </summary>
        public void CreateItemFromPrefab(GameObject itemPrefab, bool OnInventory = false)
        {

            // Create item
            Debug.Log("Create 1");

            GameObject gObj = Object.Instantiate(itemPrefab);
            InteractableObject io = gObj.GetComponent<InteractableObject>();
            gObj.transform.position = EpisodeController.instance.characters.GetPlayerCharacter(0).transform.position;

            // Register Item
            Debug.Log("Create 2");
            
            EpisodeController.instance.interactables.RegisterInteractabe(io);
        }

        /// <summary>
        /// Like CreateItemFromPrefab, but looks the prefab up by id and also hands the new item to
        /// the inventory.
        /// </summary>
        public void CreateItem(int id, bool OnInventory = false)
        {

            // Create item

            GameObject prefab = LevelItemChest.GetItemById(id);
            GameObject gObj = Object.Instantiate(prefab);
            InteractableObject io = gObj.GetComponent<InteractableObject>();
            gObj.transform.position = EpisodeController.instance.characters.GetPlayerCharacter(0).transform.position;

            // Register Item

            EpisodeController.instance.interactables.RegisterInteractabe(io);

            inventory.TakeItem(gObj.GetComponent<Item>());
        }

        public void CraftItem()
        {
            // Does nothing unless the last check found a recipe. The flag is cleared first, so
            // crafting again needs a new CheckIfReadyForCraft.
            if (ReadyForCraft)
            {
                ReadyForCraft = false;
                
                // Instantiates a copy of the recipe's target Item component, which clones its
                // GameObject.
                Item x = Object.Instantiate(itemToCraft);
                
                Messenger.episode.Publish(new ItemCraftMessage(x));

                EpisodeController.instance.interactables.RegisterInteractabe(x.GetComponent<InteractableObject>());

                // Only components flagged destroy are removed; the other recipe components stay in
                // the inventory.
                inventory.DestroyItems(itemsToDestruct);

                inventory.TakeItem(x);

                itemToCraft = null;

                itemsToDestruct = null;

                inventorySlotToHighLight = -1;

                // The achievement is reported only when an AchievementController instance exists.
                if (Assets.Scripts.Controllers.Game.AchievementController.AchievementController.Instance != null)
                    Assets.Scripts.Controllers.Game.AchievementController.AchievementController.Instance.ProcessAchievement(Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements.EClientGameState.CraftItem);
            }
        }

        /// <summary>
        /// Highlights the slot of a recipe component other than the selected item. If several
        /// match, the last in recipe order wins. Example: recipe A, B, C with A selected marks C's
        /// slot, or -1 if C is not found.
        /// </summary>
        private void SelectCraftItemsSlotsToHighlight()
        {
            inventorySlotToHighLight = -1;

            if (itemsInRecipe == null || itemsInRecipe.Length <= 0)
                return;

            foreach (var item in itemsInRecipe)
            {
                if(inventory.items[inventory.currentItemIndex].ItemCraftId != item.ItemCraftId)
                    inventorySlotToHighLight = FindInventorySlotId(item);
            }
        }

        /// <summary>
        /// First non-empty slot whose craft id matches, or -1 when none does.
        /// </summary>
        private int FindInventorySlotId(Item item)
        {
            for (int i = 0; i < inventory.items.Length; i++)
            {
                if (inventory.items[i] == null)
                    continue;
                if (inventory.items[i].ItemCraftId == item.ItemCraftId)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    public class InventoryItemsPool : MonoBehaviour {
        public RecipeItem[] recipes;

        private void Awake()
        {
        }

        /// <summary>
        /// Keeps recipes whose components are all held, then those that include the selected item.
        /// Recipes whose first component has the same runtime type as the selected item sort first.
        /// If the selected slot is empty, LookForItem rejects every recipe and the result is false.
        /// </summary>
        public bool CheckAvailableRecipes(int currentSelectedItemIndex, Items.Base.Item[] inventoryItems, out Items.Base.Item toCraft, out Items.Base.Item[] toDestruct, out Items.Base.Item[] itemsInRecipe)
        {
            toCraft = null;
            toDestruct = null;
            itemsInRecipe = null;

            List<RecipeItem> availableRecipes = new List<RecipeItem>();

            foreach (var recipe in recipes)
            {
                int availableItemCount = CheckRecipeInventoryItemCount(recipe.recipyComponents, inventoryItems);

                // The count equals the component count only when every component id is held; the >
                // 0 test excludes recipes with no components.
                if (availableItemCount == recipe.recipyComponents.Length && availableItemCount > 0)
                {
                    availableRecipes.Add(recipe);
                }
            }

            availableRecipes = availableRecipes.Where(a => LookForItem(a.recipyComponents, inventoryItems[currentSelectedItemIndex])).ToList();

            // totalPriority lives on the shared RecipeItem, so it is reset to 0 on every call
            // before the possible -1.
            availableRecipes.ForEach(a => { a.totalPriority = 0; if (a.recipyComponents[0].recipeItemComp.GetType()== inventoryItems[currentSelectedItemIndex].GetType()) a.totalPriority--; });

            // OrderBy is stable, so recipes with equal priority keep the order of the recipes
            // array.
            availableRecipes = availableRecipes.OrderBy(a => a.totalPriority).ToList();

            bool hasAvailableRecipes = availableRecipes.Count > 0;

            if (hasAvailableRecipes)
            {
                RecipeItem item = availableRecipes.FirstOrDefault();
                toCraft = item.targetItemComp;

                itemsInRecipe = GetRecipeComponentsArray(item.recipyComponents, false);
                toDestruct = GetRecipeComponentsArray(item.recipyComponents, true);
            }

            return hasAvailableRecipes;
        }

        /// <summary>
        /// Counts distinct inventory craft ids that appear in the recipe. Example: components X, Y
        /// with inventory X, X, Y gives 2, since the second X is skipped.
        /// </summary>
        private int CheckRecipeInventoryItemCount(RecipeComponent[] recipyComponents, Items.Base.Item[] inventoryItems) {
            List<string> itemIdsCountedForRecipe = new List<string>();
            int count = 0;
            foreach (var item in inventoryItems)
            {
                if (item == null)
                    continue;

                if (!itemIdsCountedForRecipe.Contains(item.ItemCraftId))
                {
                    if (LookForItem(recipyComponents, item))
                    {
                        itemIdsCountedForRecipe.Add(item.ItemCraftId);
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// A component whose craft id is "default_item_name" never matches, so it is never treated
        /// as held.
        /// </summary>
        private bool LookForItem(RecipeComponent[] source, Items.Base.Item toFind) {
            
            if (toFind == null)
                return false;
            
            foreach (var item in source)
            {
                if (item.recipeItemComp.ItemCraftId.Equals(toFind.ItemCraftId) && !item.recipeItemComp.ItemCraftId.Equals("default_item_name"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With onlyDestructable, returns only destroy-flagged components; otherwise all of them,
        /// in recipe order.
        /// </summary>
        private Items.Base.Item[] GetRecipeComponentsArray(RecipeComponent[] source, bool onlyDestructable)
        {
            List<Items.Base.Item> result = new List<Items.Base.Item>();
            foreach (var item in source)
            {
                if (onlyDestructable)
                {
                    if (item.destroy)
                        result.Add(item.recipeItemComp);
                }
                else
                {
                    result.Add(item.recipeItemComp);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Same completeness test as CheckAvailableRecipes without the selected-item filter;
        /// returns at the first complete recipe.
        /// </summary>
        public bool CheckHasComponentsForCraft(Items.Base.Item[] inventoryItems)
        {
            foreach (var recipe in recipes)
            {
                int availableItemCount = CheckRecipeInventoryItemCount(recipe.recipyComponents, inventoryItems);

                if (availableItemCount == recipe.recipyComponents.Length && availableItemCount > 0)
                {
                    Debug.Log("CheckHasComponentsForCraft found components" + availableItemCount + " for" + recipe.targetItemComp);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Must run before any check, because every comparison reads recipeItemComp and
        /// targetItemComp, which are filled here.
        /// </summary>
        public void Ensure()
        {
            //Initialize all recipe items and find necessary item components
            foreach (var recipe in recipes)
            {
                recipe.targetItemComp = recipe.targetItemGO.GetComponent<Item>();
                foreach (var item in recipe.recipyComponents)
                {
                    item.recipeItemComp = item.recipeItemGO.GetComponent<Item>();
                }
            }
        }
    }

    [System.Serializable]
    public class RecipeItem
    {
        public GameObject targetItemGO;
        public RecipeComponent[] recipyComponents;
        /// <summary>
        /// Recomputed on each CheckAvailableRecipes call.
        /// </summary>
        [HideInInspector]
        public int totalPriority;
        [HideInInspector]
        public Item targetItemComp;
    }

    [System.Serializable]
    public class RecipeComponent
    {
        public GameObject recipeItemGO;
        [HideInInspector]
        public Item recipeItemComp;
        [HideInInspector]
        public int priority;
        /// <summary>
        /// Defaults to true, so a component is consumed by crafting unless this is turned off.
        /// </summary>
        public bool destroy = true;
    }
}
