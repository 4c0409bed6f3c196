/*
 * Screen for the credits: Awake renames the object to "CreditsUi" so that the lazy GameObject.Find
 * in instance can locate it.
 */
using Ui.Base;
using Ui.UiController;
using UnityEngine;

namespace Ui.Credits
{
    public class CreditsUi : BaseUi
    {
        //Singleton
        static CreditsUi _instance;

        public static CreditsUi instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.Find("CreditsUi").GetComponent<CreditsUi>();
                }
                return _instance;
            }
            private set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// Clearing the cached reference makes the next access search the scene again.
        /// </summary>
        static void ResetSingleton()
        {
            _instance = null;
        }

        public override void Awake()
        {
            base.Awake();

            gameObject.name = "CreditsUi";
        }
    }
}
