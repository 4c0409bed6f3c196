using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.LevelChallenges;
using Assets.Scripts.Messages;
using Assets.Scripts.TwitchControllers;
using Assets.Scripts.Ui.Combo;
using Assets.Scripts.Ui.Ingame;
using PigeonCoopToolkit.AllTheTags.Internal;
using PigeonCoopToolkit.Messaging;
using Rewired;
using UnityEngine;
using AlsaTia.Util;

/// <summary>
/// The character health.
/// </summary>
public class CharacterHealth : CharacterBase, DamageTarget
{
	/// <summary>
	/// The on death.
	/// </summary>
	public OnDeath onDeath;

	/// <summary>
	/// The on receive damage.
	/// </summary>
	public OnReceiveDamage onReceiveDamage;

	/// <summary>
	/// The on restore hp.
	/// </summary>
	public OnRestoreHp onRestoreHp;

	/// <summary>
	/// The on anihilate.
	/// </summary>
	public OnAnihilate onAnihilate;

	/// <summary>
	/// The on special effect death.
	/// </summary>
	public OnSpecialEffectDeath onSpecialEffectDeath;

	/// <summary>
	/// The on lose coniousness.
	/// </summary>
	public OnLoseConiousness onLoseConiousness;

	/// <summary>
	/// The on regain coniousness.
	/// </summary>
	public OnRegainConiousness onRegainConiousness;

	/// <summary>
	/// The max health.
	/// </summary>
	public float maxHealth;

	/// <summary>
	/// The max conciousness.
	/// </summary>
	public float maxConciousness;

	/// <summary>
	/// The immortal.
	/// </summary>
	public bool immortal;

	/// <summary>
	/// The current health.
	/// </summary>
	[ReadOnly]
	public float currentHealth;

	/// <summary>
	/// The current conciousness.
	/// </summary>
	[ReadOnly]
	public float currentConciousness;

	/// <summary>
	/// The block regen.
	/// </summary>
	public bool BlockRegen;

	/// <summary>
	/// The invert damage.
	/// </summary>
	public bool InvertDamage;

	/// <summary>
	/// The fire damage.
	/// </summary>
	[Range(0f, 1f)]
	public float FireDamage = 1f;

	/// <summary>
	/// The physical damage.
	/// </summary>
	[Range(0f, 1f)]
	public float PhysicalDamage = 1f;

	/// <summary>
	/// The acid damage.
	/// </summary>
	[Range(0f, 1f)]
	public float AcidDamage = 1f;

	/// <summary>
	/// The electricity damage.
	/// </summary>
	[Range(0f, 1f)]
	public float ElectricityDamage = 1f;

	/// <summary>
	/// The dead.
	/// </summary>
	public bool dead;

	/// <summary>
	/// The dying.
	/// </summary>
	public bool dying;

	/// <summary>
	/// The need panic.
	/// </summary>
	public bool needPanic;

	/// <summary>
	/// The immune list.
	/// </summary>
	public List<DamageType> immuneList = new List<DamageType>();

	/// <summary>
	/// The coniousness regain time.
	/// </summary>
	public float coniousnessRegainTime = 7f;

	/// <summary>
	/// The restoring hp.
	/// </summary>
	private bool restoringHp;

	/// <summary>
	/// The restore hp cor.
	/// </summary>
	private Coroutine restoreHpCor;

	/// <summary>
	/// The death time.
	/// </summary>
	public float deathTime;

	/// <summary>
	/// The init.
	/// </summary>
	public override void Init()
    {
		base.Init();

		// Hard single-player and normal multiplayer halve physical damage taken, overriding
		// whatever PhysicalDamage was set in the inspector.
		if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single && AppController.instance.context.CurrentGameMode == AppControllerContext.GameModeE.Hard)
		{
			this.PhysicalDamage = 0.5f;
		}

		if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer && AppController.instance.context.CurrentGameMode == AppControllerContext.GameModeE.Normal)
		{
			this.PhysicalDamage = 0.5f;
		}

		// Both pools are clamped to 0..9000 and start full. A maxHealth of 0 makes IsDead true
		// from the start.
		this.maxHealth = Mathf.Clamp(this.maxHealth, 0f, 9000f);
		this.currentHealth = this.maxHealth;
		this.maxConciousness = Mathf.Clamp(this.maxConciousness, 0f, 9000f);
		this.currentConciousness = this.maxConciousness;
		
		// A character marked dead in the inspector is killed through Die 0.3 s after Init, so its
		// death tags and onDeath handlers still run.
		if (this.dead)
		{
			StartCoroutine(this.DelayedDebugDeath());
		}
	}

	/// <summary>
	/// The reset.
	/// </summary>
	public override void Reset()
	{
		// Refills health and consciousness the same way Init does, and drops the DEAD tag so the
		// character counts as alive again.
		this.maxHealth = Mathf.Clamp(this.maxHealth, 0f, 9000f);
		this.currentHealth = this.maxHealth;
		this.maxConciousness = Mathf.Clamp(this.maxConciousness, 0f, 9000f);
		this.currentConciousness = this.maxConciousness;
		
		if (AllTheTags.HasTag(this.gameObject, "DEAD"))
		{
			AllTheTags.RemoveTag(this.gameObject, "DEAD");
		}
	}

	/// <summary>
	/// The delayed debug death.
	/// </summary>
	/// <returns>The <see cref="IEnumerator"/>.</returns>
	private IEnumerator DelayedDebugDeath()
    {
		yield return new WaitForSeconds(0.3f);
		this.currentHealth = 0f;
		this.Die(false);
        yield break;
	}

	/// <summary>
	/// The use drugs.
	/// </summary>
	public void UseDrugs()
    {
    }

	/// <summary>
	/// The receive damage.
	/// </summary>
	/// <param name="amount">The amount.</param>
	/// <param name="damageType">The damage type.</param>
	/// <param name="isSuspicious">The is suspicious.</param>
	/// <param name="twitchID">The twitch id.</param>
	public void ReceiveDamage(float amount, DamageType damageType, bool isSuspicious = false, string twitchID = "")
	{
		// Immortal, already dying or immune targets ignore the hit entirely, with no Twitch
		// action, sound, handler call or regen reset.
		if (this.immortal || this.dying || this.immuneList.Contains(damageType))
        {
            return;
        }

		if (TwitchController.Instance != null)
		{
			if (AllTheTags.HasTag(gameObject, "PLAYER"))
			{
				TwitchController.Instance.AddTwitchAction(twitchID, TwitchAction.TwitchActionE.AttackPlayer);
			}
			else
			{
				TwitchController.Instance.AddTwitchAction(twitchID, TwitchAction.TwitchActionE.Attack);
			}
		}

		if (AllTheTags.HasTag(this.gameObject, "BOSS"))
		{
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Boss_Damage, this.gameObject);
		}

		this.hud.HideSleepSign();

		// On player characters every type except KNOCKOUT and ELECTRIC becomes PHYSICAL. Fire,
		// acid and piercing hits on players therefore go through the physical branch and its
		// PhysicalDamage scale.
		if (damageType != DamageType.KNOCKOUT && damageType != DamageType.ELECTRIC && this.gameObject.CompareTag("PlayerCharacter"))
		{
			damageType = DamageType.PHYSICAL;
		}

		if (this.gameObject.CompareTag("PlayerCharacter") && !this.IsDead())
        {
            AppController.instance.input.SetVibtation(this.GetComponent<PlayerCharacter>().playerID, 0.5f, 0.5f, 0.08f, 0.08f);
        }

        // Amounts below 1 are read as a fraction of maxHealth. For example, 0.25 with maxHealth
        // 200 deals 50.01, and 0 still deals 0.01. Negative amounts are scaled too: -0.5 with
        // maxHealth 200 becomes -99.99.
        if (amount < 1f)
        {
            amount = this.maxHealth * amount + 0.01f;
        }

		// Handlers may rewrite the amount by ref. They see it after the fraction conversion but
		// before inversion and the per-type scale.
		if (this.onReceiveDamage != null)
	    {
			this.onReceiveDamage(this, ref amount);
		}

		// Every accepted hit cancels the pending regen. It is restarted below while the target is
		// alive, so the 5 s wait counts from the latest hit.
		if (this.restoreHpCor != null)
		{
			this.StopCoroutine(this.restoreHpCor);
			this.restoreHpCor = null;
		}

		// An inverted amount heals instead of hurting. The result is capped at maxHealth after the
		// switch.
		if (this.InvertDamage)
		{
			amount *= -1;
		}

		switch (damageType)
		{
			case DamageType.PHYSICAL:
				var deadBefore = IsDead();
				this.currentHealth -= amount * this.PhysicalDamage;
				// A body already at or below zero still loses health but gets no hit sound, no
				// second Die and no annihilation check.
				if (!deadBefore)
				{
					AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Punch_Body, this.gameObject);
					if (this.currentHealth <= 0f)
					{
						this.Die(isSuspicious);
					}

					// This uses the raw amount, not the one scaled by PhysicalDamage. It runs
					// whether or not the hit killed, so a lethal hit can both Die and Anihilate
					// and add two combo points.
					if (amount * -1 < Game.context.config.characters.anihilationHp)
					{
						this.Anihilate();
					}
				}

				break;
			// Player characters never reach this case, because their hit was converted to PHYSICAL
			// above.
			case DamageType.PIERCINGIMUNE_PHYSICAL:
			{
				var isDeadBefore = IsDead();
				this.currentHealth -= amount * this.PhysicalDamage;
				if (!isDeadBefore)
				{
					AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Punch_Body, this.gameObject);
					if (this.currentHealth <= 0f)
					{
						this.Die(isSuspicious);
					}

					if (amount * -1 < Game.context.config.characters.anihilationHp)
					{
						this.Anihilate();
					}
				}
			}
				break;
			case DamageType.ELECTRIC:
				if (this.currentHealth > 0)
				{
					// A lethal electric hit does not lower health here. The target is marked
					// dying, which blocks further damage and regen, and ElectroDeathCor zeroes
					// health later.
					if (this.currentHealth - amount * this.ElectricityDamage <= 0f)
					{
						this.dying = true;
						StartCoroutine(this.ElectroDeathCor());
					}
					else
					{
						this.currentHealth -= amount * this.ElectricityDamage;
					}
				}

				break;
			case DamageType.KNOCKOUT:
				// The incoming amount is ignored; a knockout always removes 100 consciousness.
				this.ReceiveNonLethalDamage(100f);
				break;
			case DamageType.KNOCKOUT_EXCLUDE_SPECIAL_NPC:
				if (!AllTheTags.HasTag(this.gameObject, "SPECIAL"))
				{
					this.ReceiveNonLethalDamage(100f);
				}

				break;

			case DamageType.ACID:
				if (this.currentHealth > 0)
			    {
			        if (this.currentHealth - amount * this.AcidDamage <= 0f)
			        {
                        this.dying = true;
					    // The message carries the health from before this hit, because health is
					    // only zeroed at the end of AcidDeathCor.
					    Messenger.episode.Publish(new ActorAcidDeathMessage(this.currentHealth));
						StartCoroutine(this.AcidDeathCor());
					}
			        else
			        {
			            this.currentHealth -= amount * this.AcidDamage;
			        }
			    }

				break;
            case DamageType.FIRE:
                if (this.currentHealth > 0)
                {
                    this.currentHealth -= amount * this.FireDamage;
                    if (this.currentHealth <= 0f)
                    {
                        this.dying = true;
                        // The overshoot decides annihilation. For example, health 10 hit by 30
                        // with FireDamage 1 ends at -20, and the character is annihilated only if
                        // -20 is below anihilationHp.
                        bool anihilate = this.currentHealth < Game.context.config.characters.anihilationHp;
                        StartCoroutine(this.FireDeathCor(anihilate));
                    }
                }
                break;
			default:
				// By this point the handlers have run and the regen coroutine has been stopped.
				throw new ArgumentOutOfRangeException("damageType", damageType, null);
		}

		// After a lethal electric or acid hit IsDead is still false, so regen starts, but its loop
		// exits at once because dying is set.
		if (!this.IsDead())
		{
			this.restoreHpCor = this.StartCoroutine(this.RestoreHpCor());
		}
		else
		{
			if (AllTheTags.HasTag(this.gameObject, "BOSS"))
			{
				AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Exhale, this.gameObject);
			}

			if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer
				&& EpisodeController.instance.characters.IsAnyPlayerAliveAndNotBusted())
			{
				Ui.Ingame.IngameUi.instance.playerReceiveDamageUi.Hide();
			}
		}

		// Only inverted damage can push health above max, since normal hits only subtract.
		if (this.currentHealth > this.maxHealth)
		{
			this.currentHealth = this.maxHealth;
		}
	}

	/// <summary>
	/// The electro death cor.
	/// </summary>
	/// <returns>The <see cref="IEnumerator"/>.</returns>
	private IEnumerator ElectroDeathCor()
	{
		AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.ElectricSparcle, this.gameObject);

		// Players die after 0.1 s with no electro animation, challenge progress or achievement.
		// Everyone else plays the death for 2 s first.
		if (AllTheTags.HasTag(this.gameObject, "PLAYER"))
        {
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            this.animations.ShowElectroDeath();
			LevelChallengeObjectiveController.Instance.ProcessShockObjective();
			
	        if (AchievementController.Instance != null)
	        {
		        AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.ElectricKill);
	        }

			yield return new WaitForSeconds(2f);
        }

		this.currentHealth = 0f;
		this.Die(false);
        yield break;
	}

	/// <summary>
	/// The acid death cor.
	/// </summary>
	/// <returns>The <see cref="IEnumerator"/>.</returns>
	private IEnumerator AcidDeathCor()
	{
		AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Acid, this.gameObject);
		this.animations.ShowAcidDeath();
		yield return new WaitForSeconds(2f);
		this.currentHealth = 0f;
		EpisodeController.instance.characters.AlertAllCharactersAroundPoint(this.transform, 5f);
		// SpecialDeath, unlike Die, always tags DEATH_BY_ACCIDENT, leaves INTRUDER and SUSPECT in
		// place, raises onSpecialEffectDeath instead of onDeath, and does not stop coroutines.
		this.SpecialDeath();
        yield break;
	}

	/// <summary>
	/// The fire death cor.
	/// </summary>
	/// <param name="anihilate">The anihilate.</param>
	/// <returns>The <see cref="IEnumerator"/>.</returns>
	private IEnumerator FireDeathCor(bool anihilate)
	{
		AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.FlameStrike, this.gameObject);
		this.animations.SetOnFire();
		this.animations.SetFlameEffect(true);
		// AI sensing is switched off and panic is triggered before the 4 s burn, so the burning
		// character reacts without perceiving anything new.
		var characterAi = this.GetComponent<ActorAi>();
		if (characterAi != null)
		{
			characterAi.sensorInactive = true;
			characterAi.SendPanicEvent(false, Vector3.zero);
		}

		yield return new WaitForSeconds(4f);
		this.animations.ShowFireDeath();
		this.animations.SetFlameEffect(false);
		LevelChallengeObjectiveController.Instance.ProcessBurnObjective();

		if (AchievementController.Instance != null)
		{
			AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.FireKill);
			AchievementController.Instance.ProcessFireRowAchievement();
		}

		yield return new WaitForSeconds(0.5f);
		if (anihilate)
		{
			// The fire animation has already played, so the annihilation particles are skipped.
			// This path raises onAnihilate only and adds no DEAD tag.
			this.Anihilate(false);
		}
		else
		{
			this.SpecialDeath();
		}
        yield break;
	}

	public void Disappear()
	{
		// Raises the annihilation event without the sound, effect or combo point that Anihilate
		// adds.
		if (this.onAnihilate != null)
		{
			this.onAnihilate(this);
		}
	}

	/// <summary>
	/// The receive non lethal damage.
	/// </summary>
	/// <param name="amount">The amount.</param>
	/// <param name="twitchID">The twitch id.</param>
	public void ReceiveNonLethalDamage(float amount, string twitchID = "")
	{
		if (!this.IsDead())
		{
			// The damage sound plays even for unconscious or immortal targets, and always at the
			// world origin.
			AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.NPC_Damage, Vector3.zero);
		}

		// One hit can push consciousness below zero. This guard makes LoseConciousness and the
		// Twitch action fire once per knockout.
		if (this.IsUnconcious() || this.immortal)
        {
            return;
        }

		this.currentConciousness -= amount;

		if (this.currentConciousness <= 0f)
		{
			if (TwitchController.Instance != null)
			{
				TwitchController.Instance.AddTwitchAction(twitchID, TwitchAction.TwitchActionE.Knock);
			}

			this.LoseConciousness();
		}
	}

	/// <summary>
	/// The is unconcious.
	/// </summary>
	/// <returns>The <see cref="bool"/>.</returns>
	public bool IsUnconcious()
	{
		return this.currentConciousness <= 0f;
	}

	/// <summary>
	/// The is dead.
	/// </summary>
	/// <returns>The <see cref="bool"/>.</returns>
	public bool IsDead()
	{
		return this.currentHealth <= 0f;
	}

	/// <summary>
	/// The die.
	/// </summary>
	/// <param name="isSuspicious">The is suspicious.</param>
	private void Die(bool isSuspicious)
	{
		// Health is zeroed before onDeath so handlers see IsDead true.
		this.currentHealth = 0f;
			
		if (AllTheTags.HasTag(this.gameObject, "POLICE")
		    && AchievementController.Instance != null)
		{
			AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.KillCop);
		}
		
		if (LevelChallengeObjectiveController.Instance != null
		    && AllTheTags.HasTag(gameObject, "POLICE"))
		{
			LevelChallengeObjectiveController.Instance.CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.KillCop);
		}

		if (!isSuspicious)
		{
			AllTheTags.AddTag(this.gameObject, "DEATH_BY_ACCIDENT");
		}

		AllTheTags.AddTag(this.gameObject, "DEAD");
		AllTheTags.RemoveTag(this.gameObject, "INTRUDER");
		AllTheTags.RemoveTag(this.gameObject, "SUSPECT");

		if (this.onDeath != null)
		{
			this.onDeath(this);
		}

		// realtimeSinceStartup ignores timeScale, so deathTime stays comparable while the game is
		// slowed or paused.
		this.deathTime = Time.realtimeSinceStartup;
		// This also cancels pending regen, consciousness regain and death coroutines, so none can
		// revive or kill the character again.
		this.StopAllCoroutines();
		ComboUi.instance.AddPoint(this);
	}

	/// <summary>
	/// The anihilate.
	/// </summary>
	/// <param name="playPs">The play ps.</param>
	public void Anihilate(bool playPs = true)
	{
		AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Annihilation, this.gameObject);
		if (playPs)
		{
			this.animations.ShowAnihilation();
		}

	    if (this.onAnihilate != null)
	    {
	        this.onAnihilate(this);
	    }

		ComboUi.instance.AddPoint(this);
	}

	/// <summary>
	/// The special death.
	/// </summary>
	private void SpecialDeath()
	{
		this.currentHealth = 0f;
		
		if (AllTheTags.HasTag(this.gameObject, "POLICE")
		    && AchievementController.Instance != null)
		{
			AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.KillCop);
		}
		
		if (LevelChallengeObjectiveController.Instance != null
		    && AllTheTags.HasTag(gameObject, "POLICE"))
		{
			LevelChallengeObjectiveController.Instance.CompleteObjective(LevelChallengeObjective.LevelChallengeTypeE.KillCop);
		}

		AllTheTags.AddTag(this.gameObject, "DEATH_BY_ACCIDENT");
		AllTheTags.AddTag(this.gameObject, "DEAD");

		if (this.onSpecialEffectDeath != null)
		{
			this.onSpecialEffectDeath(this);
		}

		this.deathTime = Time.realtimeSinceStartup;
		ComboUi.instance.AddPoint(this);
	}

	/// <summary>
	/// The reanimate.
	/// </summary>
	public void Reanimate()
	{
		this.GetComponent<ActorAi>().EnableAiComponent();
		EpisodeControllerCharacters.GetActor(this.gameObject).Reset();
	}

	/// <summary>
	/// The lose conciousness.
	/// </summary>
	private void LoseConciousness()
	{
		// A dead character's consciousness still drops, but no knockout is raised.
		if (this.IsDead())
		{
			return;
		}

		if (this.onLoseConiousness != null)
		{
			this.onLoseConiousness(this);
		}

		this.StartCoroutine(this.RegainConciousnessCor());
	}

	/// <summary>
	/// The regain conciousness cor.
	/// </summary>
	/// <returns>The <see cref="IEnumerator"/>.</returns>
	private IEnumerator RegainConciousnessCor()
	{
		yield return new WaitForSeconds(this.coniousnessRegainTime);

		if (!this.IsDead())
		{
			// Consciousness is refilled 0.6 s before onRegainConiousness fires, so IsUnconcious
			// already returns false during that gap.
			this.currentConciousness = this.maxConciousness;
			yield return new WaitForSeconds(.6f);
			if (this.onRegainConiousness != null)
			{
				this.onRegainConiousness(this);
			}
		}
        yield break;
	}

	/// <summary>
	/// The restore hp cor.
	/// </summary>
	/// <returns>The <see cref="IEnumerator"/>.</returns>
	private IEnumerator RestoreHpCor()
	{
		// The conditions are checked only before each wait. Health is refilled fully in one step
		// after 5 s, even if BlockRegen is set during the wait.
		while (this.currentHealth < this.maxHealth && !this.BlockRegen && !this.dying)
		{
			yield return new WaitForSeconds(5f);
			this.currentHealth = this.maxHealth;
			if (this.onRestoreHp != null)
			{
				this.onRestoreHp();
			}
		}

        yield break;
	}

	/// <summary>
	/// The on death.
	/// </summary>
	/// <param name="owner">The owner.</param>
	public delegate void OnDeath(CharacterHealth owner);

	/// <summary>
	/// The on receive damage.
	/// </summary>
	/// <param name="owner">The owner.</param>
	/// <param name="damageAmount">The damage amount.</param>
	public delegate void OnReceiveDamage(CharacterHealth owner, ref float damageAmount);

	/// <summary>
	/// The on restore hp.
	/// </summary>
	public delegate void OnRestoreHp();

	/// <summary>
	/// The on anihilate.
	/// </summary>
	/// <param name="owner">The owner.</param>
	public delegate void OnAnihilate(CharacterHealth owner);

	/// <summary>
	/// The on special effect death handler.
	/// </summary>
	/// <param name="owner">The owner.</param>
	public delegate void OnSpecialEffectDeath(CharacterHealth owner);

	/// <summary>
	/// The on lose coniousness.
	/// </summary>
	/// <param name="owner">The owner.</param>
	public delegate void OnLoseConiousness(CharacterHealth owner);

	/// <summary>
	/// The on regain coniousness.
	/// </summary>
	/// <param name="owner">The owner.</param>
	public delegate void OnRegainConiousness(CharacterHealth owner);
}
