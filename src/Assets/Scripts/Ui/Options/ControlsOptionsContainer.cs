/*
 * Shows the controls options page and, while it is active, switches between a keyboard map and a
 * gamepad map to match the input device in use. Init loads the keyboard remap values and records
 * the active controller; Update then compares controller types each frame and changes the maps'
 * canvas alpha when the type changes. Show and Hide forward to the remap controller held by
 * OptionsNewUi, and Reset asks for confirmation before ResetToDefaultControls runs.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ui.Options
{
    public class ControlsOptionsContainer : MonoBehaviour, IOptionsCategory
    {
        
        public Selectable defaultSelectedButton;
        
        public OptionsCategorySelectionUi.OptionsCategoryE currentCategory = OptionsCategorySelectionUi.OptionsCategoryE.Controls;

        public CanvasGroup keyboardMap;
        
        public CanvasGroup xboxControllerMap;

        /// <summary>
        /// Stays null until Init runs, and Update does nothing while it is null, so the maps only
        /// follow the device after Init.
        /// </summary>
        private Controller lastActiveController;

        public Text infoLabel;

        public void Init()
        {
            OptionsNewUi.instance.remapKeyboardController.LoadValues();
            lastActiveController = AppController.instance.input.GetActiveController();
            SwitchControllerCanvasGrup();
        }

        public void Show()
        {
            // Set on every Show, so the label uses the current language each time the page opens.
            infoLabel.text = LocalizationStrings.Get("Options/Arrows").ToUpper();
            gameObject.SetActive(true);
            
            OptionsNewUi.instance.remapKeyboardController.OnShow();
            
            if (defaultSelectedButton)
            {
                StartCoroutine(SetSelectedObjectCor());
            }
        }
        

        public void Hide()
        {
            gameObject.SetActive(false);
            OptionsNewUi.instance.remapKeyboardController.OnHide();
        }

        public void Apply()
        {
            

        }

        public void Reset()
        {
            WarningScreenUi.instance.ShowWarningAndAssignAction(OptionsNewUi.instance.ResetToDefaultControls, LocalizationStrings.Get(LocalizationStrings.OPTIONS_WARNING_RESET_CONTROLSSETTINGS));
            Ui.UiController.UiController.instance.ShowOverlayScreen(WarningScreenUi.instance.identifier);
        }

        public OptionsCategorySelectionUi.OptionsCategoryE GetCurrentCategory()
        {
            return currentCategory;
        }

        public void RetrieveValuesIntoVariable(global::Options.OptionsValues values)
        {
            
        }

        public void SetValuesFromVariable(global::Options.OptionsValues values)
        {
            
        }
        
        /// <summary>
        /// Same deferred reselection as the other option pages: wait one frame, clear the
        /// selection, then select the default button.
        /// </summary>
        IEnumerator SetSelectedObjectCor () {
            yield return null;
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedButton.gameObject);
        }

        void Update()
        {
            if (lastActiveController != null)
            {
                // Only the controller type is compared, so switching between two gamepads does not
                // change the maps.
                if (lastActiveController.type != AppController.instance.input.GetActiveController().type)
                {
                    lastActiveController = AppController.instance.input.GetActiveController();
                    SwitchControllerCanvasGrup();
                }
            }
        }

        private void SwitchControllerCanvasGrup()
        {
            // A keyboard shows only the keyboard map and a joystick only the gamepad map; any
            // other type, such as a mouse, leaves the alphas as they were. Alpha only hides the
            // visuals, and both groups stay active.
            if (lastActiveController.type == ControllerType.Keyboard)
            {
                keyboardMap.alpha = 1f;
                xboxControllerMap.alpha = 0f;
            }
            else if (lastActiveController.type == ControllerType.Joystick)
            {
                keyboardMap.alpha = 0f;
                xboxControllerMap.alpha = 1f;
            }
        }
    }
}
