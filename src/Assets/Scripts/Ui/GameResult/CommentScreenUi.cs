/*
 * Feedback form with email and comment fields. While it is shown, Update turns game and UI input
 * off whenever either field has focus, so typing does not trigger controls. SendComment joins the
 * inputs and several SystemInfo values into one " | "-separated string, hands it to ServerRequest,
 * marks the comment sent and closes the screen through OnBackPressed.
 */
using System;
using App.Server;
using Ui.Base;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

// ReSharper disable EqualExpressionComparison

namespace Assets.Scripts.Ui.GameResult
{
    public class CommentScreenUi : BaseUi
    {
        //Singleton
        static CommentScreenUi _instance;

        public static CommentScreenUi instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.Find("CommentScreenUi").GetComponent<CommentScreenUi>();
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

        #region References

        InputField _emailInput;
        InputField _commentInput;
        Text _sendButtonTitle;

        #endregion 

        public bool IsCommentSent;
        bool _activeInput;

        bool _shown;

        #region Base

        /// <summary>
        /// Needs a Bg child holding EmailInput, CommentInput and SendButton/Text; the screen starts
        /// hidden.
        /// </summary>
        public void Awake()
        {
            gameObject.name = "CommentScreenUi";
            base.Awake();
            Init();
            Hide();
        }

        public override void Update()
        {
            if (_shown)
            {
                // Recomputed every frame, so input comes back as soon as both fields lose focus.
                _activeInput = _emailInput.isFocused || _commentInput.isFocused;
                AppController.instance.input.SetGameInputEnabled(!_activeInput);
                AppController.instance.input.SetUIInputEnabled(!_activeInput);
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }

        #endregion Base

        #region Init

        void Init()
        {
            Transform bgTrans = gameObject.transform.FindChild("Bg");
            _emailInput = bgTrans.transform.FindChild("EmailInput").GetComponent<InputField>();
            _commentInput = bgTrans.transform.FindChild("CommentInput").GetComponent<InputField>();
            _sendButtonTitle = bgTrans.transform.FindChild("SendButton/Text").GetComponent<Text>();

            ResetInputs();
        }

        #endregion

        /// <summary>
        /// Shows the cursor and starts the focus checks in Update; OnHidden undoes both.
        /// </summary>
        public override void OnShown()
        {
            showCursor = true;
            _shown = true;
            base.OnShown();
        }

        public override void OnHidden()
        {
            showCursor = false;
            _shown = false;
            base.OnHidden();
        }

        void ResetInputs()
        {
            _emailInput.text = string.Empty;
            _commentInput.text = string.Empty;
        }

        #region Request

        public void SendComment()
        {
            _sendButtonTitle.text = "sending...".ToUpper();
            // Initializes ServerRequest when no instance exists or it is not yet initialized.
            if (ServerRequest.Instance == null || !ServerRequest.Instance.IsInit)
            {
                ServerRequest.Init();
            }

            var split = " | ";

            // The doubled separator leaves an empty field between the comment and the info block;
            // each device value is then appended after its own " | ".
            string comStr = "From [PH 2]: " + _emailInput.text + split + "Comment: " + _commentInput.text + split + split + "Info [PH 2]: ";
            comStr += split + SystemInfo.deviceModel;
            comStr += split + SystemInfo.systemMemorySize;
            comStr += split + SystemInfo.deviceName;
            comStr += split + SystemInfo.graphicsDeviceName;
            comStr += split + SystemInfo.graphicsDeviceVendor;
            comStr += split + Screen.currentResolution.ToString();

            ServerRequest.Instance.comment = comStr;
            ServerRequest.SendComment();

            // The label reads "SENT" as soon as ServerRequest.SendComment returns.
            _sendButtonTitle.text = "Sent".ToUpper();
            IsCommentSent = true;

            OnBackPressed();
        }
        #endregion
    }
}
