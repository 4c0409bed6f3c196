/*
 * Drives the start screen: it shows the press-key prompt until the street camera starts moving,
 * then swaps the prompt for the loading container. Awake installs OnCameraStart as the street
 * camera controller's start callback. It also subscribes to Rewired's controller connect and
 * disconnect events, so the child DynamicPromptImage is refreshed on each change of connected
 * controllers; OnDestroy removes both handlers.
 */
using System;
using I2.Loc;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.MainMenu
{    
    public class LogoScreenUI : MonoBehaviour
    {
        public Text pressKeyToStart;
        public Text loadingContainer;

        // Use this for initialization
        void Awake()
        {
            // Assigns rather than adds, replacing any callback already set;
            // MainMenuController.instance must exist when this Awake runs.
            MainMenuController.instance.streetCameraController.onCameraStartAction = OnCameraStart;
            ReInput.ControllerConnectedEvent +=  new Action<ControllerStatusChangedEventArgs>(UpdateDynamicPrompt);
            ReInput.ControllerDisconnectedEvent +=  new Action<ControllerStatusChangedEventArgs>(UpdateDynamicPrompt);
            // Called once directly, so the prompt is refreshed before any controller event fires;
            // the args parameter is never read.
            UpdateDynamicPrompt(null);
            pressKeyToStart.gameObject.SetActive(true);
            loadingContainer.gameObject.SetActive(false);
        }

        void OnDestroy()
        {
            // A freshly created delegate still removes the earlier one, because delegate removal
            // matches on target and method rather than on the delegate instance.
            ReInput.ControllerConnectedEvent -= new Action<ControllerStatusChangedEventArgs>(UpdateDynamicPrompt);
            ReInput.ControllerDisconnectedEvent -= new Action<ControllerStatusChangedEventArgs>(UpdateDynamicPrompt);
        }

        private void OnCameraStart()
        {
            pressKeyToStart.gameObject.SetActive(false);
            loadingContainer.gameObject.SetActive(true);
        }

        void UpdateDynamicPrompt(ControllerStatusChangedEventArgs args)
        {
            // Looked up on every call; GetComponentInChildren ignores inactive children by
            // default, and with none found nothing is updated.
            DynamicPromptImage dynamicPrompt = GetComponentInChildren<DynamicPromptImage>();
            if (dynamicPrompt != null)
            {
                dynamicPrompt.UpdateImage(0);
            }
        }
    }
}
