/*
 * Runs the header of the options screen: four category buttons, a localized title, and switching
 * between categories by click or by Rewired's UINext and UIPrev actions for player 0. Every switch
 * goes through one of the Show methods, which play a click, store currentOptionsCategory, restyle
 * the buttons, ask OptionsNewUi to show the matching container and refresh the title. Next and
 * previous wrap around the four categories, whose enum values 1 to 4 match the order in which
 * Awake adds the buttons to buttonList.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using DG.Tweening;
using I2.Loc;
using Ui.Options;
using Ui.UiController;
using UnityEngine;
using UnityEngine.UI;

namespace Ui
{
    public class OptionsCategorySelectionUi : MonoBehaviour { 
        public Text title;
        /// <summary>
        /// One localized string per category; Awake hooks each one to SetTitle so the title is
        /// rewritten when the text changes.
        /// </summary>
        private DynamicLocalizedString videoTitleDynamicString;
        private DynamicLocalizedString audioTitleDynamicString;
        private DynamicLocalizedString controlsTitleDynamicString;
        private DynamicLocalizedString gameplayTitleDynamicString;

        /// <summary>
        /// None (0) until a category is shown; in that case SetTitle leaves the title text alone
        /// and no button is styled active.
        /// </summary>
        public OptionsCategoryE currentOptionsCategory;
        
        public GameObject videoCategoryBtn;
        public GameObject audioCategoryBtn;
        public GameObject inputCategoryBtn;
        public GameObject gameplayCategoryBtn;

        private List<OptionsCategorySelectionButton> buttonList = new List<OptionsCategorySelectionButton>();

        /// <summary>
        /// The numeric values matter: Next, Prev and ShowCategoryByIndex treat Video to Gameplay as
        /// 1 to 4, so reordering or inserting members changes navigation.
        /// </summary>
        public enum OptionsCategoryE
        {
            None,
            Video,
            Audio,
            Controls,
            Gameplay
        }

        /// <summary>
        /// Holds the parts of one header button and switches it between its normal and active look.
        /// </summary>
        class OptionsCategorySelectionButton
        {
            public OptionsCategoryE categoryBtn;
            public GameObject buttonGo;
            public Button buttonComp;

            public Image buttonNormalImg;
            public Image buttonActiveImg;
            
            public Image lineImage;

            public OptionsCategorySelectionButton(OptionsCategoryE cat, GameObject go)
            {
                categoryBtn = cat;
                buttonGo = go;
                buttonComp = go.GetComponent<Button>();
                buttonNormalImg = go.GetComponent<Image>();
                // GetComponentsInChildren includes the root, so the root's Image is filtered out
                // and the first remaining Image in hierarchy order becomes the active image; if
                // there is none this is null and SetButtonNormal fails on it.
                buttonActiveImg = go.GetComponentsInChildren<Image>().Where(a => a.gameObject != buttonNormalImg.gameObject).FirstOrDefault();
                // transform.Find searches direct children by name, so each button needs a direct
                // child called LineImage or the constructor throws.
                lineImage = go.transform.Find("LineImage").GetComponent<Image>();
            }

            public void SetButtonNormal()
            {
                buttonActiveImg.enabled = false;
                buttonNormalImg.enabled = true;
                buttonComp.enabled = true;
                lineImage.enabled = false;
            }

            public void SetButtonActive()
            {
                buttonActiveImg.enabled = true;
                buttonNormalImg.enabled = false;
                // Disabling the Button means the current category can't be clicked until another
                // one is chosen.
                buttonComp.enabled = false;
                lineImage.enabled = true;
            }

        }

        void Awake()
        {
            // Added in enum order, so buttonList.Count is 4 and sets the upper bound of the Next
            // and Prev clamp.
            buttonList.Add(new OptionsCategorySelectionButton(OptionsCategoryE.Video, videoCategoryBtn));
            buttonList.Add(new OptionsCategorySelectionButton(OptionsCategoryE.Audio, audioCategoryBtn));
            buttonList.Add(new OptionsCategorySelectionButton(OptionsCategoryE.Controls, inputCategoryBtn));
            buttonList.Add(new OptionsCategorySelectionButton(OptionsCategoryE.Gameplay, gameplayCategoryBtn));

            videoTitleDynamicString = new DynamicLocalizedString(LocalizationStrings.OPTIONS_VIDEO_CATEGORY_TITLE);
            // SetTitle reads currentOptionsCategory, so any of these events redraws the title of
            // the category now shown, not the title of the string that fired.
            videoTitleDynamicString.onLocalizeEvent += SetTitle;
            audioTitleDynamicString = new DynamicLocalizedString(LocalizationStrings.OPTIONS_AUDIO_CATEGORY_TITLE);
            audioTitleDynamicString.onLocalizeEvent += SetTitle;
            controlsTitleDynamicString = new DynamicLocalizedString(LocalizationStrings.OPTIONS_CONTROLS_CATEGORY_TITLE);
            controlsTitleDynamicString.onLocalizeEvent += SetTitle;
            gameplayTitleDynamicString = new DynamicLocalizedString(LocalizationStrings.OPTIONS_GAMEPLAY_CATEGORY_TITLE);
            gameplayTitleDynamicString.onLocalizeEvent += SetTitle;
        }

        public void ShowVideoOptions()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            currentOptionsCategory = OptionsCategoryE.Video;
            UpdateActiveButton();
            OptionsNewUi.instance.ShowVideoOptionsContainer();
            SetTitle();
        }

        public void ShowAudioOptions()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            currentOptionsCategory = OptionsCategoryE.Audio;
            UpdateActiveButton();
            OptionsNewUi.instance.ShowAudioOptionsContainer();
            SetTitle();
        }
        
        public void ShowControlsOptions()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            currentOptionsCategory = OptionsCategoryE.Controls;
            UpdateActiveButton();
            OptionsNewUi.instance.ShowInputOptionsContainer();
            SetTitle();
        }
        
        public void ShowGameplayOptions()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            currentOptionsCategory = OptionsCategoryE.Gameplay;
            UpdateActiveButton();
            OptionsNewUi.instance.ShowGameplayOptionsContainer();
            SetTitle();
        }

        private void SetTitle()
        {
            switch (currentOptionsCategory)
            {
                case OptionsCategoryE.Video:
                    title.text = videoTitleDynamicString.Value;
                    break;
                case OptionsCategoryE.Audio:
                    title.text = audioTitleDynamicString.Value;
                    break;
                case OptionsCategoryE.Controls:
                    title.text = controlsTitleDynamicString.Value;
                    break;
                case OptionsCategoryE.Gameplay:
                    title.text = gameplayTitleDynamicString.Value;
                    break;
                default:
                    break;
            }
        }

        void Update()
        {
            // Category switching is blocked while a key remap waits for input or while the warning
            // overlay is visible, so UINext and UIPrev can't change pages behind them.
            if (OptionsNewUi.instance.remapKeyboardController.waitForKey || (!WarningScreenUi.instance.hidden))
            {
                return;
            }
            
            // Only one direction is handled per frame; if both actions are pressed in the same
            // frame, Next wins.
            if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("UINext"))
            {
                NextCategoryBtnClick();
            }
            else if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("UIPrev"))
            {
                PrevCategoryButtonClick();
            }
        }

        public void NextCategoryBtnClick()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            int id = (int)currentOptionsCategory;
			// The clamp keeps the id within 1..Count. From Gameplay (4), ++ gives 5, clamped to 4,
			// which equals the current value, so it wraps to 1; from None (0) it gives 1 and shows
			// Video.
			id = Mathf.Clamp(++id, 1, this.buttonList.Count);
            if ((int)currentOptionsCategory == id)
            {
                id = 1;
            }

            ShowCategoryByIndex(id);
        }
        
        public void PrevCategoryButtonClick()
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
            int id = (int)currentOptionsCategory;
			// From Video (1), -- gives 0, clamped to 1, which equals the current value, so it
			// wraps to 4; from None (0) it gives -1, clamped to 1, so Video is shown.
			id = Mathf.Clamp(--id, 1, this.buttonList.Count);
            if ((int)currentOptionsCategory == id)
            {
                // 4 is the Gameplay value and equals buttonList.Count as built in Awake.
                id = 4;
            }
            ShowCategoryByIndex(id);
        }

        /// <summary>
        /// Values outside 1 to 4 show nothing.
        /// </summary>
        private void ShowCategoryByIndex(int id)
        {
            switch (id)
            {
                case 1:
                    ShowVideoOptions();
                    break;
                case 2:
                    ShowAudioOptions();
                    break;
                case 3:
                    ShowControlsOptions();
                    break;
                case 4:
                    ShowGameplayOptions();
                    break;
                default:
                    break;
            }
        }

        private void UpdateActiveButton()
        {
            // Every button is reset to normal before the match is set active, so at most one looks
            // active; with None, none does.
            buttonList.ForEach(a => { a.SetButtonNormal(); if (a.categoryBtn == currentOptionsCategory) { a.SetButtonActive();}});
        }
    }
}
