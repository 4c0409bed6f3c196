/*
 * Keeps the player's objective progress in memory and writes it through to the save. It tracks
 * which objectives are done per level, the points in four stats (capped at 5000) and how many
 * items each stat has opened. LoadDataFromSave rebuilds this state from a SaveGameData. During a
 * run, SetObjectiveDone collects matching Bank objectives, and ProcessDoneObjectives commits the
 * new ones, queues their points and saves the slot. IsPointsAdded reports false while an
 * objective's points are queued, until RemoveIsAddPoints takes it off the queue. GetBlockedItems
 * lists Bank items whose slot is past the opened count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.SaveGame;
using Ui.UiController;
using UnityEngine;


//save/load completed/not objective to / from SaveGameData
namespace Assets.Scripts.Ui.LevelSelect
{
	public class LevelObjectivesController : MonoBehaviour
	{
		private static LevelObjectivesController _instance;
		/// <summary>
		/// On first access, takes this component from the UiController's GameObject and caches it.
		/// </summary>
		public static LevelObjectivesController instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = UiController.instance.gameObject.GetComponent<LevelObjectivesController>();
				}

				return _instance;
			}
			private set { _instance = value; }
		}

		/// <summary>
		/// Upper bound applied to each stat total in AddObjsPoints.
		/// </summary>
		private int _maxVal = 5000;

		private int _corrupt;
		private int _drug;
		private int _stealth;
		private int _mystic;

		private int _corruptOpenItems;
		private int _drugOpenItems;
		private int _stealthOpenItems;
		private int _mysticOpenItems;

		/// <summary>
		/// SetOpenedItemsCount sets this whenever a count actually changes, and GetBlockedItems
		/// clears it.
		/// </summary>
		public bool BlockedListUpdated;


		/// <summary>
		/// Holds every done objective keyed by level name. The current run's matches wait in
		/// _currRunDoneObjectives until they are processed, and newly done objectives with a
		/// pending reward wait in _toAddPoints.
		/// </summary>
		private Dictionary<string, List<LevelObjective>> _doneLevelObjectives = new Dictionary<string, List<LevelObjective>>();
		private List<LevelObjective> _currRunDoneObjectives = new List<LevelObjective>();
		private List<LevelObjective> _toAddPoints = new List<LevelObjective>();

		public LevelObjectiveBank Bank;

		/// <summary>
		/// When no save was loaded, falls back to the current save slot's data. FreeSave clears the
		/// cached value so the next access fetches it again.
		/// </summary>
		private SaveGameData Save
		{
			get
			{
				if (_save == null)
				{
					_save = AppController.instance.saveGame.GetCurrentSaveGameData();
				}

				return _save;
			}
			set
			{
				_save = value;
			}
		}
		private SaveGameData _save;


		#region Data_stuff
	    private void Reset()
		{
			_corrupt = 0;
			_drug = 0;
			_stealth = 0;
			_mystic = 0;


		    _corruptOpenItems = 0;
		    _drugOpenItems = 0;
		    _stealthOpenItems = 0;
		    _mysticOpenItems = 0;

            _currRunDoneObjectives.Clear();
			_doneLevelObjectives.Clear();
			_toAddPoints.Clear();
		}

		public void FreeSave()
		{
			_save = null;
			Reset();
		}

		public void ResetCurrRunObjs()
		{
			_currRunDoneObjectives.Clear();
		}

		/// <summary>
		/// A save with no done objectives returns early, which also skips the character checks at
		/// the end. Otherwise a save with 2750 or more Corrupt points opens Predator if it is not
		/// yet available, and 2750 or more Stealth points does the same for PandaMen.
		/// </summary>
		public void LoadDataFromSave(SaveGameData save)
		{
			Reset();
			Save = save;

			_corrupt = Save.GetObjsPoints(ObjectiveBase.ObjectiveDoneStat.Corrupt);
			_drug = Save.GetObjsPoints(ObjectiveBase.ObjectiveDoneStat.Drug);
			_stealth = Save.GetObjsPoints(ObjectiveBase.ObjectiveDoneStat.Stealth);
			_mystic = Save.GetObjsPoints(ObjectiveBase.ObjectiveDoneStat.Mystic);

			_corruptOpenItems = Save.GetOpenItemsCount(ObjectiveBase.ObjectiveDoneStat.Corrupt);
			_drugOpenItems = Save.GetOpenItemsCount(ObjectiveBase.ObjectiveDoneStat.Drug);
			_stealthOpenItems = Save.GetOpenItemsCount(ObjectiveBase.ObjectiveDoneStat.Stealth);
			_mysticOpenItems = Save.GetOpenItemsCount(ObjectiveBase.ObjectiveDoneStat.Mystic);

			if (Save.GetDoneObjectives() == null)
			{
				return;
			}

			var doneObjs = Save.GetDoneObjectives();
			doneObjs.ForEach(AddDoneObjective);
			
			if(_corrupt >= 2750 && !AppController.instance.saveGame.saveGameSlotController.IsCharacterAvailable(EpisodeController.CharacterTypeE.Predator))
				AppController.instance.saveGame.saveGameSlotController.AppOpenedCharacter(EpisodeController.CharacterTypeE.Predator);
			
			if(_stealth >= 2750 && !AppController.instance.saveGame.saveGameSlotController.IsCharacterAvailable(EpisodeController.CharacterTypeE.PandaMen))
				AppController.instance.saveGame.saveGameSlotController.AppOpenedCharacter(EpisodeController.CharacterTypeE.PandaMen);
		}
		#endregion


		/// <summary>
		/// Adds every Bank objective whose level name and title both match. A title that Bank does
		/// not hold adds nothing. Objectives that are already done are filtered out later, not
		/// here.
		/// </summary>
		public void SetObjectiveDone(string sceneName, string objTitle)
		{
			var objectives = Bank.LevelObjectives;
			foreach (var lvlObjs in objectives)
			{
				if (lvlObjs.LevelName.Equals(sceneName))
				{
					foreach (var levelObjective in lvlObjs.LevelObjs)
					{
						if (levelObjective.Title.Equals(objTitle))
						{
							AddCurrRunDoneObjective(levelObjective);
						}
					}
				}
			}
		}

		private void AddCurrRunDoneObjective(LevelObjective doneObj)
		{
			_currRunDoneObjectives.Add(doneObj);
		}

	    /// <summary>
	    /// AddDoneObjective runs inside the loop, so a title collected twice in one run is
	    /// committed only once: the second copy already reads as done. The run list is cleared and
	    /// the slot saved even when nothing new was added.
	    /// </summary>
	    public void ProcessDoneObjectives()
		{
			foreach (var currRunObj in _currRunDoneObjectives)
			{
				if (IsDone(currRunObj))
				{
					continue;
				}

				AddDoneObjective(currRunObj);
				AddIsAddedPoints(currRunObj);
				AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData().AddDoneObjectives(currRunObj);
			}

			_currRunDoneObjectives.Clear();

		    AppController.instance.saveGame.saveGameSlotController.Save();
		}

		private void AddDoneObjective(LevelObjective doneObj)
		{
			if (!_doneLevelObjectives.ContainsKey(doneObj.LevelName))
			{
				_doneLevelObjectives.Add(doneObj.LevelName, new List<LevelObjective>());
			}

			_doneLevelObjectives[doneObj.LevelName].Add(doneObj);
		}

	    public bool IsDone(LevelObjective obj)
		{
			if (!_doneLevelObjectives.ContainsKey(obj.LevelName))
			{
				return false;
			}

			// Done is judged by title within the level's bucket, so any instance with the same
			// level name and title counts.
			return _doneLevelObjectives[obj.LevelName].Any(e => obj.Title.Equals(e.Title));
		}


		/// <summary>
		/// Contains compares references here, so only the instance queued by ProcessDoneObjectives
		/// reads as pending. Every other objective returns true, including ones that were never
		/// done.
		/// </summary>
		public bool IsPointsAdded(LevelObjective obj)
		{
			return !_toAddPoints.Contains(obj);
		}

		private void AddIsAddedPoints(LevelObjective obj)
		{
			// An objective with no stat or a zero value is never queued, so it reads as already
			// added.
			if (obj.DoneStat != ObjectiveBase.ObjectiveDoneStat.None && obj.DoneStatValue != 0)
			{
				_toAddPoints.Add(obj);
			}
		}

		public void RemoveIsAddPoints(LevelObjective obj)
		{
			if (_toAddPoints.Contains(obj))
			{
				_toAddPoints.Remove(obj);
			}
		}


		/// <summary>
		/// For example, Corrupt at 4900 plus 300 makes 5200, which is clamped to 5000 here;
		/// Save.AddObjsPoints still receives the 300.
		/// </summary>
		public void AddObjsPoints(ObjectiveBase.ObjectiveDoneStat stat, int value)
		{
			switch (stat)
			{
				case ObjectiveBase.ObjectiveDoneStat.Corrupt:
					_corrupt += value;
					if (_corrupt > _maxVal)
					{
						_corrupt = _maxVal;
					}
					break;

				case ObjectiveBase.ObjectiveDoneStat.Drug:
					_drug += value;
					if (_drug > _maxVal)
					{
						_drug = _maxVal;
					}
					break;

				case ObjectiveBase.ObjectiveDoneStat.Stealth:
					_stealth += value;
					if (_stealth > _maxVal)
					{
						_stealth = _maxVal;
					}
					break;

				case ObjectiveBase.ObjectiveDoneStat.Mystic:
					_mystic += value;
					if (_mystic > _maxVal)
					{
						_mystic = _maxVal;
					}
					break;
			}

			Save.AddObjsPoints(stat, value);
		}

		/// <summary>
		/// None and any other value outside the four stats give 0.
		/// </summary>
		public int GetObjsPoints(ObjectiveBase.ObjectiveDoneStat stat)
		{
			switch (stat)
			{
				case ObjectiveBase.ObjectiveDoneStat.Corrupt:
					return _corrupt;
				case ObjectiveBase.ObjectiveDoneStat.Drug:
					return _drug;
				case ObjectiveBase.ObjectiveDoneStat.Stealth:
					return _stealth;
				case ObjectiveBase.ObjectiveDoneStat.Mystic:
					return _mystic;
			}

			return 0;
		}


        /// <summary>
        /// Only a changed value is written to the save and sets BlockedListUpdated; None changes
        /// nothing.
        /// </summary>
        public void SetOpenedItemsCount(ObjectiveBase.ObjectiveDoneStat stat, int val)
        {
            switch (stat)
            {
                case ObjectiveBase.ObjectiveDoneStat.Corrupt:
                    if (_corruptOpenItems != val)
                    {
                        _corruptOpenItems = val;
                        Save.SetOpenItemsCount(ObjectiveBase.ObjectiveDoneStat.Corrupt, val);
                        BlockedListUpdated = true;
                    }
                    break;

                case ObjectiveBase.ObjectiveDoneStat.Drug:
                    if (_drugOpenItems != val)
                    {
                        _drugOpenItems = val;
                        Save.SetOpenItemsCount(ObjectiveBase.ObjectiveDoneStat.Drug, val);
                        BlockedListUpdated = true;
                    }
                    break;

                case ObjectiveBase.ObjectiveDoneStat.Stealth:
                    if (_stealthOpenItems != val)
                    {
                        _stealthOpenItems = val;
                        Save.SetOpenItemsCount(ObjectiveBase.ObjectiveDoneStat.Stealth, val);
                        BlockedListUpdated = true;
                    }
                    break;

                case ObjectiveBase.ObjectiveDoneStat.Mystic:
                    if (_mysticOpenItems != val)
                    {
                        _mysticOpenItems = val;
                        Save.SetOpenItemsCount(ObjectiveBase.ObjectiveDoneStat.Mystic, val);
                        BlockedListUpdated = true;
                    }
                    break;
            }
        }

        public int GetOpenedItemsCount(ObjectiveBase.ObjectiveDoneStat stat)
        {
            switch (stat)
            {
                case ObjectiveBase.ObjectiveDoneStat.Corrupt:
                    return _corruptOpenItems;
                case ObjectiveBase.ObjectiveDoneStat.Drug:
                    return _drugOpenItems;
                case ObjectiveBase.ObjectiveDoneStat.Stealth:
                    return _stealthOpenItems;
                case ObjectiveBase.ObjectiveDoneStat.Mystic:
                    return _mysticOpenItems;
            }

            return 0;
        }

        public List<string> GetBlockedItems()
	    {
            List<string> blockedItems = new List<string>();
	        BlockedListUpdated = false;

            // i runs from 1 to 4, in the order Corrupt, Drug, Stealth, Mystic, and j over slots 1
            // to 4. A slot is blocked when its number is greater than that stat's open count. For
            // example, with 2 Drug items open, only ItemD3 and ItemD4 are added from group 2.
            for (int i = 1; i < 5; i++)
	        {
	            for (int j = 1; j < 5; j++)
	            {
	                var itemToOpen = Bank.GetItemToOpen(i, j);
	                if (itemToOpen == null)
	                {
	                    continue;
	                }

	                switch (i)
	                {
	                    case 1:
	                        if (j > _corruptOpenItems)
	                        {
	                            blockedItems.Add(itemToOpen);
	                        }
	                        break;

	                    case 2:
	                        if (j > _drugOpenItems)
	                        {
	                            blockedItems.Add(itemToOpen);
	                        }
	                        break;

	                    case 3:
	                        if (j > _stealthOpenItems)
	                        {
	                            blockedItems.Add(itemToOpen);
	                        }
	                        break;

	                    case 4:
	                        if (j > _mysticOpenItems)
	                        {
	                            blockedItems.Add(itemToOpen);
	                        }
	                        break;
	                }
	            }
	        }

	        return blockedItems;
	    }
	}
}
