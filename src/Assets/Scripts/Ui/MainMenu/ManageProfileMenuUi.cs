/*
 * Screen for one already-started save slot picked on the profiles screen, offering continue,
 * delete and back. ProfilesMenuUi hands the save in through SetCurrentSaveGameSlotsaveGameData
 * before navigating here. Show reads it at once to build the summary line, so that call must come
 * first. Continue makes the slot current and goes to level select via MainMenuUi. Delete asks for
 * confirmation on the warning overlay, resets and persists the save, then moves to the profiles or
 * main menu screen one frame later.
 */
using Assets.Scripts.Audio;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Ui.Base;
using Ui.UiController;
using Assets.Scripts.Ui.CharacterSelect;
using Assets.Scripts.Ui.LevelSelect;

namespace Ui.MainMenu
{
    public class ManageProfileMenuUi : BaseUi
    {
        private static ManageProfileMenuUi _instance;

        public static ManageProfileMenuUi instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.Find("ManageProfileMenuUi").GetComponent<ManageProfileMenuUi>();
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

        /// <summary>
        /// Set by ProfilesMenuUi before Show, and cleared when going back.
        /// </summary>
        private Engine.SaveGame.SaveGameData currentSaveGameData;

        public Text CurrentSlotInfo;

        public override void Awake()
        {
            base.Awake();
            gameObject.name = "ManageProfileMenuUi";
        }

        public override void Show()
        {
            base.Show();
            UpdateCurrentSlotName();
        }

        public void PressContinueButton()
        {
            OnContinuePress();
        }      

        private void OnContinuePress()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click, new Vector3());
            // The slot is made current before objectives are loaded, because the load reads
            // GetCurrentSaveGameData.
            AppController.instance.saveGame.saveGameSlotController.SwitchCurrentSlotId(currentSaveGameData.SlotId);
            LevelObjectivesController.instance.LoadDataFromSave(AppController.instance.saveGame.GetCurrentSaveGameData());            
            MainMenuUi.instance.ShowLevelSelect();
        }

        public void PressDeleteButton()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click, new Vector3());
            DeleteCurrentSlotButton();
        }

        public void PressBackButton()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Back, new Vector3());
            OnBackPressed();
        }

        public override void OnBackPressed()
        {
            // Forgets the slot and blanks the summary before returning to the profiles list.
            currentSaveGameData = null;
            CurrentSlotInfo.text = string.Empty;
            UiController.UiController.instance.GoToScreen(ProfilesMenuUi.instance.identifier);
        }

        private void UpdateCurrentSlotName()
        {
            var charName = CharacterSelectUi.instance.GetCharDataByType(currentSaveGameData.GetPlayerType()).Name;
            // The level name is upper-cased and used as a key in the UI category. For example,
            // "Park" looks up "UI/PARK" and shows "PARK" if the lookup is empty; the line reads
            // "NAME / location / date".
            var locName = LocalizationStrings.Get(currentSaveGameData.GetLastAvailableLevelName().ToUpper(), LocalizationStrings.Category_UI);
            CurrentSlotInfo.text = charName.ToUpper() + " / " + locName + " / " + currentSaveGameData.GetLastPlayedDate();
        }

        /// <summary>
        /// Runs as the warning screen's assigned action. After the reset, the branch depends on
        /// what the save slot controller reports.
        /// </summary>
        private void DeleteCurrentSlotId()
        {
            if(currentSaveGameData != null)
            {
                currentSaveGameData.Reset();
            }
            
            //check if any slot is started
            if (!AppController.instance.saveGame.saveGameSlotController.IsAnyGameSlotStarted()) //start menu
            {
                UiController.UiController.instance.HideOverlayScreen();
                StartCoroutine(ReturnToMainMenuCor());
            }
            else if (AppController.instance.saveGame.saveGameSlotController.GetActiveSaveGameData() != null)  // reset player slot
            {
                UiController.UiController.instance.HideOverlayScreen();
                StartCoroutine(ReturnToPrefMenuCor());
            }
            else //switch to first available or as player
            {
                int id = AppController.instance.saveGame.saveGameSlotController.GetAnyStartedSaveGame().SlotId;
                AppController.instance.saveGame.saveGameSlotController.SwitchCurrentSlotId(id);
                UiController.UiController.instance.HideOverlayScreen();
                StartCoroutine(ReturnToPrefMenuCor());
            }
            // Persists in this frame, before either coroutine navigates.
            AppController.instance.saveGame.Save();
        }

        IEnumerator ReturnToPrefMenuCor()
        {
            // Waits one frame, so navigation happens after the overlay was hidden in the previous
            // frame.
            yield return null;
            // Also plays the back sound and clears the held save.
            PressBackButton();
        }

        IEnumerator ReturnToMainMenuCor()
        {
            yield return null;
            UiController.UiController.instance.GoToScreen(MainMenuUi.instance.identifier);
        }

        private void DeleteCurrentSlotButton()
        {
            WarningScreenUi.instance.ShowWarningAndAssignAction(DeleteCurrentSlotId, LocalizationStrings.Get(LocalizationStrings.PLAYMENU_WARNING_DELETE_CURRENTSLOT, LocalizationStrings.Category_UI));
            UiController.UiController.instance.ShowOverlayScreen(WarningScreenUi.instance.identifier);
        }

        public void SetCurrentSaveGameSlotsaveGameData(Engine.SaveGame.SaveGameData saveGameData)
        {
            currentSaveGameData = saveGameData;
        }

    }
}
