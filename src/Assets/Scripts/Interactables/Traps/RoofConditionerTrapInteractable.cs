/*
 * A ventilator trap that kills one victim on use, switches to bloodied models and slows its blades
 * for a while. Awake starts a coroutine that spins whichever blade object is current.
 * GetInteractions stores the asking character in currentUser, and GetOutlinedCharacter and Act
 * later read it, so a USE must come through GetInteractions first. Act picks the victim: one near
 * the user, or else the character the user is carrying. Update then eases the blade speed down and
 * back up.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Game.AchievementController;
using Interactables.Base;
using Interactables.Base.Interactables;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using Pathfinding;
using Ui;
using UnityEngine;

namespace Interactables.Traps
{
	public class RoofConditionerTrapInteractable : TrapBase, InteractionSource
	{
		public BoxCollider trigger; 
		public GameObject ventilatorBase;
		public GameObject ventilatorBaseBlood;

		public GameObject lopasti;
		public GameObject lopasti_blood;

		/// <summary>
		/// The blade object the coroutine spins; it starts as lopasti and becomes lopasti_blood
		/// after a kill.
		/// </summary>
		private GameObject currentLopasti;

		private int damage = 500;
		/// <summary>
		/// Blade speed in degrees per second. It rests at 300 and dips to 50 after a kill.
		/// </summary>
		private float speed = 300;

		private bool pushVictim;

		private CharacterBase currentUser;

		private string iNeedVictim = "I need a victim";
		private DynamicLocalizedString iNeedVictimDLString;

		private bool slowDowd;

		public void Awake ()
		{
			base.Awake ();
			if (trigger == null) {
				Debug.LogWarning ("No trigger is attached to this Trap " + gameObject.name);
			}
			trigger.isTrigger = true;
			ventilatorBaseBlood.SetActive (false);
			currentLopasti = lopasti;
			iNeedVictimDLString = new DynamicLocalizedString (iNeedVictim, LocalizationStrings.Category_Interactable);
			// Runs for the object's whole life. Act only swaps currentLopasti, so the same
			// coroutine then spins the bloodied blades.
			StartCoroutine (RotateLopasti ());
		}

		public IEnumerable<Interaction> GetInteractions (CharacterBase user)
		{
			this.currentUser = user;

			List<Interaction> result = new List<Interaction> ();
			result.Add (new GenericInteraction (contextHelpDLString.Value, InteractionType.USE, io, PushVictimCallback));

			return result;
		}

		public IEnumerator RotateLopasti ()
		{
			while (true) {
				yield return new WaitForEndOfFrame ();
				// At speed 300 and 60 frames per second, each frame turns the blades about 5
				// degrees around world up.
				currentLopasti.transform.Rotate (Vector3.up * Time.deltaTime * speed, Space.World);
			}
		}

		void PushVictimCallback (GameObject activator, Interaction interaction)
		{
			pushVictim = true;
			var victim = GetOutlinedCharacter ();
			Act (victim);
			pushVictim = false;
		}

		public CharacterBase GetOutlinedCharacter ()
		{
			// Takes the first character within 10 units of the trap that is still active and
			// stands within 3 units of the user. Search order decides any tie.
			IEnumerable<CharacterBase> victims = EpisodeController.instance.characters.GetAllCharactersInRadius (transform, 10f);
			foreach (var victim in victims) {
				if (victim.interactable != null && victim.interactable.isActive && Vector3.Distance (currentUser.cashedTransform.position, victim.cashedTransform.position) < 3f) {
					return victim;
				}
			}
			return null;
		}

		private void Act (CharacterBase ch)
		{
			// A carried victim is used only when nobody stands near the user. It is dropped first
			// and then annihilated.
			if (ch == null && currentUser.carrier.IsCarrying ()) {
				Liftable lift = currentUser.carrier.CurrentLiftable;
				if (lift == null) {
					return;
				}
				ch = lift.characterHealth;
				currentUser.carrier.Drop ();
				lift.characterHealth.Anihilate (true);
			} else if (ch != null) {
				ch.health.ReceiveDamage (damage, DamageType.PHYSICAL);
				ch.health.Anihilate (true);
			} else {
				currentUser.hud.Say (iNeedVictimDLString.Value);
				return;
			}
			ventilatorBase.SetActive (false);
			ventilatorBaseBlood.SetActive (true);
			currentLopasti = lopasti_blood;
			slowDowd = true;
		}

		void Update ()
		{
			pushVictim = false;
			// After a kill, speed falls 10 per frame, from 300 to 50 in 25 frames. When it reaches
			// 50 the flag clears, and it climbs 5 per frame, taking 50 frames to get back to 300.
			if (slowDowd && speed > 50) {
				speed -= 10;
			} else {
				slowDowd = false;
			}

			if (!slowDowd && speed < 300) {
				speed += 5;
			}
		}
	}
}
