/*
 * Keeps one persistent instance that forwards game events to a Steam stats-and-achievements
 * component, but only when the current session qualifies. Awake keeps the first instance, destroys
 * any later copy, and calls Init, which sets up the Steam component only when the store type is
 * Steam and SteamManager is initialized. Until isInited is true, every Process and Reset call
 * returns without doing anything. Each of those calls first passes CanProgressAchievements and
 * then reaches OnGameStateChange. Fire kills are counted by a restartable coroutine so that only
 * quick successions count.
 */
using System;
using System.Collections;
using Assets.Scripts.TwitchControllers;
using UnityEngine;
namespace Assets.Scripts.Controllers.Game.AchievementController
{
	public class AchievementController : MonoBehaviour
	{
		public AchievementController()
		{
		}

		public static AchievementController Instance
		{
			get
			{
				return AchievementController.instance;
			}
		}

		public void Awake()
		{
			// A second copy, for example from reloading a scene that contains this object,
			// destroys itself so the static instance keeps pointing at the first one.
			if (AchievementController.instance != null)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else if (!this.isInited)
			{
				AchievementController.instance = this;
				UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
				this.Init(false);
			}
		}

		public void Init(bool resetStats = false)
		{
			if (this.isInited)
			{
				return;
			}
			// Only Steam is set up here, so with GOG the controller stays uninitialized and all
			// achievement calls are ignored.
			if (this.type == StoreType.Steam)
			{
				if (!SteamManager.Initialized)
				{
					return;
				}
				this.statsAndAchievements = base.gameObject.AddComponent<SteamStatsAndAchievements>();
				this.statsAndAchievements.SynchronizeAchievements();
				SteamStats.Instance.Init();
				// The enumerator is created but not started, so the first StopCoroutine in
				// ProcessFireRowAchievement receives a real enumerator.
				this._delayedAction = this.DelayedAction();
				this.isInited = true;
			}
		}

		public void ProcessAchievement(StatsAndAchievements.EClientGameState id)
		{
			if (!this.CanProgressAchievements())
			{
				return;
			}
			this.statsAndAchievements.OnGameStateChange(id);
		}

		public void ProcessKillAllAchievement(int id)
		{
			if (!this.CanProgressAchievements())
			{
				return;
			}
			this.ProcessAchievement(StatsAndAchievements.EClientGameState.KillAll);
			// KillAll advances on every call, and AllKillAll advances only when AddKillAllUnique
			// returns true for this id.
			if (this.statsAndAchievements.AddKillAllUnique(id))
			{
				this.ProcessAchievement(StatsAndAchievements.EClientGameState.AllKillAll);
			}
		}

		public void ProcessHiddenAchievement(string id)
		{
			if (!this.CanProgressAchievements())
			{
				return;
			}
			this.ProcessAchievement(StatsAndAchievements.EClientGameState.HiddenTask);
			if (this.statsAndAchievements.AddHiddenUnique(id))
			{
				this.ProcessAchievement(StatsAndAchievements.EClientGameState.AllHidden);
			}
		}

		public void ProcessAchievement(string id)
		{
			if (!this.CanProgressAchievements())
			{
				return;
			}
			try
			{
				// The name must match an enum member exactly, including case; a name that does not
				// match throws ArgumentException, which is logged, and nothing is progressed.
				StatsAndAchievements.EClientGameState gameState = (StatsAndAchievements.EClientGameState)System.Enum.Parse(typeof(StatsAndAchievements.EClientGameState), id);
				this.ProcessAchievement(gameState);
			}
			catch (ArgumentException)
			{
				UnityEngine.Debug.Log("Can't progress achievement due to Enum.Parse Error: " + id);
			}
		}

		public void ProcessAchievement(StatsAndAchievements.EClientGameState id, int value)
		{
			if (!this.CanProgressAchievements())
			{
				return;
			}
			this.statsAndAchievements.OnGameStateChange(id, value);
		}

		public void ResetAchievement(StatsAndAchievements.EClientGameState id)
		{
			if (!this.CanProgressAchievements())
			{
				return;
			}
			// Resetting uses the value overload with 0 rather than a separate reset call.
			this.statsAndAchievements.OnGameStateChange(id, 0);
		}

		public bool IsInited()
		{
			return this.isInited;
		}

		private bool CanProgressAchievements()
		{
			// The && chain short-circuits, so the save-slot lookup only runs once initialization
			// and single-player mode have both passed.
			return this.isInited && AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single && AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData().GetPlayerType() != EpisodeController.CharacterTypeE.PackMen && this.CheckTwitch();
		}

		private bool CheckTwitch()
		{
			bool result = true;
			if (TwitchController.Instance != null)
			{
				// When a Twitch controller exists with Twitch enabled, achievements are blocked;
				// without one they are allowed.
				result = !TwitchController.Instance.TWITCH_ENABLED;
			}
			return result;
		}

		public void ProcessFireRowAchievement()
		{
			if (!this.CanProgressAchievements())
			{
				return;
			}
			// Each kill cancels the pending reset and starts a new coroutine, so the counter
			// clears 1.75 s after the last kill. For example, five kills 1 s apart bring _fireRow
			// to 5 and grant FireKill5Row, and a sixth kill within 1.75 s brings it to 6 and calls
			// it again.
			base.StopCoroutine(this._delayedAction);
			this._delayedAction = this.DelayedAction();
			base.StartCoroutine(this._delayedAction);
		}

		private IEnumerator DelayedAction()
		{
			// This runs as soon as StartCoroutine begins the enumerator, so the count rises in the
			// same call, before any waiting.
			this._fireRow++;
			if (this._fireRow >= 5)
			{
				this.ProcessAchievement(StatsAndAchievements.EClientGameState.FireKill5Row);
			}
			yield return new WaitForSeconds(this.TimeToReset);
			this._fireRow = 0;
			yield break;
		}

		private static AchievementController instance;

		public StatsAndAchievements statsAndAchievements;

		private bool isInitAchievements;

		private bool isInited;

		public AchievementController.StoreType type;

		private int _fireRow;

		private IEnumerator _delayedAction;

		/// <summary>
		/// Seconds allowed between fire kills before the streak is cleared.
		/// </summary>
		private float TimeToReset = 1.75f;

		public enum StoreType
		{
			Steam,
			GOG
		}
	}
}
