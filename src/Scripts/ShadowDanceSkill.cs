/*
 * Implements an ultimate skill: a scan ring expands from the owner, then the owner teleports onto
 * each visible living actor inside it and deals damage with slow motion, camera shake and
 * vibration, before returning to the start point. Init binds the camera scan effect and scales
 * targets and recharge speed for harder modes. The usage coroutine, started by
 * SkillBase.StartUsage, sets the final state: CHARGING when anyone was hit and CHARGED when no
 * target was found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using Assets.Scripts.Controllers.Game.AchievementController;
using System.Linq.Expressions;

public class ShadowDanceSkill : SkillBase
{
	private ShadowDanceCameraEffect effect;
	private ParticleSystem ps;

	public float maxRadius;
	public LayerMask blockingLayers;
	public int damage = 10;
	public float rechargeSpeed = 5.0f;
	public int maxTargets = 8;

	public override void Init(PlayerCharacter owner)
	{
		base.Init(owner);
		effect = EpisodeController.instance.cameras.currentCamera.cam.gameObject.GetComponent<ShadowDanceCameraEffect>();
		effect.ScanDistance = 0.0f;
        effect.MaxScanDistance = maxRadius;
		ps = GetComponentInChildren<ParticleSystem>();

		// Multiplayer or Hard mode cuts maxTargets to 75 percent, truncated, and rechargeSpeed to
		// 65 percent; e.g. 8 becomes 6 and 5.0 becomes 3.25.
		if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer || AppController.instance.context.CurrentGameMode == AppControllerContext.GameModeE.Hard)
		{
			maxTargets = (int)(maxTargets * 0.75f);
			rechargeSpeed *= 0.65f;
		}

		PausePs();
	}

	protected override IEnumerator StartUsageCor()
	{
		PausePs();

		currentOwner.animations.anim.SetBool("SkillInUse", true);
		AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Ultra, new Vector3());
		if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
		{
			EpisodeController.instance.timeMachine.SlowTime();
		}

		effect.ScannerOrigin = currentOwner.transform.position;
		float currentRadius = 0.0f;

		// The ring grows by 8 units per unscaled second so that slow motion does not stall it;
		// EndUsage moving the state to IN_PROGRESS stops it early at the current radius.
		while (currentRadius < maxRadius)
		{
			currentRadius += 8.0f * Time.unscaledDeltaTime;
			currentRadius = Mathf.Clamp(currentRadius, 0.0f, maxRadius);
			effect.ScanDistance = currentRadius;
			if (state == State.IN_PROGRESS) break;
			yield return null;
		}

		Vector3 initalPosition = currentOwner.transform.position;

		yield return null;

		// Targets are gathered within the radius actually reached, which may be smaller than
		// maxRadius.
		var targets = GetTargets(currentRadius);

		if (targets.Count > 0)
		{
			// Zeroing the charge here means the skill is spent only when at least one target
			// exists.
			rechargeRate = 0.0f;

			currentOwner.animations.anim.SetBool("SkillInUse", false);
			currentOwner.animations.anim.SetBool("SkillInProgress", true);

			int attacksCounter = 0;
			while (true)
			{
				if (targets.Count == 0) break;

				// The farthest remaining target is hit first.
				var target = targets.OrderByDescending(t => Vector3.Distance(t.transform.position, currentOwner.transform.position)).First();
				ContinuePs();
				currentOwner.transform.position = target.transform.position;

                EpisodeController.instance.cameras.currentCamera.AddShake(0.5f);

                AppController.instance.input.SetVibtation(currentOwner.playerID, 10, 10, 0.12f, 0.12f);
				EpisodeController.instance.timeMachine.SlowTime();
				effect.bloodScreenPower = 0.0f;
				
                float damageNew = (float)damage;
                // Single Hard or Multiplayer CoopEasy multiplies damage by 2.1, e.g. 10 becomes
                // 21.
                if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single && AppController.instance.context.CurrentGameMode == AppControllerContext.GameModeE.Hard ||
                AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer && AppController.instance.context.CurrentGameMode == AppControllerContext.GameModeE.CoopEasy)
                {
                    damageNew *= 2.1f;                    
                }

				target.ReceiveDamage(damageNew, DamageType.PHYSICAL, true, string.Empty);
				target.GetComponent<ActorAi>().owner.SendEvent("ATTACKED", currentOwner);

				effect.bloodScreenPower = 1.0f;
				targets.Remove(target);

				yield return new WaitForSecondsRealtime(0.1f);
				EpisodeController.instance.timeMachine.UnslowTime();
				// A Lerp from 1 toward 0 by 0.7 leaves the blood overlay at 0.3 between hits.
				effect.bloodScreenPower = Mathf.Lerp(effect.bloodScreenPower, 0.0f, 0.7f);

				attacksCounter++;
				// The achievement needs at least five hits that also used up every target found.
				if (attacksCounter >= 5 && targets.Count == 0)
				{
					if (AchievementController.Instance != null)
					{
						AchievementController.Instance.ProcessAchievement(StatsAndAchievements.EClientGameState.Kill5Ultimate);
					}
				}

				if (attacksCounter >= maxTargets) break;
			}

			state = State.CHARGING;
			Messenger.episode.Publish(new UseSkillMessage(currentOwner));
		}
		else
		{
			// With no targets the skill stays charged for another try.
			state = State.CHARGED;
		}
        
		PausePs();
		currentOwner.animations.anim.SetBool("SkillInUse", false);
		currentOwner.animations.anim.SetBool("SkillInProgress", false);
		EpisodeController.instance.timeMachine.UnslowTime();
		// The owner returns to where the scan ended, whatever targets were hit.
		currentOwner.transform.position = initalPosition;

		while (currentRadius > 0.0f)
		{
			// The ring shrinks by 30 units per unscaled second.
			currentRadius -= 30.0f * Time.unscaledDeltaTime;
			effect.ScanDistance = currentRadius;
			yield return null;
		}
		
		effect.bloodScreenPower = 0.0f;
	}

	public void Update()
	{
	}

    /// <summary>
    /// Collects the health components of actors within radius that have a clear line of sight and
    /// are not dead.
    /// </summary>
    private List<CharacterHealth> GetTargets(float radius)
    {
        return EpisodeController.instance.characters.GetAllActorsInRadius(currentOwner.transform, radius)
			.Where(CheckRaycast).Select(a => a.health).Where(e => e.health.IsDead() == false).ToList();
    }

	/// <summary>
	/// Returns true when nothing on blockingLayers lies between the two raycasting points, within
	/// the distance between the actors' transforms.
	/// </summary>
	bool CheckRaycast (Actor actor)
	{
		RaycastHit hit;
		return !Physics.Raycast(
			currentOwner.raycastingPoint.position,
			actor.raycastingPoint.position - currentOwner.raycastingPoint.position,
			out hit,
			Vector3.Distance(currentOwner.transform.position, actor.transform.position),
			blockingLayers);
	}

	void PausePs()
	{
		ParticleSystem.EmissionModule e = ps.emission;
		e.enabled = false;
	}

	void ContinuePs()
	{
		ParticleSystem.EmissionModule e = ps.emission;
		e.enabled = true;
	}
}
