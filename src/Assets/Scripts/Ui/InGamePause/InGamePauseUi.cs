/*
 * Pause menu for a running level, kept as a singleton that is found in the scene by name; its
 * button handlers pass control on to EpisodeController and AppController. Showing the menu turns
 * on the current camera's bokeh blur, and ContinueGame turns the same two flags off again, so the
 * two calls have to stay paired. Exit does not leave the level at once: it hands ProcessExitLevel
 * to the shared warning screen as that screen's action and shows the screen as an overlay.
 * Pressing back does the same as continuing the game.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.TwitchControllers;
using Ui.Base;
using Ui.InGamePause;
using Ui.Options;
using Ui.UiController;
using UnityEngine;

namespace Ui.InGamePause
{
    public class InGamePauseUi : BaseUi
    {

        #region Private Fields

        private static InGamePauseUi _instance;

        #endregion

        #region Public Properties

        /// <summary>
        /// The getter looks up the object by the exact name that Awake assigns, so the two strings
        /// must match. If no such object exists when the getter is first read, GetComponent is
        /// called on null.
        /// </summary>
        public static InGamePauseUi instance
        {
            get {
                if (_instance == null)
                {
                    _instance = GameObject.Find("InGamePauseUi").GetComponent<InGamePauseUi>();
                }

                return _instance;
            }
            private set { _instance = value; }
        }

        #endregion

        private static void ResetSingleton()
        {
            _instance = null;
        }

        public override void Awake()
        {
            base.Awake();
            gameObject.name = "InGamePauseUi";
        }

        public override void Show()
        {
            // The blur is enabled on whichever camera is current when the menu opens. ContinueGame
            // clears both flags on the camera that is current at that time.
            EpisodeController.instance.cameras.currentCamera.bokeh.activated = true;
            EpisodeController.instance.cameras.currentCamera.bokeh.enabled = true;

            base.Show();
        }

        public void ContinueGame()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            EpisodeController.instance.cameras.currentCamera.bokeh.activated = false;
            EpisodeController.instance.cameras.currentCamera.bokeh.enabled = false;
            EpisodeController.instance.Continue();
        }

        public void Exit()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Back);

            // ProcessExitLevel is passed as a callback, so the level is left only once the player
            // confirms on the warning screen.
            WarningScreenUi.instance.ShowWarningAndAssignAction(ProcessExitLevel, LocalizationStrings.Get(LocalizationStrings.MAINMENU_EXIT_LEVEL_WARNING, LocalizationStrings.Category_UI));
            UiController.UiController.instance.ShowOverlayScreen(WarningScreenUi.instance.identifier);
        }

        private void ProcessExitLevel()
        {
            // The menu is hidden first. The destination then depends on TwitchController: the main
            // menu when an instance exists and TWITCH_ENABLED is set, otherwise level selection.
            Hide();
            if (TwitchController.Instance != null && TwitchController.Instance.TWITCH_ENABLED)
            {
                EpisodeController.instance.ExitToMainMenu();
            }
            else
            {
                EpisodeController.instance.ExitToLevelSelection();
            }
        }

        public void RestartFromCheckpoint()
        {
            // The episode is resumed before the death handling runs, so the checkpoint restart
            // happens in an unpaused episode.
            EpisodeController.instance.Continue();
            EpisodeController.instance.ProcessCharacterDeath();
        }

        public void RestartFromBeginning()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            EpisodeController.instance.RestartGame();
        }

        public void ReturnToHub()
        {
            AppController.instance.ExitApplication();
        }

        public void ShowOptions()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            UiController.UiController.instance.GoToScreen(OptionsNewUi.instance.identifier);
        }
        
        public void ShowHowToPlay()
        {
        }

        /// <summary>
        /// Back input resumes the game through the same path as the button, so it also plays the
        /// click and removes the blur.
        /// </summary>
        public override void OnBackPressed()
        {
            ContinueGame();
        }
    }
}
