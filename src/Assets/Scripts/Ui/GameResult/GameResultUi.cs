/*
 * Runs the end-of-level result screen for a death, arrest or victory, plus a panel that announces
 * a newly available character. Show sets the screen up: it turns on the 3D camera, switches audio
 * to Pause mode, starts the statistics count-up, plays a sound per result, enables the ramps for
 * failures and completes the level for a victory. AnimationFinished starts ShowResultsCor, which
 * sets the result disk and win screen state and, 3 real seconds later, sets canRestart. Update
 * acts only while the screen is shown and canRestart is set, turning Continue or Menu input into
 * Restart, ContinueToNextLevel or a return to the Twitch episode screen, then clears canRestart;
 * OnHidden stops it.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Audio;
using Assets.Scripts.Misc.EmmiterPool;
using Assets.Scripts.TwitchControllers;
using Assets.Scripts.Ui;
using Assets.Scripts.Ui.CharacterSelect;
using Assets.Scripts.Ui.GameResult;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using Kino;
using Rewired;
using Ui.Base;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Random = UnityEngine.Random;

namespace Ui.GameResult {
	public class GameResultUi : BaseUi {
		private static GameResultUi _instance;

		public Animator                 failDiskAnimator;
		public StatisticsPanelUi        statisitcsPanel;
		public NewCharPanelUi           newCharPanel;
		public WinScreenUi              winScreenPanel;
		public CanvasGroup              restartText;
		public CanvasGroup              continueText;
		public CanvasGroup              alphaText;
		public Text                     restartGameText;
		public Text                     continueGameText;
		public Text                     totalTimeText;
		public Text                     leaveFeedbackText;
		public RectTransform            CommentButton;
		public GameObject               CommentIcon;
		public GameObject               BackToMenuGO;
		/// <summary>
		/// Set by ShowResultsCor three seconds after the result appears and cleared by Update after
		/// each action it triggers, so one result accepts one input.
		/// </summary>
		private bool canRestart;
		private bool showVictoryText;
		public Camera          camera3d;
		public ArrestRampMover arrestRamp;
		public Ramp            ramp;
		/// <summary>
		/// Gates Update; set by Show and cleared by OnHidden.
		/// </summary>
		private bool           _isShown;

		public GameResultUi() {
		}

		/// <summary>
		/// Lazily finds the scene object named GameResultUi on first access; Awake renames its own
		/// object to that name so this lookup matches.
		/// </summary>
		public static GameResultUi instance
		{
			get
			{
				if (_instance == null)
					_instance = GameObject.Find("GameResultUi").GetComponent<GameResultUi>();
				return _instance;
			}
			private set { _instance = value; }
		}

		static void ResetSingleton() {
			_instance = null;
		}

		public override void Awake() {
			base.Awake();

			gameObject.name = "GameResultUi";
			// Parks the comment button 310 units along x from its resting anchor;
			// TweenInCommentButton slides it back to (0,0).
			CommentButton.anchoredPosition = new Vector2(310, 0);
			camera3d.gameObject.SetActive(false);

			statisitcsPanel.Init();
			newCharPanel.Hide();
		}

		public void Update() {
			if ( !_isShown ) {
				return;
			}

			// The back-to-menu option appears only in Twitch mode and only when the result is not
			// a victory.
			BackToMenuGO.SetActive(TwitchController.Instance != null && TwitchController.Instance.TWITCH_ENABLED && EpisodeController.instance.gameResult != EpisodeController.GameResult.VICTORY );

			// In Twitch mode Continue always restarts, even after a victory, and Menu leaves for
			// the Twitch episode screen; clearing canRestart in the first branch keeps the second
			// from also firing in the same frame.
			if ( (TwitchController.Instance != null) && TwitchController.Instance.TWITCH_ENABLED ) {
				if ( EpisodeController.instance.gameResult != EpisodeController.GameResult.VICTORY && canRestart && EpisodeController.instance.characters.GetPlayerCharacterDefault().input.GetMenu() ) {
					GoBackToTwitchMenu();
					canRestart = false;
					winScreenPanel.Hide();
				}
				
				if ( canRestart && EpisodeController.instance.characters.GetPlayerCharacterDefault().input.GetContinue() ) {
					Restart();
					canRestart = false;
					winScreenPanel.Hide();
				}
			} else {
				if ( canRestart && EpisodeController.instance.characters.GetPlayerCharacterDefault().input.GetContinue() ) {
					if ( EpisodeController.instance.gameResult == EpisodeController.GameResult.VICTORY ) {
						ContinueToNextLevel();
					} else {
						Restart();
					}

					canRestart = false;
					winScreenPanel.Hide();
				}
			}

			// Exactly one prompt is visible each frame, chosen from the result.
			if ( EpisodeController.instance.gameResult == EpisodeController.GameResult.VICTORY ) {
				continueText.alpha = 1f;
				restartText.alpha = 0;
			} else {
				restartText.alpha = 1f;
				continueText.alpha = 0;
			}
		}

		public StatisticsPanelUi GetStatisticsPanelUi() {
			return statisitcsPanel;
		}

		public override void Show() {
			_isShown = true;

			base.Show();

			showVictoryText = false;
			alphaText.alpha = 0;

			camera3d.gameObject.SetActive(true);
			var sceneName = AppController.instance.levels.CurrentLevelToPlay.sceneName;

			totalTimeText.text = new DynamicLocalizedString("TOTAL TIME", LocalizationStrings.Category_UI).Value;
			leaveFeedbackText.text = new DynamicLocalizedString("LevelSelectUi/LeaveFeedback", LocalizationStrings.Category_UI).Value;
			AppController.instance.input.StopAllVibration();
			// Starts the statistics panel's delayed timer count-up and objective reveal for this
			// scene.
			statisitcsPanel.RunTime(sceneName);

			AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.Pause);

			// Pushes every child renderer to sorting order -1.
			foreach ( var rendeler in GetComponentsInChildren<Renderer>() ) {
				rendeler.sortingOrder = -1;
			}

			// Failures enable the ramp and arrest ramp, which Restart disables again; a victory
			// marks the current level complete before its sound plays.
			switch ( EpisodeController.instance.gameResult ) {
				case EpisodeController.GameResult.DEATH:
					{
						AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Dead);
						ramp.enabled = true;
						arrestRamp.enabled = true;
						break;
					}
				case EpisodeController.GameResult.ARREST:
					{
						AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Busted);
						ramp.enabled = true;
						arrestRamp.enabled = true;
						break;
					}
				case EpisodeController.GameResult.VICTORY:
					{
						AppController.instance.levels.CompleteCurrentLevel();
						AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Success);
						break;
					}
			}

			restartText.alpha = 0;

			// Bokeh on the gameplay camera stays on until Restart or ContinueToNextLevel turns it
			// off.
			failDiskAnimator.SetTrigger("Reset");
			EpisodeController.instance.cameras.currentCamera.bokeh.activated = true;
			EpisodeController.instance.cameras.currentCamera.bokeh.enabled = true;
		}

		public void TweenInCommentButton() {
			// Waits 3 s, slides the button in over 0.33 s, then starts the icon wobble.
			CommentButton.DOAnchorPos(new Vector2(0, 0), .33f).SetEase(Ease.InQuint).SetDelay(3f).OnComplete( TweenCommentIcon );
		}

		public void TweenCommentIcon() {
			// A loop count of -1 repeats forever, and Yoyo rocks the icon between its current
			// rotation and 7 degrees on z.
			CommentIcon.transform.DORotate( new Vector3( 0, 0, 7 ), .25f ).SetEase( Ease.InOutQuint ).SetLoops( -1, LoopType.Yoyo ); 
		}


		public void ClickCommentButton() {
			Ui.UiController.UiController.instance.ShowOverlayScreen(CommentScreenUi.instance.identifier);
		}

		public void AnimationFinished() {
			StartCoroutine(ShowResultsCor());
		}

		/// <summary>
		/// Sets the failure disk trigger and win screen state for the result, then waits 3
		/// real-time seconds, unaffected by Time.timeScale, before Update may accept Continue or
		/// Menu.
		/// </summary>
		public IEnumerator ShowResultsCor() {
			winScreenPanel.Hide();

			switch ( EpisodeController.instance.gameResult ) {
				case EpisodeController.GameResult.DEATH:
					{
						failDiskAnimator.SetTrigger("Dead");
						winScreenPanel.ChooseState(EpisodeController.GameResult.DEATH);

						EpisodeController.instance.cameras.currentCamera.ShowShadow();

						break;
					}
				case EpisodeController.GameResult.ARREST:
					{
						failDiskAnimator.SetTrigger("Busted");
						winScreenPanel.ChooseState(EpisodeController.GameResult.ARREST);
						
						EpisodeController.instance.cameras.currentCamera.ShowShadow();

						break;
					}
				case EpisodeController.GameResult.VICTORY:
					{
						failDiskAnimator.SetTrigger("Success");
						winScreenPanel.ChooseState(EpisodeController.GameResult.VICTORY);

						EpisodeController.instance.cameras.currentCamera.ShowSuccess();
						showVictoryText = true;

						break;
					}
			}
			yield return new WaitForSecondsRealtime(3f);
			canRestart = true;
		}

		/// <summary>
		/// Turns off what Show turned on for a failure (ramps, bokeh, 3D camera) around the episode
		/// restart.
		/// </summary>
		public void Restart()
		{ 
			ramp.enabled = false;
			arrestRamp.enabled = false;
			EpisodeController.instance.RestartGame();
			EpisodeController.instance.cameras.currentCamera.bokeh.activated = false;
			EpisodeController.instance.cameras.currentCamera.bokeh.enabled = false;
			camera3d.gameObject.SetActive(false);
		}

		/// <summary>
		/// Unlike Restart, leaves the 3D camera active and stops pooled emitters and ambience
		/// before loading the selected level.
		/// </summary>
		public void ContinueToNextLevel() {
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
			EmmiterPoolController.Instance.StopAll();
			AppController.instance.audio.MuteAmbience();
			AppController.instance.levels.LoadSelectedLevel();
			EpisodeController.instance.cameras.currentCamera.bokeh.activated = false;
			EpisodeController.instance.cameras.currentCamera.bokeh.enabled = false;
		}

		void GoBackToMenu() {
			EmmiterPoolController.Instance.StopAll();
			Ui.UiController.UiController.instance.HideAllScreeens();
			EpisodeController.instance.ExitToMainMenu();
		}

		void GoBackToTwitchMenu() {
			EmmiterPoolController.Instance.StopAll();
			Ui.UiController.UiController.instance.HideAllScreeens();
			AppController.instance.scenes.StartEpisode("scn_twitchEpisodeScreen");
		}

		public override void OnBackPressed() {
		}

		/// <summary>
		/// Clearing the flag here stops Update from polling input while the screen is hidden.
		/// </summary>
		public override void OnHidden() {
			_isShown = false;

			winScreenPanel.Hide();

			base.OnHidden();
		}
	}

	/// <summary>
	/// Fades its group in or out over 0.25 s; SetData fills in a character's details and then fades
	/// in.
	/// </summary>
	[System.Serializable]
	public class NewCharPanelUi : MonoBehaviour {
		public CanvasGroup NewHeroGroup;

		public Text  WindowTitle;
		public Image CharPoster;
		public Text  Hint;
		public Text  ButtonTitle;

		public CharacterDataController CharsData;

		public void Show() {
			DOTween.To( () => NewHeroGroup.alpha, ( alpha ) => {
				NewHeroGroup.alpha = alpha;
			}, 1f, 0.25f );
		}

		public void Hide() {
			DOTween.To( () => NewHeroGroup.alpha, ( alpha ) => {
				NewHeroGroup.alpha = alpha;
			}, 0f, 0.25f );
		}

		public void SetData( EpisodeController.CharacterTypeE charType ) {
			// First throws InvalidOperationException if no entry in CharsData has this character
			// type.
			var data = CharsData.Chars.First( ( ch ) => {
				return ch.CharacterType == charType;
			} );

			// The title is the localized character name in upper case, a space, then the localized
			// availability phrase.
			WindowTitle.text = new DynamicLocalizedString(data.Name, LocalizationStrings.Category_Characters).Value.ToUpper() + " "
				+ new DynamicLocalizedString("IS AVAILABLE", LocalizationStrings.Category_Characters).Value;
			CharPoster.sprite = data.CharPoster;
			Hint.text = new DynamicLocalizedString("ChooseNew", LocalizationStrings.Category_Characters).Value;
			ButtonTitle.text = new DynamicLocalizedString("GOT IT", LocalizationStrings.Category_Characters).Value;

			Show();
		}
	}
}
