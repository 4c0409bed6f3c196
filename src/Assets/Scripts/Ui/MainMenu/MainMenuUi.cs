/*
 * Controls the main menu screen and routes its buttons to other screens through UiController. On
 * each show, it checks whether any save slot is started. With none, the continue button becomes a
 * new-game button and the slot-based buttons are disabled. Starting play records single or co-op
 * in AppController's context and adjusts the game mode to match. ShowLevelSelect then chooses
 * character select or level select, depending on whether the current save has a character type. A
 * lazily found singleton lets the profile screens call ShowLevelSelect too.
 */
using Assets.Scripts.Audio;
using UnityEngine;
using UnityEngine.UI;
using Ui.Base;
using Ui.Credits;
using Ui.HowToPlay;
using Ui.LevelSelect;
using Ui.Options;
using Ui.UiController;
using Assets.Scripts.Ui.LevelSelect;
using Assets.Scripts.TwitchControllers;
using Assets.Scripts.Ui.TwitchScreen;
using Assets.Scripts.Ui.CharacterSelect;

namespace Ui.MainMenu
{
    public class MainMenuUi : BaseUi
    {
        private static MainMenuUi _instance;

        /// <summary>
        /// The first access searches the scene by name; GameObject.Find returns only active
        /// objects, and Awake renames the object to match.
        /// </summary>
        public static MainMenuUi instance { get
            {
                if(_instance == null)
                {
                    _instance = GameObject.Find("MainMenuUi").GetComponent<MainMenuUi>();
                }
                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }
        
        /// <summary>
        /// Clears the cache, so the next access of instance searches the scene again.
        /// </summary>
        static void ResetSingleton()
        {
            _instance = null;
        }

        private AudioSource audioSource;
        public Button continueButton;
        public Button startButton;
        public Button localcoopbutton;
        public MainMenuSaveGameSlotInfo savegameSlotInfo;
        public Text Version;

        public override void Awake()
        {
            base.Awake();
            gameObject.name = "MainMenuUi";
            audioSource = gameObject.GetComponent<AudioSource>();
            savegameSlotInfo = GetComponentInChildren<MainMenuSaveGameSlotInfo>();
        }     
        
        public override void OnShown()
        {
            base.OnShown();
            Version.text = "v." + AppController.instance.context.Version;
            //check if any slot is started
            if (!AppController.instance.saveGame.saveGameSlotController.IsAnyGameSlotStarted())
            {
                continueButton.GetComponentInChildren<Text>().text = LocalizationStrings.Get(LocalizationStrings.MAINMENU_NEWGAME, LocalizationStrings.Category_UI).ToUpper();
                startButton.interactable = false;
                localcoopbutton.interactable = false;
                savegameSlotInfo.HideInfo();
            }
            else
            {
                continueButton.GetComponentInChildren<Text>().text = LocalizationStrings.Get(LocalizationStrings.MAINMENU_CONTINUE, LocalizationStrings.Category_UI).ToUpper();
                startButton.interactable = true;
                localcoopbutton.interactable = true;
                savegameSlotInfo.SetSaveGameSlotAndShow(AppController.instance.saveGame.GetCurrentSaveGameData());
            }
            // Leaving Twitch mode on the way back to the main menu: the flag is cleared and the
            // IRC object emptied, only when it was on.
            if (TwitchController.Instance != null && TwitchController.Instance.TWITCH_ENABLED)
            {
                TwitchController.Instance.TWITCH_ENABLED = false;
                TwitchController.Instance.TwitchIRC.Clear();
            }
        }

        public void ContinueStartButtonPress()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click, new Vector3());
            //single game started
            AppController.instance.context.CurrentGameType = AppControllerContext.GameTypeE.Single;
            // Must follow the CurrentGameType assignment, since it branches on the game type.
            CheckGameTypeAndGameMode();
            AppController.instance.context.customChangeGameType = false;
            // Slot 1 is started and available levels are recomputed first, so ShowLevelSelect
            // finds a current save to read.
            if(!AppController.instance.saveGame.saveGameSlotController.IsAnyGameSlotStarted())
            {
                AppController.instance.saveGame.saveGameSlotController.StartGameSlotId(1);
                AppController.instance.levels.UpdateAvailableLevels();
                ShowLevelSelect();
            }
            else
            {
                ShowLevelSelect();
            }
        }

        public void ShowLevelSelect()
        {
            MainMenuController.instance.StreenCameraGoInRoom();
            Engine.SaveGame.SaveGameData currSave = AppController.instance.saveGame.GetCurrentSaveGameData();
            Debug.Log("currSave.IsCharTypeSetted()" + currSave.IsCharTypeSetted() + " " + currSave.GetPlayerType());
            // A save without a character type goes to character select and frees the objectives
            // save. Otherwise, objectives are loaded from the save before level select is entered.
            if (!currSave.IsCharTypeSetted())
            {
                UiController.UiController.instance.GoToScreen(CharacterSelectUi.instance.identifier);
                LevelObjectivesController.instance.FreeSave();
            }
            else
            {
                LevelObjectivesController.instance.LoadDataFromSave(currSave);
                UiController.UiController.instance.GoToScreen(LevelSelectUi.instance.identifier);
            }
            MainMenuController.instance.ShowLevelSelectScenery();
        }

        public void SelectLocalCoop()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click, new Vector3());
            AppController.instance.context.CurrentGameType = AppControllerContext.GameTypeE.Multiplayer;
            CheckGameTypeAndGameMode();
            ShowLevelSelect();
        }

        /// <summary>
        /// In single player with an active save, the mode becomes that save's DifficultyMode cast
        /// to GameModeE. In co-op, or in single player with no active save, the current mode is
        /// kept, except that Hard drops to Normal; for example, co-op entered while the mode is
        /// Hard ends up Normal.
        /// </summary>
        private void CheckGameTypeAndGameMode()
        {
            bool isLocalCoop = AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer;
            //set normal game mode for local co-op
            //set saved game mode (normal or hard if single player)
            if (!isLocalCoop && AppController.instance.context.saveGame.saveGameSlotController.GetActiveSaveGameData() != null)
            {
                AppController.instance.context.CurrentGameMode = (AppControllerContext.GameModeE)AppController.instance.context.saveGame.saveGameSlotController.GetActiveSaveGameData().DifficultyMode;
            }
            else if (AppController.instance.context.CurrentGameMode == AppControllerContext.GameModeE.Hard)
            {
                AppController.instance.context.CurrentGameMode = AppControllerContext.GameModeE.Normal;
            }
        }

        public void ShowPlayMenu()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click, new Vector3());
            UiController.UiController.instance.GoToScreen(ProfilesMenuUi.instance.identifier);
        }

        public void ShowOptions()
        {
            MainMenuController.instance.StreenCameraGoLeft();
            UiController.UiController.instance.GoToScreen(OptionsNewUi.instance.identifier);
        }

        public void ShowHowToPlay()
        {
            UiController.UiController.instance.GoToScreen(HowToPlayUi.instance.identifier);
        }

        public void ShowCredits()
        {
            UiController.UiController.instance.GoToScreen(CreditsUi.instance.identifier);
        }

        public void ShowTwitchMenu()
        {
            UiController.UiController.instance.GoToScreen(TwitchMenuUi.instance.identifier);
        }

        public void ExitApplication()
        {
            // This only shows the overlay; exiting happens through the action handed to the
            // warning screen.
            WarningScreenUi.instance.ShowWarningAndAssignAction(ExitAplicationInternal, LocalizationStrings.Get(LocalizationStrings.MAINMENU_EXIT_WARNING, LocalizationStrings.Category_UI));
            UiController.UiController.instance.ShowOverlayScreen(WarningScreenUi.instance.identifier);
        }

        private void ExitAplicationInternal()
        {
            AppController.instance.ExitApplication();
        }

        public override void OnBackPressed()
        {
            MainMenuController.instance.OnBackPressed();
        }

        /// <summary>
        /// Plays whatever clip the AudioSource found in Awake holds.
        /// </summary>
        public void OnButtonHowered()
        {
            audioSource.Play();
        }
    }
}
