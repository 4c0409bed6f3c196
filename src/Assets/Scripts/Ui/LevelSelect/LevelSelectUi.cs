/*
 * Drives the level select screen. When shown, it loads the level list and the save's last
 * uncompleted level, builds the main menu's level slider and selects that level. It then fills the
 * level name, objectives, arrow buttons, position boxes and four stat bars. LevelSelectControl
 * calls UpdateLevelDetails each time the slider moves, and StartGame hands CurrentLevelMeta to the
 * level loader. When hidden, it returns the slider to its first entry and clears the loaded list
 * and selection.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Audio;
using Assets.Scripts.CharacterSelect;
using Assets.Scripts.Engine.UnityEngineWrapper.TimeWrapper;
using Assets.Scripts.Engine.Utils;
using Assets.Scripts.Ui.CharacterSelect;
using Assets.Scripts.Ui.LevelSelect;
using Assets.Scripts.Ui.Progressbars;
using Assets.Scripts.Ui.Progressbars.Logic;
using Assets.Scripts.UtilsAndExtensions;
using DG.Tweening;
using Rewired;
using Ui.Base;
using UnityEngine;
using UnityEngine.UI;
using Ease = DG.Tweening.Ease;

namespace Ui.LevelSelect
{
	public class LevelSelectUi : BaseUi
	{
		private static LevelSelectUi _instance;

		/// <summary>
		/// Finds the screen object by name on first use and caches it.
		/// </summary>
		public static LevelSelectUi instance
		{
			get
			{
				if (_instance == null)
					_instance = GameObject.Find("LevelSelectUi").GetComponent<LevelSelectUi>();
				return _instance;
			}
			private set { _instance = value; }
		}

		private static void ResetSingleton()
		{
			_instance = null;
		}

		private static void InitSingleton()
		{
			instance = GameObject.Find("LevelSelectUi").GetComponent<LevelSelectUi>();
		}
		
		public ProgressBarController CorraptCops;
		public ProgressBarController DrugDealers;
		public ProgressBarController Stealth;
		public ProgressBarController Mystic;

		public Text CorrapText;
		public Text DrugText;
		public Text StealthText;
		public Text MysticText;
		public Text levelNameText;
		public Text hintText;
		
		public LevelSelectControl LevelSelectControl;
		public GameObject BoxRoot;

		private List<LevelMeta> _levelMetas;
		public LevelMeta CurrentLevelMeta;
		private bool _isShowData;
		/// <summary>
		/// Arrow buttons under LevelSelectControl in hierarchy order; UpdateLevelDetails treats the
		/// first as left and the second as right.
		/// </summary>
		private List<Button> leftRightButtons;

		/// <summary>
		/// Tint for position boxes that are not the current level.
		/// </summary>
		private Color _deselectedColor = new Color(0.25f, 0.04f, 0.26f);
		private CurrentSelectCharacterInfo currentCharacter;

		/// <summary>
		/// Player whose character info is shown; ChangeCurrentPlayer alternates it between 0 and 1
		/// in multiplayer.
		/// </summary>
		public int currPlayerIdForMultiplayer = 0;
		
		private ObjectivesPanel _objsPanel;
		
		/// <summary>
		/// One Image per position box under BoxRoot, addressed by level index minus one.
		/// </summary>
		private Image[] _scrollBoxes;

		public override void Awake()
		{
			InitSingleton();
			gameObject.name = nameof(LevelSelectUi);
			base.Awake();
			
			_isShowData = false;
			
			// Collected once here because UpdateLevelDetails shows and hides them by position.
			leftRightButtons = new List<Button>();
			leftRightButtons.AddRange(
				LevelSelectControl.gameObject.GetComponentsInChildren<Button>().ToList()
			);
			
			InitObjective();
			InitScroll();

			hintText.text = LocalizationStrings.Get("LevelSelectUi/ObjectiveHint", LocalizationStrings.Category_UI).ToUpper();
			currentCharacter = GetComponentInChildren<CurrentSelectCharacterInfo>();
		}
		
		public void StartGame()
		{
			// The level loader reads the choice from CurrentLevelToPlay, so it is set before
			// LoadSelectedLevel.
			AppController.instance.levels.CurrentLevelToPlay = CurrentLevelMeta;
			
			Debug.Log("LevelSelectUi start game " + CurrentLevelMeta.sceneName);
			
			AppController.instance.levels.LoadSelectedLevel();
		}
		
		public void StartSingle()
		{
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);

			StartGame();
		}

		public void StartMultiplayer()
		{
			 StartGame();
		}
		
		public override void OnHidden()
		{
			// ForceSelect takes a 1-based index, so 1 returns the slider to its first entry before
			// the level list is cleared.
			MainMenuController.instance.levelSlider.ForceSelect(1);

			LevelSelectControl.StopUpdate();

			base.OnHidden();

			_levelMetas = null;
			CurrentLevelMeta = null;

			if (MainMenuController.exists)
				MainMenuController.instance.levelSlider.Hide();
		}

		private void LoadLevelMeta()
		{
			_levelMetas = AppController.instance.levels.levelMetaList;
			CurrentLevelMeta = AppController.instance.saveGame.GetLastUncompletedLevelMeta();
		}

		public override void OnShown()
		{
			CorrapText.text = new DynamicLocalizedString("CRIMINAL", LocalizationStrings.Category_UI).Value.ToUpper();
			DrugText.text = new DynamicLocalizedString("ANARCHY", LocalizationStrings.Category_UI).Value.ToUpper();
			StealthText.text = new DynamicLocalizedString("STEALTH", LocalizationStrings.Category_UI).Value.ToUpper();
			MysticText.text = new DynamicLocalizedString("MYSTIC", LocalizationStrings.Category_UI).Value.ToUpper();
				
			base.OnShown();

			// Must run before the slider calls below, which need _levelMetas and CurrentLevelMeta.
			LoadLevelMeta();

			LevelSelectControl.StartUpdate();

			MainMenuController.instance.levelSlider.Init(_levelMetas);
			// Level index is 1-based; ForceSelect turns index 4 into slider position 3, clamped to
			// the entries that exist.
			MainMenuController.instance.levelSlider.ForceSelect(CurrentLevelMeta.index);

			UpdateLevelDetails(CurrentLevelMeta);

			currentCharacter.UpdateLabel(currPlayerIdForMultiplayer);
			currentCharacter.UpdateCurrentCharacterInfo(currPlayerIdForMultiplayer);

			var currentSlot = AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData();
			// Only as many position boxes as the save has available levels stay visible.
			SetMaxBoxes(currentSlot.GetAvailableLevelList().Count);

			Debug.Log("DIFFICULTY LEVEL slot=" + currentSlot.SlotId + " IS HARD " +
			                    (currentSlot.DifficultyMode == 1));
			ShowStat();
		}

		public override void OnBackPressed()
		{
			// isHidding keeps repeated back presses from starting the exit transition again.
			if(isHidding)
				return;
			isHidding = true;

			MainMenuController.instance.HideLevelSelectScenery();
			MainMenuController.instance.StreenCameraGoOutRoom();
		}

		public void GoBack()
		{
			// Runs the same exit as OnBackPressed with a sound, but neither checks nor sets
			// isHidding.
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Back);

			MainMenuController.instance.HideLevelSelectScenery();
			MainMenuController.instance.StreenCameraGoOutRoom();
		}

		public void UpdateLevelDetails(LevelMeta newLevelMeta)
		{
			CurrentLevelMeta = newLevelMeta;
			levelNameText.text =
				LocalizationStrings.Get(CurrentLevelMeta.humanReadableName, LocalizationStrings.Category_UI)
				.ToUpper();

			if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer)
			{
				levelNameText.text = levelNameText.text + " " +
				                     LocalizationStrings.Get("MainMenu/LocalCoop", LocalizationStrings.Category_UI)
					                     .ToUpper();
			}
			
			_objsPanel.UpdateLevelObjectives(newLevelMeta.sceneName, true);
			
			// Shows both arrows, then hides the left one at the first available level and the
			// right one at the last or when only one is available. With available levels 1, 2 and
			// 3 and new index 3, only the left arrow stays.
			leftRightButtons.ForEach(btn => btn.gameObject.SetActive(true));

			if (AppController.instance.saveGame.saveGameSlotController.GetLastAvailableLevelList().First().LevelUid ==
			    newLevelMeta.index)
			{
				leftRightButtons[0].gameObject.SetActive(false);
			}

			if (AppController.instance.saveGame.saveGameSlotController.GetLastAvailableLevelList().Last().LevelUid ==
			    newLevelMeta.index || AppController.instance.saveGame.saveGameSlotController.GetLastAvailableLevelList().Count == 1)
			{
				leftRightButtons[1].gameObject.SetActive(false);
			}
			
			// Boxes are 0-based while level index is 1-based, so level 2 highlights box 1.
			SelectBox(newLevelMeta.index - 1);
		}
		
		public void OnChangeCharacterBtn()
		{
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
			Ui.UiController.UiController.instance.GoToScreen(CharacterSelectUi.instance.identifier);
		}
		
		public void ChangeCurrentPlayer()
		{
			if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
				return;

			currPlayerIdForMultiplayer++;
			if (currPlayerIdForMultiplayer > 1)
				currPlayerIdForMultiplayer = 0;
		}

		private void InitObjective()
		{
			_objsPanel = gameObject.transform.Find("ObjectivesPanel").GetComponent<ObjectivesPanel>();
			// false makes the level select list objectives at once, without queued reveals or stat
			// points.
			_objsPanel.Init(false);
		}

		private void ShowStat()
		{
			var moneyCounter = LevelObjectivesController.instance;
			
			string str = new DynamicLocalizedString("Criminal", LocalizationStrings.Category_UI).Value;
			// isAdd false sets each bar straight to the stored total without a tween instead of
			// adding to it; a total of 0 empties the bar.
			CorraptCops.AddValue(moneyCounter.GetObjsPoints(ObjectiveBase.ObjectiveDoneStat.Corrupt), false, str);
			
			str = new DynamicLocalizedString("Anarchy", LocalizationStrings.Category_UI).Value;
			DrugDealers.AddValue(moneyCounter.GetObjsPoints(ObjectiveBase.ObjectiveDoneStat.Drug), false, str);
			
			str = new DynamicLocalizedString("Stealth", LocalizationStrings.Category_UI).Value;
			Stealth.AddValue(moneyCounter.GetObjsPoints(ObjectiveBase.ObjectiveDoneStat.Stealth), false, str);
			
			str = new DynamicLocalizedString("Mystic", LocalizationStrings.Category_UI).Value;
			Mystic.AddValue(moneyCounter.GetObjsPoints(ObjectiveBase.ObjectiveDoneStat.Mystic), false, str);

			hintText.text = LocalizationStrings.Get("LevelSelectUi/ObjectiveHint", LocalizationStrings.Category_UI)
				.ToUpper();
		}

		private void InitScroll()
		{
			_scrollBoxes = BoxRoot.GetComponentsInChildren<Image>();
		}

		/// <summary>
		/// Fades the box at id to white and the rest to _deselectedColor over 0.33 s; an id outside
		/// the array leaves every box deselected.
		/// </summary>
		private void SelectBox(int id)
		{
			for (int i = 0; i < _scrollBoxes.Length; i++)
			{
				var color = id == i ? Color.white : _deselectedColor;
				GameTween.Color(_scrollBoxes[i], color, 0.33f, Ease.InCubic);
			}
		}

		/// <summary>
		/// Boxes at positions below max stay active; max 3 shows boxes 0 to 2 and hides the rest.
		/// </summary>
		private void SetMaxBoxes(int max)
		{
			for (int i = 0; i < _scrollBoxes.Length; i++)
			{
				_scrollBoxes[i].gameObject.SetActive(i < max);
			}
		}
	}
}
