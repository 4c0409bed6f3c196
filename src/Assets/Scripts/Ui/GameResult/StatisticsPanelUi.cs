/*
 * Drives the statistics block of the result screen: a counting total-time display, four stat bars,
 * challenge and objective panels, and unlock notices for items and characters. RunTime resets the
 * block and uses Invoke to schedule TweenTimer at 1.75 s and TweenObjectives at 3.4 s; TweenTimer
 * re-invokes itself until the counter passes the level time. TweenObjectives caches
 * LevelObjectivesController.instance, which AddStatValues relies on afterwards. CheckToOpen
 * compares bar markers against stored counts, reveals new items and at most one character, then
 * saves.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Misc;
using Assets.Scripts.TwitchControllers;
using Assets.Scripts.Ui.GameResult;
using Assets.Scripts.Ui.LevelSelect;
using DG.Tweening;
using Pathfinding.RVO.Sampled;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using ObjectiveDoneStat = ObjectiveBase.ObjectiveDoneStat;

namespace Ui.GameResult {
	[System.Serializable]
	public class StatisticsPanelUi : MonoBehaviour {
		public Text totalTime;
		public Text totalTimeVal;
		public Text totalTimeValL;
		public Text totalTimeValR;

		public NewCharPanelUi NewCharPanel;

		private ObjectivesPanel         _objsPanel;
		private ObjectivesPanel         _challengesPanel;
		private CanvasGroup             _statsGroup;
		private CanvasGroup             _itemGroup;
		private Image                   _bottomBg;
		LevelObjectivesController       _levelObjectiveController;
		private bool                    _isItemPanelShown;
		private string                  _sceneName;
		public ProgressBarController    barCorrupt;
		public Text                     barCorruptValue;
		public ProgressBarController    barDrug;
		public Text                     barDrugValue;
		public ProgressBarController    barStealth;
		public Text                     barStealthValue;
		public ProgressBarController    barMystic;
		public Text                     barMysticValue;
		private int                     _itemsCount;
		/// <summary>
		/// Reset and ShowItemPanel index this array directly, so it needs at least three assigned
		/// entries.
		/// </summary>
		public DoneStatItem[]           DoneStatItems = new DoneStatItem[3];
		private float          _levelTimeVal;
		private float          _tempTimeVal;

		/// <summary>
		/// Must run before RunTime, since Reset and the tweens use the children found here by name:
		/// ObjectivesPanel, ChallengesPanel, Bottom/Bg, Bottom/Stats and Bottom/Items.
		/// </summary>
		public void Init() {
			_objsPanel = gameObject.transform.Find( "ObjectivesPanel" ).GetComponent<ObjectivesPanel>();
			_objsPanel.Init( true );
			_objsPanel.HidePanel();

			_challengesPanel = gameObject.transform.Find("ChallengesPanel").GetComponent<ObjectivesPanel>();
			_challengesPanel.Init(true);
			_challengesPanel.HidePanel();

			var bot = gameObject.transform.Find( "Bottom" ).gameObject;
			_bottomBg = bot.transform.Find( "Bg" ).GetComponent<Image>();
			_statsGroup = bot.gameObject.transform.Find( "Stats" ).GetComponent<CanvasGroup>();
			_itemGroup = bot.gameObject.transform.Find( "Items" ).GetComponent<CanvasGroup>();

			totalTime.text = LocalizationStrings.Get("GameResultUi/TotalTime", LocalizationStrings.Category_UI).ToUpper();

			Reset();
		}

		void Reset() {
			GameTween.Alpha0( _bottomBg, 0 );
			GameTween.Alpha0( _statsGroup, 0 );
			GameTween.Alpha0( _itemGroup, 0 );

			_objsPanel.HidePanel();
			_challengesPanel.HidePanel();
			_isItemPanelShown = false;

			DoneStatItems[0].Hide();
			DoneStatItems[1].Hide();
			DoneStatItems[2].Hide();
		}

		public void RunTime( string sceneName ) {
			Reset();
			SetTime( 0f );
			_sceneName = sceneName;
			// Whole seconds elapsed since the level started; 125.7 s becomes 125.
			_levelTimeVal = Mathf.FloorToInt(Time.time - EpisodeController.instance.timeMachine.levelStartTime);
			Invoke( "TweenTimer", 1.75f );
			Invoke( "TweenObjectives", 3.4f );
			// Cleared after scheduling; TweenTimer first reads it 1.75 s later.
			_tempTimeVal = 0;
		}

		void TweenObjectives() {
			GameTween.Alpha1( _bottomBg, 0.33f );
			// AddStatValues uses this cached reference, so it must only be called after this
			// method has run.
			_levelObjectiveController = LevelObjectivesController.instance;

			barCorruptValue.text = _levelObjectiveController.GetObjsPoints( ObjectiveDoneStat.Corrupt ).ToString();
			barDrugValue.text = _levelObjectiveController.GetObjsPoints( ObjectiveDoneStat.Drug ).ToString();
			barStealthValue.text = _levelObjectiveController.GetObjsPoints( ObjectiveDoneStat.Stealth ).ToString();
			barMysticValue.text = _levelObjectiveController.GetObjsPoints( ObjectiveDoneStat.Mystic ).ToString();

			barCorrupt.AddValue( _levelObjectiveController.GetObjsPoints( ObjectiveDoneStat.Corrupt ), false, string.Empty );
			barDrug.AddValue( _levelObjectiveController.GetObjsPoints( ObjectiveDoneStat.Drug), false, string.Empty );
			barStealth.AddValue( _levelObjectiveController.GetObjsPoints( ObjectiveDoneStat.Stealth), false, string.Empty );
			barMystic.AddValue( _levelObjectiveController.GetObjsPoints( ObjectiveDoneStat.Mystic), false, string.Empty );

			GameTween.Alpha1(_statsGroup,0.33f);
			// Challenges show for every result; the early return below limits objective processing
			// and the objectives panel to victories.
			_challengesPanel.ShowPanel();
			_challengesPanel.UpdateLevelChallenges();
			if ( EpisodeController.instance.gameResult != EpisodeController.GameResult.VICTORY ) {
				return;
			}

			_levelObjectiveController.ProcessDoneObjectives();

			_objsPanel.ShowPanel();

			// Twitch mode reads objectives for the fixed scene scn_twitchEpisodeAlt instead of the
			// played scene and passes true as the third argument.
			if ((TwitchController.Instance != null) && TwitchController.Instance.TWITCH_ENABLED) {
				_objsPanel.UpdateLevelObjectives("scn_twitchEpisodeAlt", false, true);
			} else {
				_objsPanel.UpdateLevelObjectives(_sceneName, false, false);
			}
		}

		/// <summary>
		/// Adds to the bar with its flag set true, adds the same points to the controller, and
		/// shows the controller's new total; ObjectiveDoneStat.None and any unmatched value change
		/// nothing.
		/// </summary>
		public void AddStatValues( ObjectiveDoneStat statType, int value ) {
			switch ( statType ) {
				case  ObjectiveDoneStat.Corrupt: {
					barCorrupt.AddValue(value, true, string.Empty);
					_levelObjectiveController.AddObjsPoints(statType, value);
					barCorruptValue.text = _levelObjectiveController.GetObjsPoints(ObjectiveDoneStat.Corrupt).ToString();
					break;
				} 
				case  ObjectiveDoneStat.Drug: {
					barDrug.AddValue(value, true, string.Empty);
					_levelObjectiveController.AddObjsPoints(statType, value);
					barDrugValue.text = _levelObjectiveController.GetObjsPoints(ObjectiveDoneStat.Drug).ToString();
					break;
				}
				case  ObjectiveDoneStat.Stealth: {
					barStealth.AddValue(value, true, string.Empty);
					_levelObjectiveController.AddObjsPoints(statType, value);
					barStealthValue.text = _levelObjectiveController.GetObjsPoints(ObjectiveDoneStat.Stealth).ToString();
					break;
				}
				case  ObjectiveDoneStat.Mystic: {
					barMystic.AddValue(value, true, string.Empty);
					_levelObjectiveController.AddObjsPoints(statType, value);
					barMysticValue.text = _levelObjectiveController.GetObjsPoints(ObjectiveDoneStat.Mystic).ToString();
					break;
				}
			}
		}

		/// <summary>
		/// Saves only after both item and character checks, so their recorded counts and unlocks
		/// are stored together.
		/// </summary>
		public void CheckToOpen() {
			CheckOpenItems();
			CheckOpenPers();
			AppController.instance.saveGame.saveGameSlotController.Save();
		}

		/// <summary>
		/// Reports how many markers the stat's bar has reached; None and unmatched values give 0.
		/// </summary>
		public int OpenedItemsCount( ObjectiveDoneStat stat ) {
			switch ( stat ) {
				case ObjectiveDoneStat.Corrupt:
					return barCorrupt.CheckAchivedMarckers();
				case ObjectiveDoneStat.Drug:
					return barDrug.CheckAchivedMarckers();
				case ObjectiveDoneStat.Stealth:
					return barStealth.CheckAchivedMarckers();
				case ObjectiveDoneStat.Mystic:
					return barMystic.CheckAchivedMarckers();
			}
			return 0;
		}

		void CheckOpenItems() {
			foreach ( ObjectiveDoneStat st in Enum.GetValues( typeof( ObjectiveDoneStat ) ) ) {

				if ( st != ObjectiveDoneStat.None ) {
					// Only raises the stored count, so each item shows once: stored 1 and bar 2
					// shows item 2 and stores 2, and a later check with the bar still at 2 does
					// nothing.
					if ( LevelObjectivesController.instance.GetOpenedItemsCount( st ) < OpenedItemsCount( st ) ) {
						ShowItemPanel( st, OpenedItemsCount( st ) );
						LevelObjectivesController.instance.SetOpenedItemsCount( st, OpenedItemsCount( st ) );
					}
				}
			}
		}
		void ShowItemPanel( ObjectiveDoneStat stat, int count ) {
			if ( !_isItemPanelShown ) {
				GameTween.Alpha1(_itemGroup,0.33f);
			}

			// Slots fill in order of unlock; once _itemsCount exceeds the array length, as with a
			// fourth unlock against three slots, the item is counted but not displayed.
			_itemsCount++;

			if ( _itemsCount <= DoneStatItems.Length ) {
				// The stat's enum value and the new marker count pick the item from the bank.
				DoneStatItems[_itemsCount-1].SetData( LevelObjectivesController.instance.Bank.GetItemToOpen( (int) stat, count ) );
			}
		}

		public void CheckOpenPers() {
			// Corrupt is checked before Drug, and the else-if opens at most one character per
			// call.
			if ( barCorrupt.CheckPersOpen() ) {
				OpenPredator();
			} else if ( barDrug.CheckPersOpen() ) {
				OpenPanda();
			}
		}

		void OpenPredator() {
			// Characters that are already available are skipped, so the announcement panel shows
			// only on a first unlock.
			if ( AppController.instance.saveGame.saveGameSlotController.IsCharacterAvailable( EpisodeController.CharacterTypeE.Predator ) ) {
				return;
			}

			AppController.instance.saveGame.saveGameSlotController.AppOpenedCharacter(EpisodeController.CharacterTypeE.Predator);
			NewCharPanel.SetData(EpisodeController.CharacterTypeE.Predator);
		}

		void OpenPanda() {
			if ( AppController.instance.saveGame.saveGameSlotController.IsCharacterAvailable( EpisodeController.CharacterTypeE.PandaMen ) ) {
				return;
			}

			AppController.instance.saveGame.saveGameSlotController.AppOpenedCharacter(EpisodeController.CharacterTypeE.PandaMen);
			NewCharPanel.SetData(EpisodeController.CharacterTypeE.PandaMen);
		}

		void TweenTimer() {
			// Each tick adds one 75th of the level time and reschedules itself 0.025 s later while
			// the counter is within the total, so the count-up takes about 75 ticks (about 1.9 s)
			// whatever the level length; with 150 s each step adds 2 s.
			_tempTimeVal += _levelTimeVal / 75f;
			SetTime(_tempTimeVal);
			
			if (_tempTimeVal <= _levelTimeVal)
				Invoke( "TweenTimer", 0.025f );

			// Random.Range with int arguments excludes the maximum and gives 0 to 8; the left and
			// right copies jump diagonally apart by that offset from their rest at y 66 and spring
			// back in 0.05 s, shaking the number on each tick.
			float animOffset = UnityEngine.Random.Range(0,9);
			totalTimeValL.transform.DOLocalMove(new Vector3(-animOffset, 66f-animOffset * 1f,0), 0.02f).SetEase(Ease.InCubic).OnComplete( () => {
				totalTimeValL.transform.DOLocalMove(new Vector3(0, 66f, 0), 0.05f);
			} );
			totalTimeValR.transform.DOLocalMove(new Vector3(animOffset, 66f+animOffset * 1f,0), 0.02f).SetEase(Ease.InCubic).OnComplete( () => {
				totalTimeValR.transform.DOLocalMove(new Vector3(0, 66f, 0), 0.05f);
			} );
		}

		void SetTime( float timeVal ) {
			string result = FormatTime(timeVal);
			totalTimeVal.text = result;
			totalTimeValL.text = result;
			totalTimeValR.text = result;
		}

		/// <summary>
		/// Truncates to whole seconds and splits them into minutes and zero-padded seconds: 125.7
		/// gives 125, then 2 and 5, shown as 2:05.
		/// </summary>
		string FormatTime(float time) {
			int intTime = (int) time;
			int minutes = intTime/60;
			int seconds = intTime - minutes * 60;

			return string.Format($"{minutes:0}:{seconds:00}");
		}
	}
}
