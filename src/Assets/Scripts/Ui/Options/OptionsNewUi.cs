/*
 * Drives the multi-category options screen. On Show it loads the stored options into oldValues,
 * builds a working copy in currentValues and initializes every child category container. Category
 * containers write their fields into currentValues through RetrieveValuesIntoVariable, and the
 * Update* and ResetToDefault* methods edit or preview that copy. Apply pushes currentValues to
 * AppController's options and makes it the new oldValues baseline, while leaving through
 * OnBackPressed reverts to oldValues and saves. Awake must run before Show, since it collects the
 * containers, select fields and remap controller that later calls use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Ui.Base;

namespace Ui.Options
{
	public class OptionsNewUi : BaseUi
	{
		public delegate void OnOptionsAllpy();

		/// <summary>
		/// Set by Show and cleared by OnBackPressed.
		/// </summary>
		private bool initialized;

		/// <summary>
		/// Baseline that Revert restores; it is taken once from the stored options, then replaced
		/// by a copy of currentValues on each Apply.
		/// </summary>
		private global::Options.OptionsValues oldValues;

		/// <summary>
		/// Working values the screen edits; null until Show has run.
		/// </summary>
		public global::Options.OptionsValues currentValues;

		private static OptionsNewUi _instance;

		public OptionsCategorySelectionUi optionsCategorySelectionUi;

		private List<IOptionsCategory> optionsContainerList;

		public RemapKeyboardController remapKeyboardController;

		public List<SelectField> selectableFields;

		/// <summary>
		/// Invoked by Apply after the new values are applied and before oldValues is replaced; may
		/// be null.
		/// </summary>
		public OnOptionsAllpy onOptionsApply;

		/// <summary>
		/// Finds the object named MenuSettings on first use; Awake renames this object to that name
		/// so the lookup finds it.
		/// </summary>
		public static OptionsNewUi instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = GameObject.Find("MenuSettings").GetComponent<OptionsNewUi>();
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
			base.gameObject.name = "MenuSettings";
			remapKeyboardController = GetComponentInChildren<RemapKeyboardController>();
			optionsCategorySelectionUi = GetComponentInChildren<OptionsCategorySelectionUi>();
			// GetComponentsInChildren skips inactive children by default, so a container or field
			// that is inactive at Awake stays out of these lists for good.
			optionsContainerList = GetComponentsInChildren<IOptionsCategory>().ToList();
			selectableFields = GetComponentsInChildren<SelectField>().ToList();
		}

		public override void Show()
		{
			base.Show();
			initialized = true;
			EnsureValuesAreLoaded();
			optionsContainerList.ForEach(delegate(IOptionsCategory a)
			{
				a.Init();
			});
		}

		/// <summary>
		/// Each field is filled only while it is null, so later Show calls keep the edits and
		/// baseline from earlier visits instead of reloading them.
		/// </summary>
		private void EnsureValuesAreLoaded()
		{
			if (oldValues == null && AppController.instance.context.options.values != null)
			{
				oldValues = AppController.instance.context.options.values;
			}
			if (currentValues == null && oldValues != null)
			{
				currentValues = global::Options.OptionsValues.CloneValues(oldValues);
			}
		}

		private void SaveOptions()
		{
			AppController.instance.context.options.Save();
		}

		public void Apply()
		{
			// UpdateCurrentValuesAudio already applies currentValues, and the call below applies
			// it again after the keyboard mapping for player 0 is saved.
			UpdateCurrentValuesVideo();
			UpdateCurrentValuesAudio();
			remapKeyboardController.saveKeyboardMappingPlayerPrefs.SavePlayerData(0);
			AppController.instance.context.options.ApplyOptions(currentValues);
			if (onOptionsApply != null)
			{
				onOptionsApply();
			}
			// Making the applied values the new baseline means a later Revert or OnBackPressed
			// keeps them.
			oldValues = global::Options.OptionsValues.CloneValues(currentValues);
		}

		public void PlayReferenceSound()
		{
			if (initialized)
			{
			}
		}

		/// <summary>
		/// Restores the baseline in the running options and rebuilds the working copy from it,
		/// which drops unapplied edits.
		/// </summary>
		public void Revert()
		{
			AppController.instance.context.options.ApplyOptions(oldValues);
			currentValues = global::Options.OptionsValues.CloneValues(oldValues);
		}

		public void ResetButtonClick()
		{
			AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Click, Vector3.zero);
			// Resets whichever category is currently selected; the video container only opens a
			// warning overlay for this.
			GetCurrentOptionsContainer().Reset();
		}

		public void ApplyOptions()
		{
			AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Click, Vector3.zero);
			Apply();
			// Apply changes only the running options, and Save persists them.
			SaveOptions();
		}

		public void ReturnToMainMenu()
		{
			AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Back, Vector3.zero);
			OnBackPressed();
		}

		/// <summary>
		/// All four Show*Container methods show the container matching
		/// optionsCategorySelectionUi.currentOptionsCategory, so that category must already be set
		/// when they run.
		/// </summary>
		public void ShowVideoOptionsContainer()
		{
			HideAllContainers();
			GetCurrentOptionsContainer().Show();
		}

		public void ShowAudioOptionsContainer()
		{
			HideAllContainers();
			GetCurrentOptionsContainer().Show();
		}

		public void ShowInputOptionsContainer()
		{
			HideAllContainers();
			GetCurrentOptionsContainer().Show();
		}

		public void ShowGameplayOptionsContainer()
		{
			HideAllContainers();
			GetCurrentOptionsContainer().Show();
		}

		/// <summary>
		/// Returns the first container whose category equals the selected one, or null when none
		/// does.
		/// </summary>
		private IOptionsCategory GetCurrentOptionsContainer()
		{
			IEnumerable<IOptionsCategory> source = from a in optionsContainerList
				where a.GetCurrentCategory() == optionsCategorySelectionUi.currentOptionsCategory
				select a;
			return source.ToList().FirstOrDefault();
		}

		private IOptionsCategory GetOptionsContainerByType(OptionsCategorySelectionUi.OptionsCategoryE cat)
		{
			IEnumerable<IOptionsCategory> source = from a in optionsContainerList
				where a.GetCurrentCategory() == cat
				select a;
			return source.ToList().FirstOrDefault();
		}

		/// <summary>
		/// Deselecting every field also puts its text back to the normal color.
		/// </summary>
		private void HideAllContainers()
		{
			optionsContainerList.ForEach(delegate(IOptionsCategory a)
			{
				a.Hide();
			});
			selectableFields.ForEach(delegate(SelectField a)
			{
				a.OnDeselect(new BaseEventData(EventSystem.current));
			});
		}

		/// <summary>
		/// Every visit starts on the video category.
		/// </summary>
		public override void OnShown()
		{
			base.OnShown();
			HideAllContainers();
			optionsCategorySelectionUi.ShowVideoOptions();
		}

		public override void OnBackPressed()
		{
			// isHidding keeps repeated back presses from reverting and navigating more than once.
			if (!isHidding)
			{
				isHidding = true;
				// Unapplied edits are dropped: the running options return to oldValues before they
				// are saved.
				Revert();
				SaveOptions();
				initialized = false;
				// When the previous screen is the main menu, the menu camera moves and this screen
				// hides itself; from any other screen the UI controller goes back instead.
				if (Ui.UiController.UiController.instance.IsPreviousScreenEquasl(Ui.MainMenu.MainMenuUi.instance.identifier))
				{
					MainMenuController.instance.StreenCameraGoRight();
					Hide();
				}
				else
				{
					Ui.UiController.UiController.instance.GoBack();
				}
			}
		}

		public void UpdateCurrentValuesGameplay()
		{
			GetOptionsContainerByType(OptionsCategorySelectionUi.OptionsCategoryE.Gameplay).RetrieveValuesIntoVariable(currentValues);
		}

		public void UpdateCurrentValuesAudio()
		{
			AppController.instance.context.options.ApplyOptions(currentValues);
		}

		/// <summary>
		/// VideoOptionsContainer.Show hooks this to brightness and vsync changes. It reads the
		/// whole video container and applies it at once as a live preview, leaving the baseline
		/// unchanged.
		/// </summary>
		public void UpdateCurrentBrightness()
		{
			GetOptionsContainerByType(OptionsCategorySelectionUi.OptionsCategoryE.Video).RetrieveValuesIntoVariable(currentValues);
			AppController.instance.context.options.ApplyOptions(currentValues);
		}

		public void UpdateCurrentValuesVideo()
		{
			GetOptionsContainerByType(OptionsCategorySelectionUi.OptionsCategoryE.Video).RetrieveValuesIntoVariable(currentValues);
		}

		/// <summary>
		/// Requires currentValues, which exists only after Show.
		/// </summary>
		public void SetNewPlayerInput(string newInputKey, string newInputValue)
		{
			currentValues.playerInputKey = newInputKey;
			currentValues.playerInputVal = newInputValue;
		}

		/// <summary>
		/// Used as the confirm action of the video reset warning; it writes only to currentValues.
		/// </summary>
		public void ResetToDefaultVideo()
		{
			// Resolution is stored as width x height text; for example, 1920 and 1080 give
			// "1920x1080".
			currentValues.resolution = global::Options.GetNativeScreenWight() + "x" + global::Options.GetNativeScreenHeight();
			currentValues.screenMode = global::Options.DEFAULT_SCREENMODE;
			currentValues.vsync = global::Options.DEFAULT_VSYNC;
			currentValues.brightness = global::Options.DEFAULT_BRIGHTNESS_MOD;
			currentValues.language = global::Options.DEFAULT_LANGUAGE;
			currentValues.postprocess = global::Options.DEFAULT_POSTPROCESS;
		}

		public void ResetToDefaultAudio()
		{
			currentValues.masterVolume = global::Options.DEFAULT_MASTER_VOLUME;
			currentValues.musicVolume = global::Options.DEFAULT_MUSIC_VOLUME;
			currentValues.effectsVolume = global::Options.DEFAULT_SOUND_VOLUME;
			currentValues.voiceVolume = global::Options.DEFAULT_VOICE_VOLUME;
			currentValues.mute = global::Options.DEFAULT_MUTE;
			currentValues.subtitles = global::Options.DEFAULT_SUBTITLES;
			// Pushes the defaults into the audio container's fields so the screen shows them.
			GetOptionsContainerByType(OptionsCategorySelectionUi.OptionsCategoryE.Audio).SetValuesFromVariable(currentValues);
		}

		public void ResetToDefaultControls()
		{
			remapKeyboardController.ResetToDefault();
		}

		public void ResetToDefaultGameplay()
		{
			currentValues.availableActionsHelp = global::Options.DEFAULT_AVAILABLE_ACTIONS_HELP;
		}
	}
}
