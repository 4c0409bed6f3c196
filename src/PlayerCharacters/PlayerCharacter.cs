/*
 * Root player component. Init wires every sibling component in a fixed order, gives playerID to
 * those that need it before their own Init, binds per-player UI and subscribes to health events.
 * Launch then launches each component, activates the MANUAL movement driver and sets initialized.
 * Update and LateUpdate do nothing until that flag is set, then run input, actions, movement and
 * carrier each frame, with animation and HUD after them. Death, loss of consciousness and
 * annihilation are handled through the health callbacks.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Assets.Scripts.Characters;
using DG.Tweening;
using Interactables.Base.Interactions;

public class PlayerCharacter : PlayerCharacterBase {
	public const string TAG = "PlayerCharacter";
	public float useRange;
	public MovementDriver movementDriver { get; private set; }
	private readonly List<MovementDriver> movementDrivers = new List<MovementDriver>();

	private EpisodeController.CharacterTypeE characterType;
	public bool setupSkin = false;
	public string archetypeName = null;
	private bool initialized = false;
	public PlayerLocationNodeTail playerLocationNodeTail;

	public override void Init() {
		base.Init();

		dialogs.Init();
		carrier.Init();
		animations.Init();
		health.Init();

		// Each component gets playerID before its Init; input's Init, for one, uses it to fetch
		// the Rewired player.
		inventory.playerID = playerID;
		inventory.Init();

		input.playerID = playerID;
		input.Init();
		motor.Init();

		movement.playerID = playerID;
		movement.Init();

		sensor.Init();
		actions.Init();
		hud.Init();
		effects.Init();

		actions.playerID = playerID;
		actions.Init();

		if (setupSkin) {
			Debug.Log("setupSkin: " + archetypeName);
			animations.SetupSkin(archetypeName);
		}

		Ui.Ingame.IngameUi.instance.inventoryUi[playerID].Init(inventory);

		Ui.Ingame.IngameUi.instance.staminaIndicator[playerID].Init(movement);
		Ui.Ingame.IngameUi.instance.staminaIndicatorPredator[playerID].Init(movement);
		// Only one stamina widget stays visible: the predator one for Predator characters, the
		// regular one otherwise.
		Ui.Ingame.IngameUi.instance.staminaIndicator[playerID].gameObject.SetActive(movement.CharacterType != EpisodeController.CharacterTypeE.Predator);
		Ui.Ingame.IngameUi.instance.staminaIndicatorPredator[playerID].gameObject.SetActive(movement.CharacterType == EpisodeController.CharacterTypeE.Predator);
		Ui.Ingame.IngameUi.instance.bossHpPanel.Init();

		// Drivers are collected and all deactivated here; Launch then activates MANUAL.
		InitMovementDrivers();

		health.onDeath += OnDeath;
		health.onLoseConiousness += OnLoseConiousness;
		health.onRegainConiousness += OnRegainConiousness;
		health.onAnihilate += OnAnihilate;

		playerLocationNodeTail = gameObject.AddComponent<PlayerLocationNodeTail>();
		playerLocationNodeTail.Init(this);
	}

	void OnRegainConiousness (CharacterHealth owner) {
		inventory.ShowMeshItem();
	}

	public override void Launch() {
		dialogs.Launch();
		carrier.Launch();
		animations.Launch();
		health.Launch();
		inventory 	.Launch();
		input.Launch();
		motor.Launch();
		movement.Launch();
		sensor.Launch();
		actions.Launch();
		hud.Launch();
		effects.Launch();

		ActivateMovementDriver(MovementDriverType.MANUAL);

		initialized = true;
	}
	
	public void Update() {
		if (!initialized)
			return;

		// Input runs first, so its gameplay-blocked flag is current before actions and movement
		// read it.
		input.UpdateState();
		actions.UpdateState();
		movement.UpdateState();
		carrier.UpdateState();
	}

	public void LateUpdate() {
		if (!initialized)
			return;

		// Animation takes the active driver's speed and run state after all Update work for the
		// frame.
		animations.UpdateState(movementDriver.GetVelocity().magnitude, movementDriver.IsRunning(), 
			transform.forward, health.IsDead(), health.IsUnconcious(), carrier.IsCarrying(), liftable.lifted);
		if(!health.IsDead())
			hud.UpdateState();
	}

	void OnDeath(CharacterHealth owner) {
		animations.ShowDeath();
		carrier.Drop();
		effects.RemoveAllEffects();
		hud.ResetAll();

		// In single player, or in multiplayer once no player is left alive and not busted, the
		// episode death path runs and the countdown stops; otherwise a 60-second timer starts and
		// only this player is processed.
		if(AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single ||
		   (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer && !EpisodeController.instance.characters.IsAnyPlayerAliveAndNotBusted())) {

			Ui.Ingame.IngameUi.instance.multiplayerTimerUI.StopTimer();
			EpisodeController.instance.ProcessCharacterDeath();

		} else {
			Ui.Ingame.IngameUi.instance.multiplayerTimerUI.StartTimer(60);
			EpisodeController.instance.characters.ProcessPlayerDestruct(this);
		}
	}

	void OnLoseConiousness (CharacterHealth owner) {
		carrier.Drop();
		animations.ShowDeath();
        inventory.HideMeshItems();
		// An unconscious driver is taken out of the vehicle through the InteractionDrive on its
		// parent transform.
		if (owner.animations.isDriving) {
			var drive = owner.transform.parent.GetComponent<InteractionDrive>();
			drive.StopDrive(null, null);
		}
	}

	void OnAnihilate (CharacterHealth owner) {
		animations.ShowDeath();
		animations.HideVisualPart();
		movement.Deactivate();
	}

	/// <summary>
	/// Switches to the first driver of the requested type, deactivating the current one first. If
	/// none matches, the current driver stays active; asking for the active type deactivates and
	/// reactivates it.
	/// </summary>
	public void ActivateMovementDriver(MovementDriverType driverType) {
		foreach (var driver in movementDrivers) {
			if(driver.GetDriverType() == driverType) {
				if(movementDriver != null)
					movementDriver.Deactivate();

				movementDriver = driver;
				movementDriver.Activate();
				break;
			}
		}
	}

	void InitMovementDrivers () {
		// Collects every MovementDriver component on this GameObject.
		var movementDriversToActivate = GetComponents(typeof(MovementDriver));
		foreach (var component in movementDriversToActivate) {
			movementDrivers.Add((MovementDriver)component);
		}

		foreach (var movementDriver in movementDrivers) {
			movementDriver.Deactivate();
		}
	}
}
