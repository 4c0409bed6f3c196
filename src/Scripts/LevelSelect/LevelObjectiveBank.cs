/*
 * Asset that holds the objective definitions for each level and a four by four grid of item names,
 * addressed by group i and slot j, each from 1 to 4. SetItemToOpen writes one cell and
 * GetItemToOpen reads one. LevelObjectivesController searches LevelObjectives by level name and
 * title, and reads every cell to build its list of blocked items.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Assets.Scripts.Ui.LevelSelect
{
	public class LevelObjectiveBank : ScriptableObject
	{
		/// <summary>
		/// SetObjectiveDone searches this list, matching LevelName first and then each objective's
		/// Title.
		/// </summary>
		public List<LevelObjectives> LevelObjectives;

	    /// <summary>
	    /// Group 1 cells, slots 1 to 4. GetBlockedItems compares their slot numbers with the
	    /// Corrupt open count.
	    /// </summary>
	    public string ItemC1;
        public string ItemC2;
        public string ItemC3;
        public string ItemC4;

        /// <summary>
        /// Group 2 cells, which GetBlockedItems compares with the Drug open count.
        /// </summary>
        public string ItemD1;
        public string ItemD2;
        public string ItemD3;
        public string ItemD4;

        /// <summary>
        /// Group 3 cells, which GetBlockedItems compares with the Stealth open count.
        /// </summary>
        public string ItemS1;
        public string ItemS2;
        public string ItemS3;
        public string ItemS4;

        /// <summary>
        /// Group 4 cells, which GetBlockedItems compares with the Mystic open count.
        /// </summary>
        public string ItemM1;
        public string ItemM2;
        public string ItemM3;
        public string ItemM4;

        public void Save()
		{
		}
	    /// <summary>
	    /// i picks the group and j the slot. A pair outside 1 to 4 matches no branch and changes
	    /// nothing. For example, (2, 3) writes ItemD3.
	    /// </summary>
	    public void SetItemToOpen (int i, int j, string itemName)
	    {
	        if (i == 1)
	        {
	            if (j == 1)
	            {
	                ItemC1 = itemName;
	            }
                if (j == 2)
                {
                    ItemC2 = itemName;
                }
                if (j == 3)
                {
                    ItemC3 = itemName;
                }
                if (j == 4)
                {
                    ItemC4 = itemName;
                }
	        }
            if (i == 2)
            {
                if (j == 1)
                {
                    ItemD1 = itemName;
                }
                if (j == 2)
                {
                    ItemD2 = itemName;
                }
                if (j == 3)
                {
                    ItemD3 = itemName;
                }
                if (j == 4)
                {
                    ItemD4 = itemName;
                }
            }
            if (i == 3)
            {
                if (j == 1)
                {
                    ItemS1 = itemName;
                }
                if (j == 2)
                {
                    ItemS2 = itemName;
                }
                if (j == 3)
                {
                    ItemS3 = itemName;
                }
                if (j == 4)
                {
                    ItemS4 = itemName;
                }
            }
            if (i == 4)
            {
                if (j == 1)
                {
                    ItemM1 = itemName;
                }
                if (j == 2)
                {
                    ItemM2 = itemName;
                }
                if (j == 3)
                {
                    ItemM3 = itemName;
                }
                if (j == 4)
                {
                    ItemM4 = itemName;
                }
            }
        }

        /// <summary>
        /// Uses the same mapping as SetItemToOpen and returns at the first branch that matches, so
        /// (4, 1) returns ItemM1.
        /// </summary>
        public string GetItemToOpen(int i, int j) 
	    {
            if (i == 1)
            {
                if (j == 1)
                {
                    return ItemC1;
                }
                if (j == 2)
                {
                    return ItemC2;
                }
                if (j == 3)
                {
                    return ItemC3;
                }
                if (j == 4)
                {
                    return ItemC4;
                }
            }
            if (i == 2)
            {
                if (j == 1)
                {
                    return ItemD1;
                }
                if (j == 2)
                {
                    return ItemD2;
                }
                if (j == 3)
                {
                    return ItemD3;
                }
                if (j == 4)
                {
                    return ItemD4;
                }
            }
            if (i == 3)
            {
                if (j == 1)
                {
                    return ItemS1;
                }
                if (j == 2)
                {
                    return ItemS2;
                }
                if (j == 3)
                {
                    return ItemS3;
                }
                if (j == 4)
                {
                    return ItemS4;
                }
            }
            if (i == 4)
            {
                if (j == 1)
                {
                    return ItemM1;
                }
                if (j == 2)
                {
                    return ItemM2;
                }
                if (j == 3)
                {
                    return ItemM3;
                }
                if (j == 4)
                {
                    return ItemM4;
                }
            }
            // Returned for any i or j outside 1 to 4. GetBlockedItems skips a null cell.
            return null;
        }
    }

}
