/*
 * Lets the player mark up to four lock-on targets while aiming and then fire a plasma bullet at
 * each of them at once. While aiming, the use interaction places a PlasmaTarget at the aimed point
 * and spends energy. Otherwise, if any targets exist, it launches one PlasmaBullet per target and
 * clears them. Targets keep their own entries in PlasmaTargetsList up to date by removing
 * themselves when destroyed, and deselecting the item cancels them all.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Characters.NpcCharacter.Behavior;
using Assets.Scripts.TwitchControllers;
using Assets.Scripts.TypingDictionary;
using Assets.Scripts.TypingDictionary.TypingEvents;
using Assets.Scripts.UI;
using Assets.Scripts.UI.ExtraLeves;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using PigeonCoopToolkit.AllTheTags.Internal;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.AccessControl;
using Assets.Scripts.Characters;

public class PlasmaGun : ThrowableItem {

	public PlasmaTarget PlasmaTarget;
	public PlasmaBullet PlasmaBullet;
	public List<PlasmaTarget> PlasmaTargetsList = new List<PlasmaTarget>();
	public bool IsLocked;	
	/// <summary>
	/// Distance from the gun beyond which each PlasmaTarget breaks its own lock.
	/// </summary>
	public float DistanceToBreakTarget = 20f;

	private void Start()
	{
		// Resolved from the parent hierarchy; the interaction methods below dereference it without
		// further checks.
		player = GetComponentInParent<PlayerCharacter>();
		itemType = ItemTypeE.ThrowableContainer;
	}

	protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
	{
		// Aiming while player 0 is not driving takes priority, so the interaction places a new
		// target instead of firing.
		if (player.input.GetAim() 
            && !EpisodeController.instance.characters
			.GetPlayerCharacter(0).animations.isDriving)
		{
			return new GenericInteraction(throwContextHelpDLString.Value,
                InteractionType.USE_ITEM, null, TrowableContainerInventoryInteraction);
		}

		// Without aiming, firing is offered only while at least one target is locked; otherwise
		// the item offers no interaction.
		if (PlasmaTargetsList.Count>0)
		{
			var interaction = new GenericInteraction(useContextHelpDLString.Value,
													 InteractionType.USE_ITEM, GetComponent<Interactables.Base.InteractableObject>(), UseItemCallBack);
			return interaction;
		}

		return null;
	}

	public override void OnDeselectItem()
	{
		base.OnDeselectItem();
		CancelAllTargets();
	}

	private void UseItemCallBack(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
	{
		foreach(PlasmaTarget target in PlasmaTargetsList)
		{
			var bullet = Instantiate(PlasmaBullet);
			bullet.ownerId = player.transform.GetInstanceID();
			bullet.transform.position = gameObject.transform.position;
			bullet.LaunchToPoint(target.transform.position);
			// Destroy is deferred, so each target's OnDestroy removal from this list runs after
			// the loop and finds the list already cleared.
			target.Destruct();
			
		}
		PlasmaTargetsList.Clear();
	}

	private void CancelAllTargets()
	{
		foreach(PlasmaTarget target in PlasmaTargetsList)
		{
			target.Destruct();
		}
		PlasmaTargetsList.Clear();
	}

	private void TrowableContainerInventoryInteraction(GameObject activator, Interactables.Base.Interactions.Interaction nteraction)
	{
		// Placement needs valid aim data and at least 30 stamina, and stops once four targets
		// exist (a count above 3).
		if (player == null || player.aimer == null|| player.aimer.GetLastAimData() == null||player.movement.stamina<30f || PlasmaTargetsList.Count>3) {
			return;
		}

		var aimData = player.aimer.GetLastAimData();		
		
		if (aimData.ObstacleHit.transform != null) {
			// When the aim hits a surface, the target is parented to that object so the marker
			// follows it; with no hit, the target sits at the end of the aim path.
			CreateAndAttach(aimData.ObstacleHit.transform, aimData.ObstacleHit.point);
		}else {
			CreateAndAttach(null, aimData.AimVectorsList[aimData.AimVectorsList.Count - 1]);
		}
	}

	private void CreateAndAttach(Transform obj, Vector3 position)
	{
		var target = Instantiate(PlasmaTarget);		
		PlasmaTargetsList.Add(target);
		// Each placed target costs 25 energy.
		player.movement.DecreasePredatorEnergy(25);
		target.Init(this);
		AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Predator_Shot, gameObject);
		if (obj != null) {
			target.transform.parent = obj.transform;
		}
		// The position is set after parenting and in world space, so the marker stays exactly on
		// the hit point.
		target.transform.position = position;
	}

	protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
	{
		// No world interaction: the gun is used only from the inventory.
		return null;
	}
}
