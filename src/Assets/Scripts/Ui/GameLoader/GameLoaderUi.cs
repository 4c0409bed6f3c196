/*
 * Loading screen with a progress slider. Awake and Show both look up the slider again and reset it
 * to the minimum, so each showing starts from an almost empty bar.
 */
using Ui.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.GameLoader
{
    public class GameLoaderUi : BaseUi
    {
        //Singleton
        static GameLoaderUi _instance;

        public  static GameLoaderUi instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.Find("GameLoaderUi").GetComponent<GameLoaderUi>();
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

        public override void Awake()
        {
            base.Awake();

            gameObject.name = "GameLoaderUi";

            slider = GetComponentInChildren<Slider>();
            SetProgress(0);
            JointController.ClearList();
        }

        public override void Show()
        {
            base.Show();

            slider = GetComponentInChildren<Slider>();
            SetProgress(0);
        }

        Slider slider;

        /// <summary>
        /// Does nothing without a slider. Values below 0.06 are raised, so 0 shows as 0.06 and the
        /// bar never looks empty; the Slider itself clamps values above its maximum.
        /// </summary>
        public void SetProgress(float progress)
        {
            if (slider == null) return;

            if (progress < 0.06)
                progress = 0.06f;
            slider.value = progress;
        }

        #region Base

        public override void OnBackPressed()
        {
            // Disable back button for now
        }

        #endregion
    }

}
