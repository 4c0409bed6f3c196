/*
 * Binds the audio options page to four volume sliders and two select fields for mute and
 * subtitles. Awake caches a PHOptionsVolumeSlider from each volume field's GameObject; Show loads
 * values from the app's saved options, then subscribes handlers that copy each change into
 * OptionsNewUi.instance.currentValues and call UpdateCurrentValuesAudio. Hide removes those
 * handlers again. RetrieveValuesIntoVariable and SetValuesFromVariable copy between the page and
 * an OptionsValues object in either direction. Subscriptions are paired with Show and Hide, so
 * calling Show twice without Hide attaches each handler twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ui.Options
{
    public class AudioOptionsContainer : MonoBehaviour, IOptionsCategory
    {
        
        public SelectField masterSound;
        public SelectField music;
        public SelectField sound;
        public SelectField voice;
        public SelectField mute;
        public SelectField subtitles;

        /// <summary>
        /// Filled in Awake from the same GameObjects as the matching SelectFields, so each volume
        /// field must also carry a PHOptionsVolumeSlider.
        /// </summary>
        [HideInInspector] public PHOptionsVolumeSlider masterSoundVolume;
        [HideInInspector] public PHOptionsVolumeSlider musicVolume;
        [HideInInspector] public PHOptionsVolumeSlider soundVolume;
        [HideInInspector] public PHOptionsVolumeSlider voiceVolume;

        public Selectable defaultSelectedButton;
        
        /// <summary>
        /// Returned by GetCurrentCategory; defaults to Audio.
        /// </summary>
        public OptionsCategorySelectionUi.OptionsCategoryE currentCategory = OptionsCategorySelectionUi.OptionsCategoryE.Audio;
        // Use this for initialization
       
        void Awake()
        {
            masterSoundVolume = masterSound.GetComponent<PHOptionsVolumeSlider>();
            musicVolume = music.GetComponent<PHOptionsVolumeSlider>();
            soundVolume = sound.GetComponent<PHOptionsVolumeSlider>();
            voiceVolume = voice.GetComponent<PHOptionsVolumeSlider>();
        }

        /// <summary>
        /// Loads values without subscribing, so changes made before Show do not reach OptionsNewUi.
        /// </summary>
        public void Init()
        {
            UpdateValuesOnPage();
        }

        public void Show()
        {
            gameObject.SetActive(true);
            UpdateValuesOnPage();
            // Subscribed only after the page is filled, so loading the stored values does not go
            // through the change handlers added here.
            SubscribeOnChanges();
            
            if (defaultSelectedButton)
            {
                // StartCoroutine needs this GameObject active, which is why the selection
                // coroutine starts after SetActive(true).
                StartCoroutine(SetSelectedObjectCor());
            }
        }

        private void UpdateValuesOnPage()
        {
            masterSoundVolume.Value = AppController.instance.context.options.values.masterVolume;
            musicVolume.Value = AppController.instance.context.options.values.musicVolume;
            soundVolume.Value = AppController.instance.context.options.values.effectsVolume;
            voiceVolume.Value = AppController.instance.context.options.values.voiceVolume;
                        
            // currentSelectedIndex indexes into the label list, so each list is assigned before
            // its index.
            mute.values = AppController.instance.context.options.GetMuteAsStringList();
            mute.currentSelectedIndex = AppController.instance.context.options.values.mute;                 
            subtitles.values = AppController.instance.context.options.GetSubtitleAsStringList();
            subtitles.currentSelectedIndex = AppController.instance.context.options.values.subtitles;
        }

        /// <summary>
        /// Rebuilds the mute and subtitle label lists when the language changes; the selected
        /// indexes are read again from the app's saved options, and the volume sliders are not
        /// touched.
        /// </summary>
        private void OnLocalizeEvent()
        {
            mute.values = AppController.instance.context.options.GetMuteAsStringList();
            mute.currentSelectedIndex = AppController.instance.context.options.values.mute;
            subtitles.values = AppController.instance.context.options.GetSubtitleAsStringList();
            subtitles.currentSelectedIndex = AppController.instance.context.options.values.subtitles;
        }

        public void Hide()
        {
            // Unsubscribed before deactivating so that no handler runs for a hidden page.
            UnsubscribeOnChanges();
            gameObject.SetActive(false);
        }

        public void Apply()
        {
        }

        public void Reset()
        {
            // Passes ResetToDefaultAudio to the warning screen instead of calling it, so nothing
            // is reset here; the overlay is then shown by its identifier.
            WarningScreenUi.instance.ShowWarningAndAssignAction(OptionsNewUi.instance.ResetToDefaultAudio, LocalizationStrings.Get(LocalizationStrings.OPTIONS_WARNING_RESET_AUDIOSETTINGS));
            Ui.UiController.UiController.instance.ShowOverlayScreen(WarningScreenUi.instance.identifier);
        }

        public OptionsCategorySelectionUi.OptionsCategoryE GetCurrentCategory()
        {
            return currentCategory;
        }

        /// <summary>
        /// Copies the current page state into currentValues and overwrites its audio fields; mute
        /// and subtitles are stored as list indexes.
        /// </summary>
        public void RetrieveValuesIntoVariable(global::Options.OptionsValues currentValues)
        {
            currentValues.masterVolume = masterSoundVolume.Value;
            currentValues.musicVolume = musicVolume.Value;
            currentValues.effectsVolume = soundVolume.Value;
            currentValues.voiceVolume = voiceVolume.Value;
            
            currentValues.mute = mute.currentSelectedIndex;
            currentValues.subtitles = subtitles.currentSelectedIndex;
        }

        /// <summary>
        /// Reverse of RetrieveValuesIntoVariable; only the mute and subtitle indexes change, and
        /// their label lists stay as they are.
        /// </summary>
        public void SetValuesFromVariable(global::Options.OptionsValues currentValues)
        {
            masterSoundVolume.Value = currentValues.masterVolume;
            musicVolume.Value = currentValues.musicVolume;
            soundVolume.Value = currentValues.effectsVolume;
            voiceVolume.Value = currentValues.voiceVolume;
            
            mute.currentSelectedIndex = currentValues.mute;
            subtitles.currentSelectedIndex = currentValues.subtitles;
        }

        IEnumerator SetSelectedObjectCor () {
            // Waits one frame after activation before touching the selection.
            yield return null;
            // Clearing first turns the next call into a real change even if the button was already
            // selected, because EventSystem ignores setting the same selection again.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(defaultSelectedButton.gameObject);
        }

        /// <summary>
        /// Each change handler writes one field of OptionsNewUi.instance.currentValues and then
        /// calls UpdateCurrentValuesAudio, once per change event.
        /// </summary>
        private void OnMasterSoundChange()
        {
            OptionsNewUi.instance.currentValues.masterVolume = masterSoundVolume.Value;
            OptionsNewUi.instance.UpdateCurrentValuesAudio();
        }
        
        private void OnMusicVolumeChange()
        {
            OptionsNewUi.instance.currentValues.musicVolume = musicVolume.Value;
            OptionsNewUi.instance.UpdateCurrentValuesAudio();
        }

        private void OnEffectsVolumeChange()
        {
            OptionsNewUi.instance.currentValues.effectsVolume = soundVolume.Value;
            OptionsNewUi.instance.UpdateCurrentValuesAudio();
        }

        private void OnVoiceVolumeChange()
        {
            OptionsNewUi.instance.currentValues.voiceVolume = voiceVolume.Value;
            OptionsNewUi.instance.UpdateCurrentValuesAudio();
        }       
        
        private void OnMuteStateChange()
        {
            OptionsNewUi.instance.currentValues.mute = mute.currentSelectedIndex;
            OptionsNewUi.instance.UpdateCurrentValuesAudio();
        }
        
        private void OnSubtitleStateChange()
        {
           
            OptionsNewUi.instance.currentValues.subtitles = subtitles.currentSelectedIndex;
            OptionsNewUi.instance.UpdateCurrentValuesAudio();
        }

        private void SubscribeOnChanges()
        {
            masterSoundVolume.onVolumeChange += OnMasterSoundChange;
            musicVolume.onVolumeChange += OnMusicVolumeChange;
            soundVolume.onVolumeChange += OnEffectsVolumeChange;
            voiceVolume.onVolumeChange += OnVoiceVolumeChange;
            mute.onValueChangeDel += OnMuteStateChange;
            subtitles.onValueChangeDel += OnSubtitleStateChange;
            // This localization event is static, so it has to be removed in UnsubscribeOnChanges
            // or the page would keep receiving it after being hidden.
            I2.Loc.LocalizationManager.OnLocalizeEvent += OnLocalizeEvent;
        }
        
        private void UnsubscribeOnChanges()
        {
            masterSoundVolume.onVolumeChange -= OnMasterSoundChange;
            musicVolume.onVolumeChange -= OnMusicVolumeChange;
            soundVolume.onVolumeChange -= OnEffectsVolumeChange;
            voiceVolume.onVolumeChange -= OnVoiceVolumeChange;
            mute.onValueChangeDel -= OnMuteStateChange;
            subtitles.onValueChangeDel -= OnSubtitleStateChange;
            I2.Loc.LocalizationManager.OnLocalizeEvent -= OnLocalizeEvent;
        }
    }
}
