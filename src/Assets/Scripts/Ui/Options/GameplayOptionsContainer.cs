/*
 * Binds the gameplay options page to six select fields: the action help setting, gamepad
 * vibration, and X and Y inversion for two players. Show fills each field's label list and
 * selected index from the app's saved options, then wires every field's change event straight to
 * OptionsNewUi.instance.UpdateCurrentValuesGameplay and listens for language changes.
 * RetrieveValuesIntoVariable and SetValuesFromVariable copy the selected indexes to and from an
 * OptionsValues object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ui.Options
{
    public class GameplayOptionsContainer : MonoBehaviour, IOptionsCategory
    {
        /// <summary>
        /// Each field holds an index into its values list, and OptionsValues stores that same
        /// index.
        /// </summary>
        public SelectField availableActionsField;
        public SelectField gamepadVibration;
        public SelectField player1InvertY;
        public SelectField player1InvertX;
        public SelectField player2InvertY;
        public SelectField player2InvertX;

        public Selectable defaultSelectedButton;
        
        public OptionsCategorySelectionUi.OptionsCategoryE currentCategory = OptionsCategorySelectionUi.OptionsCategoryE.Gameplay;

        // Use this for initialization
        void Awake()
        {
            
        }

        /// <summary>
        /// Fills the page without attaching any handler.
        /// </summary>
        public void Init()
        {
            UpdateValuesOnPage();
        }

        public void Show()
        {
            Debug.Log("VideoOptionsContainer show");
            gameObject.SetActive(true);
            UpdateValuesOnPage();

            // The handlers are OptionsNewUi's own method with no step on this page, so, unlike the
            // audio page, no value is copied into currentValues here.
            availableActionsField.onValueChangeDel += OptionsNewUi.instance.UpdateCurrentValuesGameplay;
            gamepadVibration.onValueChangeDel += OptionsNewUi.instance.UpdateCurrentValuesGameplay;
            player1InvertY.onValueChangeDel += OptionsNewUi.instance.UpdateCurrentValuesGameplay;
            player1InvertX.onValueChangeDel += OptionsNewUi.instance.UpdateCurrentValuesGameplay;
            player2InvertY.onValueChangeDel += OptionsNewUi.instance.UpdateCurrentValuesGameplay;
            player2InvertX.onValueChangeDel += OptionsNewUi.instance.UpdateCurrentValuesGameplay;
            I2.Loc.LocalizationManager.OnLocalizeEvent += OnLocalizeEvent;
            
            if (defaultSelectedButton)
            {
                StartCoroutine(SetSelectedObjectCor());
            }
        }

        private void UpdateValuesOnPage()
        {
            // All six fields take their labels from GetAvailableActionsAsStringList; each list is
            // assigned before the index that points into it.
            availableActionsField.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
            availableActionsField.currentSelectedIndex = AppController.instance.context.options.values.availableActionsHelp;
            
            gamepadVibration.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
            gamepadVibration.currentSelectedIndex = AppController.instance.context.options.values.gamepadVibration;
            
            player1InvertY.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
            player1InvertY.currentSelectedIndex = AppController.instance.context.options.values.player1InverY;
            
            player1InvertX.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
            player1InvertX.currentSelectedIndex = AppController.instance.context.options.values.player1InverX;
            
            player2InvertY.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
            player2InvertY.currentSelectedIndex = AppController.instance.context.options.values.player2InverY;
            
            player2InvertX.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
            player2InvertX.currentSelectedIndex = AppController.instance.context.options.values.player2InverX;
        }
        
        /// <summary>
        /// On a language change only the label lists are rebuilt; the selected indexes are left
        /// alone, so each choice keeps its position.
        /// </summary>
        private void OnLocalizeEvent()
        {
            availableActionsField.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
            
            gamepadVibration.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
            
            player1InvertY.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
            
            player1InvertX.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
            
            player2InvertY.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
            
            player2InvertX.values = AppController.instance.context.options.GetAvailableActionsAsStringList();
        }

        public void Hide()
        {
            // Only the localization handler is detached here; the change handlers attached in Show
            // stay on the fields.
            I2.Loc.LocalizationManager.OnLocalizeEvent -= OnLocalizeEvent;
            gameObject.SetActive(false);
        }

        public void Apply()
        {
        }

        public void Reset()
        {
            // The reset runs only through the warning screen, which is given
            // ResetToDefaultGameplay as its action and then shown as an overlay.
            WarningScreenUi.instance.ShowWarningAndAssignAction(OptionsNewUi.instance.ResetToDefaultGameplay, LocalizationStrings.Get(LocalizationStrings.OPTIONS_WARNING_RESET_GAMEPLAYSETTINGS));
            Ui.UiController.UiController.instance.ShowOverlayScreen(WarningScreenUi.instance.identifier);
        }
        
        public OptionsCategorySelectionUi.OptionsCategoryE GetCurrentCategory()
        {
            return currentCategory;
        }

        /// <summary>
        /// Writes all six selected indexes into currentValues and overwrites its gameplay fields.
        /// </summary>
        public void RetrieveValuesIntoVariable(global::Options.OptionsValues currentValues)
        {
            currentValues.availableActionsHelp = availableActionsField.currentSelectedIndex;
            currentValues.gamepadVibration = gamepadVibration.currentSelectedIndex;
            currentValues.player1InverY = player1InvertY.currentSelectedIndex;
            currentValues.player1InverX = player1InvertX.currentSelectedIndex;
            currentValues.player2InverY = player2InvertY.currentSelectedIndex;
            currentValues.player2InverX = player2InvertX.currentSelectedIndex;
        }

        /// <summary>
        /// Sets only the indexes; the label lists must already be filled by Init or Show for an
        /// index to point at a label.
        /// </summary>
        public void SetValuesFromVariable(global::Options.OptionsValues currentValues)
        {
            availableActionsField.currentSelectedIndex = currentValues.availableActionsHelp;
            gamepadVibration.currentSelectedIndex = currentValues.gamepadVibration;
            player1InvertY.currentSelectedIndex = currentValues.player1InverY;
            player1InvertX.currentSelectedIndex = currentValues.player1InverX;
            player2InvertY.currentSelectedIndex = currentValues.player2InverY;
            player2InvertX.currentSelectedIndex = currentValues.player2InverX;
        }
        
        /// <summary>
        /// Waits a frame after activation, then clears and sets the selection again so EventSystem
        /// treats it as a new selection.
        /// </summary>
        IEnumerator SetSelectedObjectCor () {
            yield return null;
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedButton.gameObject);
        }
    }
}
