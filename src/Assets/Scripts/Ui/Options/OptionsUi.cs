/*
 * Runs a single-page options screen with music and effects sliders and resolution and window-mode
 * selects. Show captures the stored options as oldValues and fills the controls from them, and
 * after that every OnSettingsChanged call applies the controls straight away. ApplyOptions keeps
 * and saves the result, while ReturnToMainMenu restores oldValues and saves; both then go back and
 * clear initialized.
 */
using Ui.Base;
using Ui.UiController;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Options
{
	public class OptionsUi : BaseUi
	{
		private bool initialized;

		private global::Options.OptionsValues oldValues;

		public Slider musicVolumeSlider;

		public Slider effectsVolumeSlider;

		public SelectField resolutionSelect;

		public SelectField windowModeSelect;

		private static OptionsUi _instance;

		public static OptionsUi instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = GameObject.Find("OptionsUi").GetComponent<OptionsUi>();
				}
				return _instance;
			}
			private set
			{
				_instance = value;
			}
		}

		private static void ResetSingleton()
		{
			_instance = null;
		}

		public override void Awake()
		{
			base.Awake();
			base.gameObject.name = "OptionsUi";
		}

		public override void Show()
		{
			base.Show();
			oldValues = AppController.instance.context.options.values;
			resolutionSelect.values = AppController.instance.context.options.GetResolutionsAsStringList();
			resolutionSelect.SetIndexByString(oldValues.resolution);
			windowModeSelect.values = AppController.instance.context.options.GetScreenModesAsStringList();
			windowModeSelect.currentSelectedIndex = oldValues.screenMode;
			musicVolumeSlider.value = oldValues.musicVolume;
			effectsVolumeSlider.value = oldValues.effectsVolume;
			// Set last, so OnSettingsChanged calls raised while the controls are being filled
			// apply nothing.
			initialized = true;
		}

		public void OnSettingsChanged(string option)
		{
			if (initialized)
			{
				Apply();
			}
		}

		private void SaveOptions()
		{
			AppController.instance.context.options.Save();
		}

		public void Apply()
		{
			// Builds a fresh OptionsValues. Vsync and brightness have no control on this screen,
			// so they are copied from the running options, and every other field keeps what the
			// constructor gives it.
			global::Options.OptionsValues optionsValues = new global::Options.OptionsValues();
			optionsValues.musicVolume = musicVolumeSlider.value;
			optionsValues.effectsVolume = effectsVolumeSlider.value;
			optionsValues.resolution = resolutionSelect.GetSelectedValue();
			optionsValues.screenMode = windowModeSelect.currentSelectedIndex;
			optionsValues.vsync = AppController.instance.context.options.values.vsync;
			optionsValues.brightness = AppController.instance.context.options.values.brightness;
			AppController.instance.context.options.ApplyOptions(optionsValues);
			Debug.Log("newValues.brightness" + optionsValues.brightness);
		}

		public void PlayReferenceSound()
		{
			if (initialized)
			{
			}
		}

		/// <summary>
		/// oldValues is the object read in Show, so this restores the options that were in effect
		/// when the screen opened.
		/// </summary>
		public void Revert()
		{
			AppController.instance.context.options.ApplyOptions(oldValues);
		}

		public void ApplyOptions()
		{
			Apply();
			SaveOptions();
			UiController.UiController.instance.GoBack();
			initialized = false;
		}

		public void ReturnToMainMenu()
		{
			Revert();
			SaveOptions();
			UiController.UiController.instance.GoBack();
			initialized = false;
		}
	}
}
