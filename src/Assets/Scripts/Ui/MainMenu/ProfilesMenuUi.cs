/*
 * Lists one button per save slot and keeps a summary panel in step with the selected slot button.
 * Buttons are tied to slots only by name: every child whose name contains "Slot" is collected, and
 * the number after "Slot" is the id passed to the save slot controller. Pressing an empty slot
 * starts a new game there and goes to level select; pressing a used slot opens ManageProfileMenuUi
 * for it. Update polls the EventSystem selection each frame and refreshes the panel when it
 * changes.
 */
using I2.Loc;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Ui.Base;
using Ui.UiController;
using Assets.Scripts.Ui.DialoguesAndCutscenes;
using Assets.Scripts.Audio;
using Assets.Scripts.Ui.CharacterSelect;
using Assets.Scripts.Ui.LevelSelect;

namespace Ui.MainMenu
{
    public class ProfilesMenuUi : BaseUi
    {
        private static ProfilesMenuUi _instance;

        public static ProfilesMenuUi instance { get
            {
                if(_instance==null)
                {
                    _instance = GameObject.Find("ProfilesMenuUi").GetComponent<ProfilesMenuUi>();
                }
                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }

        static void ResetSingleton()
        {
            _instance = null;
        }

        private List<Button> slotsButtons;
        private GameObject currentButton;
        private DynamicLocalizedString currentLabel;
        private DynamicLocalizedString emptyLabel;
        private DynamicLocalizedString defSlotButtonName;
        private DynamicLocalizedString newGameButtonName;

        public MainMenuSaveGameSlotInfo savegameSlotInfo;

        public override void Awake()
        {
            base.Awake();
            gameObject.name = "ProfilesMenuUi";
            slotsButtons = new List<Button>();
            // Includes inactive children, in hierarchy order. UpdateSaveSlotButtonsMenu pairs the
            // n-th save with the n-th button, so this order must match the slot list order, and
            // there must be at least as many buttons as saves.
            var buttons = transform.GetComponentsInChildren<Transform>(true).Where(a => a.name.Contains("Slot"));
            foreach (var button in buttons)
            {
                slotsButtons.Add(button.GetComponent<Button>());
            }
            currentLabel = new DynamicLocalizedString(LocalizationStrings.PROFILESMENU_CURRENT, LocalizationStrings.Category_UI);
            emptyLabel= new DynamicLocalizedString(LocalizationStrings.PROFILESMENU_EMPTY, LocalizationStrings.Category_UI);
            defSlotButtonName = new DynamicLocalizedString(LocalizationStrings.PROFILESMENU_SLOT, LocalizationStrings.Category_UI);
            newGameButtonName = new DynamicLocalizedString(LocalizationStrings.PROFILESMENU_NEWGAME, LocalizationStrings.Category_UI);
            savegameSlotInfo= GetComponentInChildren<MainMenuSaveGameSlotInfo>();
        }

        public override void Show()
        {
            base.Show();
            UpdateSaveSlotButtonsMenu();
            // Seeds the tracked selection; Update refreshes the panel whenever the EventSystem's
            // selection differs from it.
            currentButton = defaultSelectedButton.gameObject;
            UpdateSaveGameSlotInfo();
        }

        /// <summary>
        /// Only logs.
        /// </summary>
        public void StartNewGame()
        {
            Debug.Log("start new game");
        }

        public void PressSlotButton()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click, new Vector3());
            // For example, "Slot3" becomes "3" and then 3; a name that is not "Slot" followed by
            // an integer makes int.Parse throw.
            string sNumber = EventSystem.current.currentSelectedGameObject.name.Replace("Slot", string.Empty);
            int number = int.Parse(sNumber);
            Engine.SaveGame.SaveGameData saveGame = AppController.instance.saveGame.saveGameSlotController.GetSaveGameSlotById(number);
            // An unknown id does nothing beyond the click sound.
            if (saveGame == null) return;
            if (saveGame.IsEmptySaveGame)
            {
                StartNewGameOnSlotId(number); //start game level select
            }
            else
            {
                ManageProfileMenuUi.instance.SetCurrentSaveGameSlotsaveGameData(saveGame);
                UiController.UiController.instance.GoToScreen(ManageProfileMenuUi.instance.identifier);
            }
        }

        public void PressBackButton()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Back, new Vector3());
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            UiController.UiController.instance.GoToScreen(MainMenuUi.instance.identifier);
        }

        private void UpdateSaveSlotButtonsMenu()
        {
            int i = 0;
            foreach (Engine.SaveGame.SaveGameData s in AppController.instance.saveGame.saveGameSlotController.GetSaveGameSlotsList())
            {
                // A default label is set first and then overwritten in every branch. An empty save
                // shows the new-game text; otherwise the label is the slot title, id and last
                // played date, plus the current label for the active save.
                slotsButtons[i].gameObject.GetComponentInChildren<Text>().text = defSlotButtonName.Value + s.SlotId;
                if (s.IsEmptySaveGame)
                {
                    slotsButtons[i].gameObject.GetComponentInChildren<Text>().text = newGameButtonName.Value;
                }
                else if (s.ActiveSaveGameData)
                {
                    slotsButtons[i].gameObject.GetComponentInChildren<Text>().text = FormatStringForButton(new string[] { defSlotButtonName.Value, s.SlotId.ToString(), s.GetLastPlayedDate(), currentLabel.Value });
                }
                else
                {
                    slotsButtons[i].gameObject.GetComponentInChildren<Text>().text = FormatStringForButton(new string[] { defSlotButtonName.Value, s.SlotId.ToString(), s.GetLastPlayedDate()});
                }             
                i++;
            }
        }

        /// <summary>
        /// Every part is followed by a space, so the result ends in one; for example, {"Slot", "2",
        /// "d"} gives "Slot 2 d ", and an empty array gives an empty string.
        /// </summary>
        private string FormatStringForButton(string[] args)
        {
            string res = string.Empty;
            foreach (string s in args)
            {
                res += s +" ";
            }
            return res;
        }

        private void StartNewGameOnSlotId(int slotid) //in game started - level select
        {
            // Resets the game mode and then starts the slot. Levels and objectives are derived
            // from that new save before level select opens.
            AppController.instance.context.ResetGameMode();
            AppController.instance.saveGame.saveGameSlotController.StartGameSlotId(slotid);
            AppController.instance.levels.UpdateAvailableLevels();
            LevelObjectivesController.instance.LoadDataFromSave(AppController.instance.saveGame.GetCurrentSaveGameData());
            MainMenuUi.instance.ShowLevelSelect();
        }      

        /// <summary>
        /// Relabels the buttons after switching, so the current marker moves before level select
        /// opens.
        /// </summary>
        private void SwitchCurrentSlotId(int slotid)
        {
            AppController.instance.saveGame.saveGameSlotController.SwitchCurrentSlotId(slotid);
            UpdateSaveSlotButtonsMenu();
            MainMenuUi.instance.ShowLevelSelect();
        }

        private void DeleteCurrentSlotId()
        {
            // Acts on the save the controller reports as current, not on the selected button.
            Engine.SaveGame.SaveGameData currentSaveGameData = AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData();
            if(currentSaveGameData!=null)
            {
                currentSaveGameData.Reset();
            }
            UpdateSaveSlotButtonsMenu();
            UiController.UiController.instance.HideOverlayScreen();
        }

        public void DeleteCurrentSlotButton()
        {
            // No category is passed, so the key is looked up without a prefix.
            WarningScreenUi.instance.ShowWarningAndAssignAction(DeleteCurrentSlotId, LocalizationStrings.Get(LocalizationStrings.PLAYMENU_WARNING_DELETE_CURRENTSLOT));
            UiController.UiController.instance.ShowOverlayScreen(WarningScreenUi.instance.identifier);
        }

        public override void Update()
        {
            // Skips all per-frame work, including base.Update, while hidden.
            if (hidden) return;
            base.Update();
            // A reference comparison. Selecting a non-slot object still updates currentButton, but
            // UpdateSaveGameSlotInfo returns before hiding, so the previous slot's info stays
            // visible.
            if (currentButton != EventSystem.current.currentSelectedGameObject)
            {
                currentButton = EventSystem.current.currentSelectedGameObject;
                UpdateSaveGameSlotInfo();
            }
        }

        private void UpdateSaveGameSlotInfo()
        {
            GameObject b = EventSystem.current.currentSelectedGameObject;
            if (b == null || !b.name.Contains("Slot")) return;
            Debug.Log("button" + b.name);
            string sNumber = b.name.Replace("Slot", string.Empty);
            int number = int.Parse(sNumber);
            // Hidden first, so an unknown or empty slot leaves the panel hidden.
            savegameSlotInfo.HideInfo();
            Engine.SaveGame.SaveGameData saveGame = AppController.instance.saveGame.saveGameSlotController.GetSaveGameSlotById(number);
            if (saveGame == null || saveGame.IsEmptySaveGame) return;
            savegameSlotInfo.SetSaveGameSlotAndShow(saveGame);            
        }
    }
}
