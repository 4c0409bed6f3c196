/*
 * Owns the save-slot controller and forwards save-game reads and writes to it, adding the
 * level-system side effects. Init must run before the other methods because it creates and ensures
 * the slot controller. SetLevelComplete marks the scene complete in the current save data, then
 * has the level controller recompute unlocked levels, which also saves.
 */
using Engine.SaveGame;
using System.Linq;
using UnityEngine;

public class AppControllerSaveGame : AppControllerBase {
	public SaveGameSlotController saveGameSlotController;
	
	public void Init() {
		Debug.Log("AppControllerSaveGame::Init");
		this.saveGameSlotController = new SaveGameSlotController();
		this.saveGameSlotController.Ensure();
	}

	public SaveGameData GetCurrentSaveGameData() {
		return this.saveGameSlotController.GetCurrentSaveGameData();
	}

	public void SetLevelComplete(string sceneId) {
		this.saveGameSlotController.GetCurrentSaveGameData().SetLevelComplete(sceneId);
		AppController.instance.levels.UpdateAvailableLevels();
	}

	/// <summary>
	/// Falls back to the first level when the current save has no unfinished level.
	/// </summary>
	public LevelMeta GetLastUncompletedLevelMeta() {
		SaveGameLevelData lastUnfinishedLevelData = this.saveGameSlotController.GetCurrentSaveGameData().GetLastUnfinishedLevelData();
		if (lastUnfinishedLevelData != null) {
			return AppController.instance.levels.GetLevelMetaBySceneName(lastUnfinishedLevelData.SceneName);
		}

		return AppController.instance.levels.levelMetaList.First();
	}

	public void Save() {
		this.saveGameSlotController.Save();
	}
}
