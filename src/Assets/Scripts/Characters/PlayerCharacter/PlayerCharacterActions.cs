/*
 * Turns one player's per-frame input into gameplay actions: dancing, timed x-ray vision, inventory
 * slot selection, use, pick-up and use-item interactions, crafting, aiming thrown items and skill
 * use. UpdateState runs once per frame from PlayerCharacter.Update after input is refreshed. It
 * reads the sensor's active interactions and nulls the slots the current input rules out, before
 * anything activates them or the UI shows them. Launch must follow Init, since it sets up the
 * skill and UI widgets and caches the visibility effect that x-ray toggles. The nested dance
 * effect conceals a dancing player from police for a limited time.
 */
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Base.Interactables;
using Assets.Scripts.Characters.PlayerCharacter.Aimer;
using UnityEngine;
using UnityEngine.Events;
using Ui.Ingame;
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Linq;

public class PlayerCharacterActions : PlayerCharacterBase {
	/// <summary>
	/// Smoothed look-stick offset; only UpdateState writes it.
	/// </summary>
	public Vector3 lookShift { get; private set; }
	public bool canUseSkill = true;
	public SkillBase skill;

	public bool canUseInteractables = true;
	public bool canUseAim = true;
	public bool disableXray = false;
	public bool disableSkill = false;

	public FSM danceReactionFSM;
	/// <summary>
	/// Chance out of the integer roll 0–100 that a dance reaction picks a nearby actor; the
	/// cooldown is in seconds.
	/// </summary>
	public int danceReactionChance = 30;
	public float danceReactionCoolDown = 10f;
	/// <summary>
	/// Set while a dance-reaction cooldown coroutine is pending; it blocks new reaction attempts
	/// until the coroutine clears it.
	/// </summary>
	private bool danceReaction = false;

	/// <summary>
	/// Seconds the x-ray button has been held in the current press; past 5 s x-ray is cut off and
	/// restrictXray is set.
	/// </summary>
	private float xrayActivationTime = 0;
	/// <summary>
	/// Seconds spent released while restricted; after 0.5 s the restriction lifts.
	/// </summary>
	private float xrayRestoreTime = 0;
	private bool restrictXray;
	private VisibilityCameraEffect camEffect;
	/// <summary>
	/// Interactable lit by the current aim ray; it is cleared and unlit at the start of each
	/// UpdateState, so at most one object stays highlighted.
	/// </summary>
	public Interactables.Base.InteractableObject LastAimObjectIntersect;

	/// <summary>
	/// Gates only the dance and x-ray handling in UpdateState; item selection, interactions, aiming
	/// and skills keep running when it is false.
	/// </summary>
	private bool _enabled = true;

	public override void Init() {
		base.Init();

		// The skill is optional: with none found, skill input is ignored in UpdateState and Launch
		// skips the skill button.
		skill = GetComponentInChildren<SkillBase>();
		danceSpecEffect.Init(playerCharacter);
	}

	public override void Launch() {
		if(skill != null) {
			skill.Init(playerCharacter);
			Ui.Ingame.IngameUi.instance.skillButton[playerID].Init(skill);
			Ui.Ingame.IngameUi.instance.skillButton[playerID].UpdateCharPortrait(CharacterType);
		}

		Ui.Ingame.IngameUi.instance.craftButtonUi[playerID].Init(inventory);
		Ui.Ingame.IngameUi.instance.craftAvailableIcon[playerID].Init(inventory);
		// Cached here for the x-ray enable path, so UpdateState needs Launch to have run before
		// the first x-ray press.
		camEffect = EpisodeController.instance.cameras.currentCamera.visibilityCameraEffect;
	}

	public void UpdateState() {
	    if(_enabled) {
			// Dancing needs the button held and the player alive, conscious, not aiming and not
			// driving; otherwise the dance is stopped and the concealment effect is told the
			// player is not dancing, every frame.
			if (input.GetDance() && !health.IsDead() && !input.GetAim() && !animations.isDriving && !health.IsUnconcious()) {
				animations.StartAction(CharacterAnimations.ActionAnimationId.DANCE);
				danceSpecEffect.UpdateIt(true);
				// Reaction attempts are rate-limited by danceReaction, which stays set until the
				// cooldown coroutine ends.
				if(!danceReaction && danceReactionFSM != null) {
					DanceReactionAction();
				}
			}
			else { 
				animations.StopAction(CharacterAnimations.ActionAnimationId.DANCE);
				danceSpecEffect.UpdateIt(false);
			}

			// X-ray is blocked while aiming. Held time builds only while x-ray is unrestricted: at
			// 60 fps about 300 held frames pass 5 s, x-ray turns off and stays off until the
			// button has been released for over 0.5 s.
			if (input.GetXray() && !health.IsDead() && !input.GetAim()) {
				if(!disableXray && !restrictXray) {
					if(!camEffect.isEnabled) {
						// The predator flag is set before enabling, so the effect starts in the
						// mode that matches the character type.
						camEffect.isPredator = CharacterType == EpisodeController.CharacterTypeE.Predator;
						camEffect.SetEnabled(playerID, true);
					}

					xrayActivationTime += Time.deltaTime;
					if(xrayActivationTime > 5f) {
						restrictXray = true;
						camEffect.SetEnabled(playerID, false);
					}
				}
				
				// In scene scn_episode10 holding x-ray also zooms the subway map in and releasing
				// zooms it out; this runs even when x-ray itself is disabled or restricted.
				if(AppController.instance.scenes.currentSceneId.Equals("scn_episode10")) {
					SubwayController.Instance.ZoomInMap();
				}
			}
			else {
				// Releasing clears the held time at once; the restriction clears only after the
				// release has lasted more than 0.5 s.
				xrayActivationTime = 0;

				if(restrictXray) {
					xrayRestoreTime += Time.deltaTime;
					if(xrayRestoreTime > 0.5f) {
						restrictXray = false;
						xrayActivationTime = 0;
						xrayRestoreTime = 0;
					}
				}
				else {
					xrayActivationTime = 0;
				}

				// Sent on every frame the button is not held, not only on the release frame.
				EpisodeController.instance.cameras.currentCamera.visibilityCameraEffect.SetEnabled(playerID, false);

				if(AppController.instance.scenes.currentSceneId.Equals("scn_episode10")) {
					SubwayController.Instance.ZoomOutMap();
				}
			}
	    }

		// Interaction slots keyed by InteractionType; nulling a slot below hides it for the rest
		// of this frame, including from the UI updates at the end.
		var interactions = sensor.GetActiveInteractions();

		// Selecting a slot drops this frame's use-item interaction and reloads the aim arrow
		// settings from the newly selected item.
		if(input.GetItem0Selected()) {
			interactions[InteractionType.USE_ITEM] = null;
			inventory.SelectItem(0);
			UpdateAimerConfigPerItem();
		}

		if(input.GetItem1Selected()) {
			interactions[InteractionType.USE_ITEM] = null;
			inventory.SelectItem(1);
			UpdateAimerConfigPerItem();
		}

		if(input.GetItem2Selected()) {
			interactions[InteractionType.USE_ITEM] = null;
			inventory.SelectItem(2);
			UpdateAimerConfigPerItem();
		}

		if(input.GetItem3Selected()) {
			interactions[InteractionType.USE_ITEM] = null;
			inventory.SelectItem(3);
			UpdateAimerConfigPerItem();
		}

		// While aiming on foot, pick-up and use are suppressed, so they cannot fire and their
		// prompts are hidden.
		if(input.GetAim() && !animations.isDriving) {
			interactions[InteractionType.PICK_UP] = null;
			interactions[InteractionType.USE] = null;
		}

		if(input.GetUse()) {
			var useInteraction = interactions[InteractionType.USE];
			if(useInteraction != null) {
				useInteraction.ActivateInteraction(gameObject);
			}
		}

		// Holding use fills the craft button; GetCraftPressed turns true once use has been held
		// over one second, and crafting happens only if the inventory reports it is ready.
		var isShowUsingButton = false;
		if(input.GetUseHold()) {
			isShowUsingButton = true;
		}

		if(input.GetUseItem()) {
			var useItemInteraction = interactions[InteractionType.USE_ITEM];
			if(useItemInteraction != null) {
				useItemInteraction.ActivateInteraction(gameObject);
			}
		}

		if(input.GetPickUp() && !input.GetAim()) {
			var pickUpInteraction = interactions[InteractionType.PICK_UP];
			if(pickUpInteraction != null) {
				pickUpInteraction.ActivateInteraction(gameObject);
			}
		}

		Ui.Ingame.IngameUi.instance.craftButtonUi[playerID].IsFilling = isShowUsingButton;
		if(input.GetUseButtonUp()) {
			Ui.Ingame.IngameUi.instance.craftButtonUi[playerID].Reset();
		}
		if(input.GetCraftPressed() && inventory.inventoryCraftController.ReadyForCraft) {
			inventory.inventoryCraftController.CraftItem();
		}

		Ui.Ingame.IngameUi.instance.UpdateInteractionUi(interactions, playerID);
		Ui.Ingame.IngameUi.instance.interactionPlayerUi[playerID].UpdatePrompts(interactions);

		// The offset eases toward the look input with t = 2 × deltaTime; at 60 fps t ≈ 0.033, so
		// each frame closes about 3% of the gap. The look axis counts as active only while aim is
		// not held.
		if(input.IsSecondAxisActive()) {
			lookShift = Vector3.Lerp(lookShift, input.GetTotalLookInput(), 2 * Time.deltaTime);
		}
		else {
			lookShift = Vector3.Lerp(lookShift, Vector3.zero, 2 * Time.deltaTime);
		}

		// Clears last frame's highlight first, so an object no longer under the aim ray does not
		// stay outlined.
		if (LastAimObjectIntersect != null)
		{
		   LastAimObjectIntersect.SetOutlinesEnabled(false);
		   LastAimObjectIntersect = null;
		}
		
		// Aiming needs the aim button, no driving, movement allowed and a current item of type
		// Throwable, AttachRope or ThrowableContainer; while these hold, the aimer is shown and
		// movement is paused.
		if(canUseAim && input.GetAim() && !animations.isDriving && movement.GetMovementAllowed() && inventory.GetCurrentItem() != null &&
			(inventory.GetCurrentItem().itemType == Interactables.Items.Base.Item.ItemTypeE.Throwable || 
				inventory.GetCurrentItem().itemType == Interactables.Items.Base.Item.ItemTypeE.AttachRope || 
				inventory.GetCurrentItem().itemType == Interactables.Items.Base.Item.ItemTypeE.ThrowableContainer)) {
				aimer.ShowContainer(true);
				aimer.OwnerId = cashedTransform.GetInstanceID();

				// Move and look sticks are summed and scaled by 0.3, e.g. full right on both
				// sticks gives x = (1 + 1) × 0.3 = 0.6.
				var aimInput = (input.GetTotalInput() + input.GetTotalLookInput()) * 0.3f;

				movement.Pause();
				var aimData = aimer.UpdatePosition(aimInput, inventory.GetCurrentItem(), false);

				// Only an InteractableObject on the hit transform gets outlined; any other hit
				// leaves LastAimObjectIntersect null.
				if (aimData.ObstacleHit.transform != null)
				{
					LastAimObjectIntersect = aimData.ObstacleHit.transform.GetComponent<InteractableObject>();
					if(LastAimObjectIntersect != null)
					{
					   LastAimObjectIntersect.SetOutlinesEnabled(true);
					}
				}

				// Slowing time and switching to the aim audio mode happen only in single player.
				if(AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single) {
					EpisodeController.instance.timeMachine.SlowTime();
					AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.ToAim);
			    }
		}
		else if(input.GetAimEnd() || (inventory.GetCurrentItem() != null && inventory.GetCurrentItem().itemType != Interactables.Items.Base.Item.ItemTypeE.Throwable) || health.IsDead()) {
			if(!animations.isDriving) {
				aimer.ShowContainer(false);
				movement.Resume();

				// Time is not restored for a dead player, but the FromAim audio switch still runs.
				if(!health.IsDead() && AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single) {
					EpisodeController.instance.timeMachine.UnslowTime();
				}

				AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.FromAim);
			}
		}

		// Skill input is handled on foot, or while driving only when animations.isCached is set.
		// EndUsage is sent on release even when the skill is disabled, so a usage begun earlier
		// can still end.
		if(!animations.isDriving || (animations.isDriving && animations.isCached)) {
			if(canUseSkill && skill != null && input.GetUseSkill() && !disableSkill) {
				skill.StartUsage();
			}

			if(skill != null && input.GetUseSkillEnd()) {
				skill.EndUsage();
			}
		}
	}

	/// <summary>
	/// Does nothing when no item is held; otherwise passes the item's AimArrowConfig component,
	/// which is null if the item has none, to the aimer.
	/// </summary>
	private void UpdateAimerConfigPerItem() {
		if(inventory.GetCurrentItem() != null) {
			aimer.UpdateAimArrowConfig(inventory.GetCurrentItem().GetComponent<AimArrowConfig>());
		}
	}

	public Assets.Scripts.Characters.PlayerCharacter.PlayerCharacterDanceSpecialEffect danceSpecEffect = new Assets.Scripts.Characters.PlayerCharacter.PlayerCharacterDanceSpecialEffect();

	public void SetActionsEnabled(bool condition) {
		_enabled = condition;
	}

	private void DanceReactionAction() {
		// Candidates are actors within 12 units that can see this player and carry none of the
		// listed excluded tags.
		var npList = EpisodeController.instance.characters.GetAllActorsInRadius(transform, 12f).Where((a) => 
			a.GetComponent<ActorSensor>().CanSeeCharacter(playerCharacter) && 
			!AllTheTags.HasTag(a.gameObject, "SPECIAL") && 
			!AllTheTags.HasTag(a.gameObject, "POLICE") && 
			!AllTheTags.HasTag(a.gameObject, "EVENT") && 
			!AllTheTags.HasTag(a.gameObject, "BOUNCER") &&
			!AllTheTags.HasTag(a.gameObject, "ANIMAL") &&
			!AllTheTags.HasTag(a.gameObject, "BOSS"))
			.ToList();

		// With no candidate no cooldown starts, so the next dancing frame tries again.
		if(npList.Count > 0) {
			var any = npList.Any((a) => a.animations.anim.GetBool("dance"));
			var reaction = string.Empty;

			// If any candidate is already dancing, the reaction is FOLLOW and only the dancers
			// stay as candidates; otherwise it is FIGHT among all of them.
			if(any) {
				npList = npList.Where((a) => a.animations.anim.GetBool("dance")).ToList();
				reaction = "FOLLOW";
			}
			else {
				reaction = "FIGHT";
			}

			danceReaction = true;

			// Random.Range(0, 101) yields 0–100, so with a chance of 30 the rolls 0–29 succeed (30
			// in 101). A hit switches one random candidate's AI to danceReactionFSM and starts the
			// full cooldown; a miss waits half of it, e.g. 10 s against 5 s.
			if(UnityEngine.Random.Range(0, 101) < danceReactionChance) {
				var npc = npList[UnityEngine.Random.Range(0, npList.Count)];

				if(reaction == "FOLLOW") {
					Messenger.episode.Publish(new DanceWithPlayerMessage(npc));
				}

				npc.ai.SetNewBehavior(danceReactionFSM, true);
				// The FSM reads the chosen reaction from the reactionState blackboard value.
				npc.ai.owner.blackboard.SetValue("reactionState", reaction);
				StartCoroutine(DanceReactionCooldown(danceReactionCoolDown));
			}
			else {
				StartCoroutine(DanceReactionCooldown(danceReactionCoolDown / 2));
			}
		}
	} 

	/// <summary>
	/// Clears the reaction lock after delay seconds of scaled game time.
	/// </summary>
	System.Collections.IEnumerator DanceReactionCooldown(float delay) {
		yield return new WaitForSeconds(delay);
		danceReaction = false;
	}
}

namespace Assets.Scripts.Characters.PlayerCharacter {
	/// <summary>
	/// Dance concealment: during a police territory check or suspect chase, with canShow set and at
	/// least two non-SPECIAL actors within 4 units, dancing tags the player CONCEALED and fills the
	/// HUD wanted-level meter over availableTime seconds. Any unmet condition removes the tag and
	/// hides the meter.
	/// </summary>
	public class PlayerCharacterDanceSpecialEffect {
		/// <summary>
		/// Total seconds of dancing allowed; only Reset clears danceTimer, so this budget spans
		/// separate dance sessions.
		/// </summary>
		private float availableTime = 20; 
		private float danceTimer;
		private float progress;
		private PlayerCharacterBase player;
		private bool wantedLevelisVisible;

		/// <summary>
		/// Starts below the two-person threshold until CheckPeopleCount first runs.
		/// </summary>
		private int peopleAroundPlayer = -1;
		/// <summary>
		/// Starts above the 0.1 s interval, so the first tick counts people at once.
		/// </summary>
		private float checkTimer = 3;

		private bool canShow;
		private bool playerCovered;

		public void Init(PlayerCharacterBase p)
		{
			player = p;
			// canShow follows SUSPECT tags being added or removed on any GameObject.
			AllTheTags.onTagAdded += OnTagAdded;
			AllTheTags.onTagRemoved += OnTagRemoved;
		}

		private void OnTagRemoved(GameObject go, string tag)
		{
			if (tag.Equals("SUSPECT"))
			{
				canShow = false;
			}
		}

		private void OnTagAdded(GameObject go, string tag)
		{
			if (tag.Equals("SUSPECT"))
			{
				canShow = true;
			}
		}

		public void Reset() {
			danceTimer = 0;
			progress = 0;
		}

		/// <summary>
		/// The HUD is hidden only if it is shown, while the CONCEALED tag is removed on every
		/// failing call.
		/// </summary>
		private void StopEffect() {
			if(wantedLevelisVisible) {
				player.hud.HideWantedLevel();
				wantedLevelisVisible = false;
			}

			AllTheTags.RemoveTag(player.gameObject, "CONCEALED");
			playerCovered = false;
		}

		private int errorStatusCount;

		/// <summary>
		/// Called every frame by UpdateState with whether the player is dancing. A missing police
		/// event or a false canShow stops the effect at once; the other checks add to
		/// errorStatusCount, and any nonzero count stops it. People are recounted even when earlier
		/// checks have already failed.
		/// </summary>
		public void UpdateIt(bool dance) {
			errorStatusCount = 0;
			if(EpisodeController.instance.events.policeEvent == null) { 
				StopEffect();
				return;
			}

			if(!canShow) { 
				StopEffect();
				return;
			}

			if(EpisodeController.instance.events.policeEvent.CurrentPoliceAction() != PoliceEvent.PoliceActionE.CheckTerritoryTask && EpisodeController.instance.events.policeEvent.CurrentPoliceAction() != PoliceEvent.PoliceActionE.CatchSuspectPlayer) {
				errorStatusCount += 1;
			}
			if(!dance) {
				errorStatusCount += 1;
			}
					  
			CheckPeopleCounterTick();
						 
			if(peopleAroundPlayer < 2) {
				errorStatusCount += 1;
			}
			if(danceTimer >= availableTime) {
				errorStatusCount += 1;
			}

			if(errorStatusCount > 0) {
				StopEffect();
				return;
			}

			if(!playerCovered) {
				playerCovered = true;
				AllTheTags.AddTag(player.gameObject, "CONCEALED");
			}

			// Progress is the used share of the budget: after 5 s of dancing, 5 / 20 = 0.25 goes
			// to the HUD, and once danceTimer reaches 20 s the next call fails the timer check.
			danceTimer += Time.deltaTime;
			progress = danceTimer / availableTime;

			if(!wantedLevelisVisible) {
				player.hud.ShowWantedLevel();
				wantedLevelisVisible = true;
			}

			player.hud.UpdateWantedLevel(progress);
		}

		private void CheckPeopleCounterTick () {
			checkTimer += Time.deltaTime;

			// Recounts once accumulated frame time passes 0.1 s, not on every frame.
			if(checkTimer > 0.1) {
				checkTimer = 0;
				CheckPeopleCount();
			}
		}

		private void CheckPeopleCount() {
			// Counts actors within 4 units, leaving out those tagged SPECIAL.
			peopleAroundPlayer = EpisodeController.instance.characters.GetAllActorsInRadius(player.transform, 4f).Where((a) => !AllTheTags.HasTag(a.gameObject, "SPECIAL")).Count();
		}
	}
}
