/*
 * Drives the Twitch settings screen: it loads a saved nickname and OAuth key into two input
 * fields, starts a connection through TwitchController when Start is pressed, and polls for the
 * result. Update runs that logic each frame: while connecting it calls CheckConnection and, once
 * per attempt, starts a three-second DelayedAction that fails the attempt unless success stops it
 * first. Success saves the fields and sets a flag that Update turns into a one-second delayed
 * episode start. While the screen is shown, Update also disables game and UI input whenever either
 * field has focus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.TwitchControllers;
using Ui;
using Ui.Base;

namespace Assets.Scripts.Ui.TwitchScreen
{
    public class TwitchMenuUi : BaseUi
    {
        private static TwitchMenuUi _instance;

        /// <summary>
        /// Lazily looked up by GameObject name; Awake renames its object to that name so the search
        /// can find it.
        /// </summary>
        public static TwitchMenuUi instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.Find("TwitchMenuUi").GetComponent<TwitchMenuUi>();
                }
                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }

        #region Refs
        public Text BackBtnText;
        public Text StartBtnText;
        public Text OauthBtnText;
        public Text NameInputText;
        public Text OauthInputText;
        public Text NameText;
        public Text OauthText;
        public Text ScreenNameText;

        public Text BackBtnShadText;
        public Text StartBtnShadText;
        public Text NameShadText;
        public Text OauthShadText;
        public Text ScreenNameShadText;

        public Text VotesLimitText;
        public Text VotesLimitShadText;
        #endregion

        /// <summary>
        /// Clears the cached reference so the next read of instance searches the scene again.
        /// </summary>
        private static void ResetSingleton()
        {
            _instance = null;
        }

        private InputField _nameInput;
        private InputField _oauthInput;

        private Text _statusLabel;
        private Text _statusLabelShadow;

        /// <summary>
        /// _connecting marks an attempt in progress, _connectCheckStarted limits each attempt to
        /// one timeout coroutine, and _startGame is a one-frame signal from CheckConnection to
        /// Update.
        /// </summary>
        private bool _connecting;
        private bool _connectCheckStarted;
        private bool _startGame;
        private bool _activeInput;
        private bool _shown;

        public void Awake()
        {
            // Assigning name renames the GameObject to the name the instance getter searches for.
            name = "TwitchMenuUi";
            base.Awake();
            Init();
            Hide();
        }

        private void Init()
        {
            _connecting = false;
            _startGame = false;
            var p = gameObject.transform.FindChild("Bg");
            _nameInput = p.transform.FindChild("NameInput").GetComponent<InputField>();
            _oauthInput = p.transform.FindChild("OauthInput").GetComponent<InputField>();
            ResetInputs();
            _statusLabelShadow = p.transform.FindChild("StatusLabelShadow").GetComponent<Text>();
            _statusLabel = _statusLabelShadow.transform.FindChild("StatusLabel").GetComponent<Text>();
            _statusLabel.text = _statusLabelShadow.text = string.Empty;
        }

        private void ResetInputs()
        {
            // Empty strings are used when nothing is stored, so text left from an earlier visit is
            // replaced.
            if (PlayerPrefs.HasKey("_twitchNickname"))
            {
                _nameInput.text = PlayerPrefs.GetString("_twitchNickname");
            }
            else _nameInput.text = string.Empty;
            if (PlayerPrefs.HasKey("_twitchOauth"))
            {
                _oauthInput.text = PlayerPrefs.GetString("_twitchOauth");
            }
            else _oauthInput.text = string.Empty;
        }

        public void OauthButtonPress()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            // Opens an external page in the system browser where the user can obtain an OAuth key.
            Application.OpenURL("https://twitchapps.com/tmi/");
        }

        private void SaveParams()
        {
            // Empty fields are skipped, so clearing a field never erases a value stored earlier.
            if (!string.IsNullOrEmpty(_nameInput.text))
                PlayerPrefs.SetString("_twitchNickname", _nameInput.text);
            if (!string.IsNullOrEmpty(_oauthInput.text))
                PlayerPrefs.SetString("_twitchOauth", _oauthInput.text);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns whether Twitch is enabled; only the failure case writes a status text.
        /// </summary>
        public bool SetStatus()
        {
            if (TwitchController.Instance.TWITCH_ENABLED)
            {
                return true;
            }
            else
            {
                _statusLabel.text = _statusLabelShadow.text = LocalizationStrings.Get("FAILED TO AUTHORIZE", LocalizationStrings.Category_TWITCH);
                return false;
            }
        }

        void Update()
        {
            // Polls every frame, so success is noticed at once rather than at the next one-second
            // tick of the timeout.
            if (_connecting)
                CheckConnection();
            if (_connecting && !_connectCheckStarted)
            {
                _connectCheckStarted = true;
                // DelayedAction calls CheckConnection at 0, 1 and 2 seconds and FailConnection
                // after about 3 seconds; StopAllCoroutines in CheckConnection cancels it on
                // success.
                StartCoroutine(DelayedAction(3, FailConnection, CheckConnection));
            }
            if (_startGame)
            {
                // Cleared before the coroutine starts, so the delayed start is scheduled only
                // once.
                _startGame = false;
                StartCoroutine(DelayedAction(1, StartGame));
            }
            if (_shown)
            {
                // Re-evaluated every frame: focus in either field turns off game and UI input so
                // keystrokes typed there trigger no menu or game actions.
                _activeInput = _nameInput.isFocused || _oauthInput.isFocused;
                AppController.instance.input.SetGameInputEnabled(!_activeInput);
                AppController.instance.input.SetUIInputEnabled(!_activeInput);
            }
        }

        private void StartGame()
        {
            AppController.instance.scenes.StartEpisode("scn_twitchEpisodeScreen");
        }

        private void CheckConnection()
        {
            if (TwitchController.Instance.TWITCH_ENABLED)
            {
                _statusLabel.text = _statusLabelShadow.text = LocalizationStrings.Get("SUCCESS", LocalizationStrings.Category_TWITCH);
                SaveParams();
                _connecting = false;
                // Stops the timeout coroutine so FailConnection cannot overwrite the success
                // status.
                StopAllCoroutines();
                _startGame = true;
            }
        }

        private void FailConnection()
        {
            _statusLabel.text = _statusLabelShadow.text = LocalizationStrings.Get("FAILED TO AUTHORIZE", LocalizationStrings.Category_TWITCH);
            _connecting = false;
            // After giving up, Clear is called on the IRC client, as StartButtonPress does before
            // a new attempt when Twitch is already enabled.
            TwitchController.Instance.TwitchIRC.Clear();
        }


        public void StartButtonPress()
        {
            // Ignored while an attempt is running, so repeated presses start no parallel
            // connections.
            if (_connecting) return;
            // Resetting this lets the next Update start a fresh timeout for this attempt.
            _connectCheckStarted = false;
            _connecting = true;
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            _statusLabel.text = _statusLabelShadow.text = LocalizationStrings.Get("CONNECTING", LocalizationStrings.Category_TWITCH);
            // An already enabled connection is cleared before Init is called with the new
            // credentials.
            if (TwitchController.Instance.TWITCH_ENABLED)
            {
                TwitchController.Instance.TwitchIRC.Clear();
            }
            // Both nickname and key are lower-cased before being passed to Init.
            TwitchController.Instance.Init(_nameInput.text.ToLower(), _oauthInput.text.ToLower());
        }

        public override void OnHidden()
        {
            _activeInput = false;
            _statusLabel.text = _statusLabelShadow.text = string.Empty;
            base.OnHidden();
            // Set after the base call; from here on Update no longer changes input enabling.
            _shown = false;
        }

        public override void OnShown()
        {
            // Reloading from PlayerPrefs discards any unsaved edits from the previous visit.
            ResetInputs();
            RefreshLabels();
            base.OnShown();
            _shown = true;
        }

        public override void OnBackPressed()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Back);
            // Cancels the running attempt together with any pending timeout or delayed episode
            // start.
            _connecting = false;
            StopAllCoroutines();
            base.OnBackPressed();
        }

        IEnumerator DelayedAction(int delay, Action act, Action tickAct = null)
        {
            // Each step calls tickAct and then waits one second, so act runs after delay seconds;
            // a delay of 0 runs act at once.
            for (var i = 0; i < delay; i++)
            {
                if (tickAct != null) tickAct();
                yield return new WaitForSeconds(1);
            }
            if (act != null) act();
        }

        public void SetVoteLimit(int value)
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            // Writes the per-user spawn limit straight to the users controller; this screen does
            // not store it in PlayerPrefs.
            TwitchController.Instance.TwitchUsersController.SpawnPerUserLimit = value;
        }

        private void RefreshLabels()
        {
            // Each visible text and its shadow copy receive the same localized string.
            BackBtnText.text = BackBtnShadText.text = LocalizationStrings.Get("BACK", LocalizationStrings.Category_TWITCH);
            StartBtnText.text = StartBtnShadText.text = LocalizationStrings.Get("START", LocalizationStrings.Category_TWITCH);
            OauthBtnText.text = LocalizationStrings.Get("GET OAUTH KEY", LocalizationStrings.Category_TWITCH);
            NameInputText.text = LocalizationStrings.Get("ENTER YOUR NICKNAME HERE...", LocalizationStrings.Category_TWITCH);
            OauthInputText.text = LocalizationStrings.Get("ENTER YOUR TWITCH OAUTH KEY HERE...", LocalizationStrings.Category_TWITCH);
            NameText.text = NameShadText.text = LocalizationStrings.Get("NAME", LocalizationStrings.Category_TWITCH);
            OauthText.text = OauthShadText.text = LocalizationStrings.Get("OAUTH KEY", LocalizationStrings.Category_TWITCH);
            ScreenNameText.text = ScreenNameShadText.text = LocalizationStrings.Get("TWITCH SETTINGS", LocalizationStrings.Category_TWITCH);

            VotesLimitText.text = VotesLimitShadText.text = LocalizationStrings.Get("VOTE LIMIT", LocalizationStrings.Category_TWITCH);
        }
    }
}
