/*
 * Intro screen, kept as a singleton, that plays the intro animation and exposes a done flag for
 * other code to poll. Show clears the flag, OnShown fires the animator's "StartIntro" trigger, and
 * SetDone sets the flag again. OnBackPressed is empty, so back input has no effect while the intro
 * is showing.
 */
using Assets.Scripts;
using UnityEngine;

namespace Ui.Intro
{

    public class IntroUi : Base.BaseUi
    {

        #region Private Fields

        private static IntroUi _instance;
        public Animator introAnimator;
        private bool isDone;

        #endregion

        #region Public Properties

        public static IntroUi instance { get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("IntroUi").GetComponent<IntroUi>();
            }

            return _instance;
        }
        private set { _instance = value; } }

        #endregion

        private static void ResetSingleton()
        {
            _instance = null;
        }

        public override void Awake()
        {
            base.Awake();
            gameObject.name = "IntroUi";
            
            // Because Awake assigns the instance directly, the name lookup in the getter matters
            // only if the instance is read before Awake has run.
            _instance = this;
        }

        public override void Show()
        {
            isDone = false;
            
            

            base.Show();
        }

        public override void OnShown()
        {
            base.Show();
            introAnimator.SetTrigger("StartIntro");

        }

        public override void OnBackPressed()
        {
        }

        public bool IsDone()
        {
            return isDone;
        }

        public void SetDone()
        {
            isDone = true;
        }
    }
}
