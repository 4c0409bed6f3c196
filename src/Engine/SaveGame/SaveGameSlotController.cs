/*
 * Loads, keeps and writes three fixed save slots and one general save shared by them, all through
 * IOController. Ensure must run before any other member, because it builds the slot list and the
 * general data that every other method reads. A slot file that is missing or fails to load is
 * replaced by a default slot, which is written back at once, so after Ensure all three slots
 * exist. Callers choose the active slot with StartGameSlotId or SwitchCurrentSlotId and query it
 * through the lookup methods. Save then writes only dirty slots but always writes the general
 * data.
 */
using Engine.SaveGame;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Engine.SaveGame
{
    public class SaveGameSlotController
    {
        private static string savegameSlot1Path = "savegame/savegameSlot1.data";
        private static string savegameSlot2Path = "savegame/savegameSlot2.data";
        private static string savegameSlot3Path = "savegame/savegameSlot3.data";
        private static string generalSavegameDataPath = "savegame/generalSaveGame.data";

        /// <summary>
        /// Holds the same objects as saveGameSlot1..3, added in the order 1, 2, 3, so lookups that
        /// return the first match prefer lower slot numbers.
        /// </summary>
        private List<SaveGameData> saveGameSlots;

        private SaveGameData saveGameSlot1;
        private SaveGameData saveGameSlot2;
        private SaveGameData saveGameSlot3;

        private GeneralSaveGameData generalSaveGameData;
        
        /// <summary>
        /// Set from the active slot in Ensure and by StartGameSlotId; it stays 0 when no loaded
        /// slot is flagged active.
        /// </summary>
        private int currentSaveGameSlot;


        private bool isInit;


        public void Ensure()
        {
            if (isInit)
            {
                return;
            }

            // SaveSlotLoadOrDefault is the only code that fills this list, so the list must be
            // created before the three loads below.
            saveGameSlots = new List<SaveGameData>();

            //LOAD SAVEGAME SLOT01 -----------
            SaveSlotLoadOrDefault(savegameSlot1Path, out saveGameSlot1, 1);
            //LOAD SAVEGAME SLOT02 -----------
            SaveSlotLoadOrDefault(savegameSlot2Path, out saveGameSlot2, 2);
            //LOAD SAVEGAME SLOT03 -----------
            SaveSlotLoadOrDefault(savegameSlot3Path, out saveGameSlot3, 3);


            //SET CURRENT SAVE SLOTS------------
            var activeSaveSlot = saveGameSlots.Where(a => a.ActiveSaveGameData).ToList().FirstOrDefault();
            // If more than one slot was stored as active, the first in slot order wins; if none
            // is, currentSaveGameSlot is left unchanged.
            if (activeSaveSlot != null)
            {
                currentSaveGameSlot = activeSaveSlot.SlotId;
            }

            //LOAD GENERAL SAVE----------------------
            LoadGeneralSavegameData();

            isInit = true;
        }

        /// <summary>
        /// Assigns the out field and adds the same object to saveGameSlots. A file that loads OK is
        /// used as it is. A file that fails to load is passed to CreateDailyCopy and then
        /// overwritten by a fresh default. A missing file gets a default that is saved at once.
        /// Defaults receive slotId so lookups by id still find them.
        /// </summary>
        private void SaveSlotLoadOrDefault(string path, out SaveGameData saveGameData,int slotId)
        {
            if (IOController.FileExists(path))
            {
                if (IOController.Load<SaveGameData>(path, out var lsg) == IOController.ResultE.OK)
                {
                    saveGameSlots.Add(lsg);
                    Debug.Log("File load OK " + path + " " + lsg.IsDirty());

                    saveGameData = lsg;
                }
                else
                {
                    Debug.Log("File load error. creating backup file ");
                    // CreateDailyCopy is called on the unreadable file before the Save below
                    // writes the default to the same path.
                    IOController.CreateDailyCopy(path);
                    saveGameData = new SaveGameData();
                    saveGameData.SlotId = slotId;
                    saveGameSlots.Add(saveGameData);
                    IOController.Save(saveGameData, path);
                }
            }
            else
            {
                saveGameData = new SaveGameData();
                saveGameData.SlotId = slotId;
                saveGameSlots.Add(saveGameData);
                IOController.Save(saveGameData, path);
            }
        }


        /// <summary>
        /// Uses the same load-or-default pattern for the single general file. PackMen is opened on
        /// every path, including after a successful load, so that character is available even if
        /// the stored data doesn't list it.
        /// </summary>
        private void LoadGeneralSavegameData()
        {
            if (IOController.FileExists(generalSavegameDataPath))
            {
                if (IOController.Load<GeneralSaveGameData>(generalSavegameDataPath, out var lsg) == IOController.ResultE.OK)
                {
                    Debug.Log("File load OK " + generalSavegameDataPath);
                    lsg.OpenCharacterByType(EpisodeController.CharacterTypeE.PackMen);
                    generalSaveGameData = lsg;
                }
                else
                {
                    Debug.Log("File load error. creating backup file ");
                    IOController.CreateDailyCopy(generalSavegameDataPath);

                    generalSaveGameData = new GeneralSaveGameData();
                    generalSaveGameData.OpenCharacterByType(EpisodeController.CharacterTypeE.PackMen);
                    IOController.Save(generalSaveGameData, generalSavegameDataPath);
                }
            }
            else
            {
                generalSaveGameData = new GeneralSaveGameData();
                generalSaveGameData.OpenCharacterByType(EpisodeController.CharacterTypeE.PackMen);
                IOController.Save(generalSaveGameData, generalSavegameDataPath);
            }
        }

        /// <summary>
        /// Requires Ensure, since the slot fields are null before it runs. Each dirty slot has its
        /// player-readable information refreshed and is marked clean before the write, so the
        /// object handed to IOController.Save already carries the clean state. Clean slots are
        /// skipped. The general data is written on every call, which is how character changes from
        /// AppOpenedCharacter or ClearOpenedCharacter reach disk.
        /// </summary>
        public void Save()
        {
            Debug.Log("Save");
            if (saveGameSlot1.IsDirty())
            {
                saveGameSlot1.UpdatePlayerReadableInformation();
                saveGameSlot1.MarkClean();
                IOController.Save(saveGameSlot1, savegameSlot1Path);
            }
            if (saveGameSlot2.IsDirty())
            {
                saveGameSlot2.UpdatePlayerReadableInformation();
                saveGameSlot2.MarkClean();
                IOController.Save(saveGameSlot2, savegameSlot2Path);
            }
            if (saveGameSlot3.IsDirty())
            {
                saveGameSlot3.UpdatePlayerReadableInformation();
                saveGameSlot3.MarkClean();
                IOController.Save(saveGameSlot3, savegameSlot3Path);
            }

            IOController.Save(generalSaveGameData, generalSavegameDataPath);
        }

        public bool IsAnyGameSlotStarted()
        {
            return GetStartedGamesCount() > 0;
        }

        /// <summary>
        /// Starts from the list size and subtracts one for each empty slot. For example, three
        /// slots with two empty give 3 - 2 = 1. The result is 0 when all slots are empty.
        /// </summary>
        public int GetStartedGamesCount()
        {
            int counter = saveGameSlots.Count;
            saveGameSlots.ForEach(a => {
                if (a.IsEmptySaveGame)
                {
                    counter--;
                }
                });

            return counter;
        }

        public SaveGameData GetAnyStartedSaveGame()
        {
            foreach (var saveGameData in saveGameSlots)
            {
                if (!saveGameData.IsEmptySaveGame)
                {
                    return saveGameData;
                }
            }
            return null;
        }


        /// <summary>
        /// Returns the first slot flagged active in slot order, or null; GetCurrentSaveGameData
        /// gives the same result.
        /// </summary>
        public SaveGameData GetActiveSaveGameData() {
            foreach (var saveGameData in saveGameSlots) {
                if (saveGameData.ActiveSaveGameData) {
                    return saveGameData;
                }
            }
            return null;
        }

        public SaveGameData GetSaveGameSlotById(int id)
        {
            foreach (var saveGameData in saveGameSlots)
            {
                if (saveGameData.SlotId == id)
                {
                    return saveGameData;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the controller's own list rather than a copy, so a caller that adds or removes
        /// entries changes what every lookup here sees.
        /// </summary>
        public List<SaveGameData> GetSaveGameSlotsList()
        {
            return saveGameSlots;
        }


        /// <summary>
        /// id must match a loaded slot (1 to 3), because an unknown id leaves currSaveGameData null
        /// and the assignment below throws. The active flag is cleared on every slot first so that
        /// only the chosen one ends up active. The chosen slot is then marked as started and saved.
        /// </summary>
        public void StartGameSlotId(int id)
        {
            currentSaveGameSlot = id;
            saveGameSlots.ForEach(a => a.ActiveSaveGameData = false);
            var currSaveGameData = saveGameSlots.Where(a => a.SlotId == id).ToList().FirstOrDefault();
            currSaveGameData.ActiveSaveGameData = true;
            currSaveGameData.IsEmptySaveGame = false;
            Save();
        }

        /// <summary>
        /// Moves the active flag to slotid and sets the app's game mode from that slot's
        /// DifficultyMode by a direct cast, so DifficultyMode values must follow GameModeE's
        /// numbering. Unlike StartGameSlotId, it leaves IsEmptySaveGame and currentSaveGameSlot
        /// unchanged. An unknown slotid throws on the next line.
        /// </summary>
        public void SwitchCurrentSlotId(int slotid)
        {
            saveGameSlots.ForEach(a => a.ActiveSaveGameData = false);
            var currSaveGameData = saveGameSlots.Where(a => a.SlotId == slotid).FirstOrDefault();
            currSaveGameData.ActiveSaveGameData = true;

            AppController.instance.context.CurrentGameMode = (AppControllerContext.GameModeE)currSaveGameData.DifficultyMode;
            Save();
        }


        public SaveGameData GetCurrentSaveGameData()
        {
            var currSaveGameData = saveGameSlots.Where(a => a.ActiveSaveGameData).ToList().FirstOrDefault();
            return currSaveGameData;
        }


        /// <summary>
        /// The level queries below look up the active slot on each call; when no slot is active
        /// they log an error and return false or null instead of throwing.
        /// </summary>
        public bool IsLevelAvailable(int id)
        {
            var currSaveGameData = saveGameSlots.Where(a => a.ActiveSaveGameData).ToList().FirstOrDefault();

            if (currSaveGameData == null)
            {
                Debug.LogError("IsLevelAvailable slot not found");
                return false;
            }

            return currSaveGameData.IsLevelAvailable(id);
        }

        public string GetLastAvailableLevel()
        {
            var currSaveGameData = saveGameSlots.Where(a => a.ActiveSaveGameData).ToList().FirstOrDefault();
            if (currSaveGameData == null)
            {
                Debug.LogError("GetLastAvailableLevel level not found");
                return null;
            }
            return currSaveGameData.GetLastAvailableSceneName();
        }

        public List<SaveGameLevelData> GetLastAvailableLevelList()
        {
            var currSaveGameData = saveGameSlots.Where(a => a.ActiveSaveGameData).ToList().FirstOrDefault();
            if (currSaveGameData == null)
            {
                Debug.LogError("GetLastAvailableLevel level not found");
                return null;
            }
            return currSaveGameData.GetAvailableLevelList();
        }


        public GeneralSaveGameData GetGeneralSaveGameData()
        {
            return generalSaveGameData;
        }


        /// <summary>
        /// Changes only the general data in memory; it reaches disk on the next Save.
        /// </summary>
        public void AppOpenedCharacter(EpisodeController.CharacterTypeE charType)
        {
            Debug.Log("OpenChar: "+charType);
            generalSaveGameData.OpenCharacterByType(charType);
        }
        
        public bool IsCharacterAvailable(EpisodeController.CharacterTypeE charType)
        {
            return generalSaveGameData.GetAvailableCharacters().Contains(charType);
        }

        public void ClearOpenedCharacter()
        {
            generalSaveGameData.ClearAvailableCharacters();
        }
        
    }
}
