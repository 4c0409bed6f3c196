/*
 * Implements the video options category. Show fills each SelectField from AppController's running
 * options and subscribes change handlers; Hide removes the brightness, vsync and localization
 * handlers and deactivates the object. RetrieveValuesIntoVariable and SetValuesFromVariable
 * convert between the fields and an OptionsValues. Brightness is stored as a fraction and shown as
 * a percent string. When post-processing is at index 0, the brightness field shows only "-" and
 * the stored brightness becomes 0.5.
 */
using System.Collections;
using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Ui.Options
{
	public class VideoOptionsContainer : MonoBehaviour, IOptionsCategory
	{
		public SelectField resolutionSelect;

		public SelectField windowModeSelect;

		public SelectField vsyncModeSelect;

		public SelectField brightnesModeSelect;

		public SelectField postprocessSelect;

		public SelectField language;

		public Selectable defaultSelectedButton;

		public OptionsCategorySelectionUi.OptionsCategoryE currentCategory = OptionsCategorySelectionUi.OptionsCategoryE.Video;

		/// <summary>
		/// Percent steps from 50 to 200 in tens, which are brightness fractions 0.5 to 2.0.
		/// </summary>
		private string[] brightnesvalues = new string[16]
		{
			"50", "60", "70", "80", "90", "100", "110", "120", "130", "140",
			"150", "160", "170", "180", "190", "200"
		};

		private void Awake()
		{
		}

		public void Init()
		{
		}

		public void Show()
		{
			Debug.Log("VideoOptionsContainer show");
			base.gameObject.SetActive(true);
			resolutionSelect.values = AppController.instance.context.options.GetResolutionsAsStringList();
			resolutionSelect.SetIndexByString(AppController.instance.context.options.values.resolution);
			windowModeSelect.values = AppController.instance.context.options.GetScreenModesAsStringList();
			windowModeSelect.currentSelectedIndex = AppController.instance.context.options.values.screenMode;
			vsyncModeSelect.values = AppController.instance.context.options.GetVsyncModesAsStringList();
			vsyncModeSelect.currentSelectedIndex = AppController.instance.context.options.values.vsync;
			postprocessSelect.values = AppController.instance.context.options.GetVsyncModesAsStringList();
			postprocessSelect.currentSelectedIndex = AppController.instance.context.options.values.postprocess;
			brightnesModeSelect.values = brightnesvalues.ToList();
			// A stored brightness of 1.5 becomes "150" and selects that entry; a value with no
			// matching entry leaves the index where it was.
			string value = (AppController.instance.context.options.values.brightness * 100f).ToString();
			brightnesModeSelect.SetIndexByString(value);
			// These two handlers are added on every Show and removed by Hide, so Show and Hide
			// must alternate or the handlers stack up.
			brightnesModeSelect.onValueChangeDel += OptionsNewUi.instance.UpdateCurrentBrightness;
			vsyncModeSelect.onValueChangeDel += OptionsNewUi.instance.UpdateCurrentBrightness;
			postprocessSelect.onValueChangeDel += OnPostProcessingChange;
			language.values = AppController.instance.context.options.GetAvailableLanguages();
			language.currentSelectedIndex = AppController.instance.context.options.GetCurrentLanguageIndex();
			LocalizationManager.OnLocalizeEvent += OnLocalizeEvent;
			// Runs once here so the brightness list matches the post-processing choice loaded
			// above.
			OnPostProcessingChange();
			// The bool cast uses Unity's object test, which is false for a missing or destroyed
			// Selectable.
			if ((bool)defaultSelectedButton)
			{
				StartCoroutine(SetSelectedObjectCor());
			}
		}

		/// <summary>
		/// Index 0 of postprocessSelect turns brightness selection off.
		/// </summary>
		private void OnPostProcessingChange()
		{
			if (postprocessSelect.currentSelectedIndex == 0)
			{
				DisableBrighntessChange();
			}
			else
			{
				EnableBrighntessChange();
			}
		}

		private void DisableBrighntessChange()
		{
			// A single "-" entry leaves nothing to cycle through; in this case
			// RetrieveValuesIntoVariable stores 0.5 instead of parsing the entry.
			brightnesModeSelect.values = new string[1] { "-" }.ToList();
			brightnesModeSelect.currentSelectedIndex = 0;
		}

		private void EnableBrighntessChange()
		{
			brightnesModeSelect.values = brightnesvalues.ToList();
			// The index comes from the stored brightness, not from the field's earlier selection.
			string value = (AppController.instance.context.options.values.brightness * 100f).ToString();
			brightnesModeSelect.SetIndexByString(value);
		}

		/// <summary>
		/// Rebuilds the lists whose labels come from localized strings and reselects each from the
		/// stored options, so a pick in these fields that has not been applied yet is replaced.
		/// </summary>
		private void OnLocalizeEvent()
		{
			windowModeSelect.values = AppController.instance.context.options.GetScreenModesAsStringList();
			windowModeSelect.currentSelectedIndex = AppController.instance.context.options.values.screenMode;
			vsyncModeSelect.values = AppController.instance.context.options.GetVsyncModesAsStringList();
			vsyncModeSelect.currentSelectedIndex = AppController.instance.context.options.values.vsync;
			postprocessSelect.values = AppController.instance.context.options.GetVsyncModesAsStringList();
			postprocessSelect.currentSelectedIndex = AppController.instance.context.options.values.postprocess;
		}

		public void Hide()
		{
			brightnesModeSelect.onValueChangeDel -= OptionsNewUi.instance.UpdateCurrentBrightness;
			vsyncModeSelect.onValueChangeDel -= OptionsNewUi.instance.UpdateCurrentBrightness;
			LocalizationManager.OnLocalizeEvent -= OnLocalizeEvent;
			base.gameObject.SetActive(false);
		}

		public void Reset()
		{
			// Shows a warning overlay whose confirm action is OptionsNewUi.ResetToDefaultVideo.
			WarningScreenUi.instance.ShowWarningAndAssignAction(OptionsNewUi.instance.ResetToDefaultVideo, LocalizationStrings.Get(LocalizationStrings.OPTIONS_WARNING_RESET_VIDEOSETTINGS, LocalizationStrings.Category_UI));
			UiController.UiController.instance.ShowOverlayScreen(WarningScreenUi.instance.identifier);
		}

		public OptionsCategorySelectionUi.OptionsCategoryE GetCurrentCategory()
		{
			return currentCategory;
		}

		public void RetrieveValuesIntoVariable(global::Options.OptionsValues currentValues)
		{
			currentValues.resolution = resolutionSelect.GetSelectedValue();
			currentValues.screenMode = windowModeSelect.currentSelectedIndex;
			currentValues.vsync = vsyncModeSelect.currentSelectedIndex;
			currentValues.postprocess = postprocessSelect.currentSelectedIndex;
			// With post-processing off the field holds "-", so a fixed 0.5 is stored; otherwise
			// "150" gives 150 * 0.01 = 1.5.
			if (currentValues.postprocess == 0)
			{
				currentValues.brightness = 0.5f;
			}
			else
			{
				currentValues.brightness = float.Parse(brightnesModeSelect.GetSelectedValue()) * 0.01f;
			}
			currentValues.language = language.GetSelectedValue();
		}

		public void SetValuesFromVariable(global::Options.OptionsValues currentValues)
		{
			resolutionSelect.SetIndexByString(currentValues.resolution);
			windowModeSelect.currentSelectedIndex = currentValues.screenMode;
			vsyncModeSelect.currentSelectedIndex = currentValues.vsync;
			brightnesModeSelect.SetIndexByString((currentValues.brightness * 100f).ToString());
			language.SetIndexByString(currentValues.language);
			postprocessSelect.currentSelectedIndex = currentValues.postprocess;
		}

		/// <summary>
		/// Waits one frame after activation. It clears the selection first because EventSystem
		/// ignores a request to select the object that is already selected, so clearing lets the
		/// button receive OnSelect again.
		/// </summary>
		private IEnumerator SetSelectedObjectCor()
		{
			yield return null;
			EventSystem.current.SetSelectedGameObject(null);
			EventSystem.current.SetSelectedGameObject(defaultSelectedButton.gameObject);
		}
	}
}
