/*
 * Singleton that owns screen navigation: one current BaseUi, a stack of earlier screen
 * identifiers, and one overlay shown above it. Screens are looked up by identifier among its
 * children, inactive ones included, and then among active scene objects. GoBack closes an open
 * overlay first and otherwise pops the history. Back presses go to the overlay before the current
 * screen.
 */
using System.Collections.Generic;
using System.Linq;
using Ui.Base;
using Ui.InGamePause;
using Ui.Ingame;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.UiController
{
    /// <summary>
    /// Screen navigation for all ui: one current screen with its history, and one overlay screen shown above it.
    /// </summary>
    public class UiController : MonoBehaviour
    {
        /// <summary>
        /// Set by Awake. When unset or destroyed, the getter searches the scene, so it can still
        /// return null.
        /// </summary>
        private static UiController _instance;

        public static UiController instance
        {
            get
            {
                if (_instance == null)
                    _instance = FindObjectOfType<UiController>();
                return _instance;
            }
        }

        public Camera uiCamera;
        public DynamicPropmtImageCache dynamicPropmtImageCache;

        private BaseUi currentScreen;
        private BaseUi overlayScreen;
        private readonly List<string> history = new List<string>();

        public static void Ensure()
        {
            if (instance != null)
                return;

            // Builds the controller from the UiController prefab in Resources only when the scene
            // has none.
            GameObject uiGO = Instantiate(Resources.Load("UiController", typeof(GameObject))) as GameObject;
            uiGO.name = "UiController";
            _instance = uiGO.GetComponent<UiController>();
        }

        private void Awake()
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);

            if (dynamicPropmtImageCache == null)
                dynamicPropmtImageCache = GetComponentInChildren<DynamicPropmtImageCache>(true);
            if (uiCamera == null)
                uiCamera = GetComponentInChildren<Camera>(true);
        }

        private BaseUi FindScreen(string identifier)
        {
            // Children are searched first, inactive ones included. The scene fallback finds only
            // active objects, and a miss is logged and returns null.
            var screen = GetComponentsInChildren<BaseUi>(true).FirstOrDefault(s => s.identifier == identifier);
            if (screen == null)
                screen = FindObjectsOfType<BaseUi>().FirstOrDefault(s => s.identifier == identifier);
            if (screen == null)
                Debug.LogError("[UiController] screen not found: " + identifier);
            return screen;
        }

        public void GoToScreen(string identifier)
        {
            var screen = FindScreen(identifier);
            // Going to the screen already shown changes nothing and adds no history entry. An
            // unknown identifier leaves the current screen as it is.
            if (screen == null || screen == currentScreen)
                return;

            if (currentScreen != null)
            {
                history.Add(currentScreen.identifier);
                currentScreen.Hide();
            }

            currentScreen = screen;
            currentScreen.Show();
        }

        public void GoBack()
        {
            if (overlayScreen != null)
            {
                HideOverlayScreen();
                return;
            }
            if (history.Count == 0)
                return;

            // Pops the newest entry: after going to A, B and C, GoBack shows B and leaves only A
            // in the history. The screen left behind is not pushed, so history only moves
            // backward.
            var identifier = history[history.Count - 1];
            history.RemoveAt(history.Count - 1);

            if (currentScreen != null)
                currentScreen.Hide();
            // If the identifier is no longer found, the controller ends up with no current screen.
            currentScreen = FindScreen(identifier);
            if (currentScreen != null)
                currentScreen.Show();
        }

        public bool IsPreviousScreenEquasl(string identifier)
        {
            return history.Count > 0 && history[history.Count - 1] == identifier;
        }

        public void ShowOverlayScreen(string identifier)
        {
            // Only one overlay exists at a time: a new one hides and replaces the old, which is
            // not remembered.
            if (overlayScreen != null)
                overlayScreen.Hide();

            overlayScreen = FindScreen(identifier);
            if (overlayScreen != null)
                overlayScreen.Show();
        }

        public void HideOverlayScreen()
        {
            if (overlayScreen == null)
                return;

            overlayScreen.Hide();
            overlayScreen = null;
        }

        public void HideAllScreeens()
        {
            HideOverlayScreen();
            if (currentScreen != null)
                currentScreen.Hide();
            currentScreen = null;
            history.Clear();
        }

        public void UpdateScreenScaler(bool inGame)
        {
            foreach (var scaler in GetComponentsInChildren<CanvasScaler>(true))
                scaler.matchWidthOrHeight = inGame ? 1f : 0f;
        }

        public void UpdateControllerPrompt(int playerID)
        {
            foreach (var screen in GetComponentsInChildren<BaseUi>(true))
                screen.UpdateControllerPrompt(playerID);
        }

        public void ProcessMenuPressed()
        {
            if (overlayScreen != null || currentScreen == null)
                return;

            // In game the menu button pauses the episode, and on the pause screen it acts as back.
            // Other screens ignore it, as does every screen while an overlay is open.
            if (currentScreen is IngameUi)
                EpisodeController.instance.Pause();
            else if (currentScreen is InGamePauseUi)
                currentScreen.OnBackPressed();
        }

        public void ProcessBackPressed()
        {
            var screen = overlayScreen != null ? overlayScreen : currentScreen;
            if (screen != null)
                screen.OnBackPressed();
        }
    }
}
