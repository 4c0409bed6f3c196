/*
 * A toxic barrel that, once used, releases fumes for disableTime seconds. During that time, actors
 * that enter its trigger and are not being carried take acid damage, and their drunk sign stops.
 * It disarms when the timer ends, or earlier when maxVictimCount distinct actors have been hit.
 * DisarmTrap clears isActive, which stops damage, and stops the fumes and the sound.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Interactables.Base.Interactions;
using Interactables.Traps;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using Ui.Base.BaseViews;

public class ToxicBarrelTrapInteractable : TrapBase, InteractionSource {
	public ParticleSystem fumePs;
	public GameObject toxicWater;
	public BoxCollider trigger;
	public int maxVictimCount;
	public float disableTime;

	private Animator animator;
	private int damage = 5;
	private bool isActive;

	List<int> victimList = new List<int> ();

	public void Awake () {
		base.Awake ();
		animator = GetComponent<Animator> ();
		if (trigger == null) {
			Debug.LogWarning ("No trigger is attached to this Trap " + gameObject.name);
		}
		trigger.isTrigger = true;
	}

	public IEnumerable<Interaction> GetInteractions (CharacterBase user) {
		if (isUsed) {
			return new List<Interaction> ();
		}
		List<Interaction> result = new List<Interaction> ();
		result.Add (new GenericInteraction (contextHelpDLString.Value, InteractionType.USE, io, ActivateTrap));
		return result;
	}

	public void ActivateTrap (GameObject activator, Interaction interaction) {
		if (isUsed) {
			return;
		}
		SetUsed (activator, true);
		// Both the trap and its InteractableObject are flagged used.
		io.isUsed = true;
		isActive = true;
		foreach (var h in GetComponentsInChildren<ItemHighlight> ()) {
			h.Disable ();
		}
		io.DestroyHud ();
		animator.SetTrigger ("IsActive");
		fumePs.Play ();
		StartCoroutine (DisarmTrapTimer ());
		AppController.instance.audio.Play (gameObject, AudioBank.AudioSample.Alchemy, false);
	}

	void OnTriggerEnter (Collider other) {
		if (!isActive) {
			return;
		}
		Actor actor = EpisodeControllerCharacters.GetActor (other.gameObject);
		if (actor == null) {
			return;
		}
		// Carried actors are skipped, so a body held by another character passes through unharmed.
		if (!other.GetComponent<Liftable> ().lifted) {
			Act (actor);
		}
	}

	void Act (Actor actor) {
		actor.hud.StopShowDrunkSign ();
		actor.gameObject.GetComponent<CharacterHealth> ().ReceiveDamage (damage, DamageType.ACID, false, "");
		if (!victimList.Contains (actor.GetInstanceID ()))  {
			victimList.Add (actor.GetInstanceID()); 
		}
		// The count is checked after the damage. With maxVictimCount 3, the third distinct actor
		// is hurt and then the trap disarms. With 0, the first actor does so.
		if (victimList.Count >= maxVictimCount) {
			DisarmTrap ();
		}
	}

	System.Collections.IEnumerator DisarmTrapTimer () {
		// Disarms after disableTime seconds, whatever the victim count.
		yield return new WaitForSeconds (disableTime);
		DisarmTrap ();
	}

	public override void DisarmTrap () {
		base.DisarmTrap ();
		// Clearing isActive makes OnTriggerEnter return at once, so no further damage is dealt
		// after disarming.
		isActive = false;
		fumePs.Stop ();
		StopCoroutine (DisarmTrapTimer ());
		AppController.instance.audio.Stop (gameObject, AudioBank.AudioSample.Alchemy, FMOD.Studio.STOP_MODE.IMMEDIATE);
	}
}
