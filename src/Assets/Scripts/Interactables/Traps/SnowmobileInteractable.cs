/*
 * A snowmobile that, once used, drives in a straight line for 10 seconds. During the run it knocks
 * out characters it hits, then it destroys itself. Its trigger, headlight, particles and engine
 * sound are all off until launch. LateUpdate moves the rigidbody while enable is set. Collisions
 * arrive through the InteractableTriggerCollisionListener callbacks and land only while the
 * trigger is on. DisarmTrap halts it and removes it early.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Interactables.Base;
using Interactables.Base.Interactables;
using Interactables.Base.Interactions;
using UnityEngine;

namespace Interactables.Traps
{
	public class SnowmobileInteractable : TrapBase, InteractionSource, InteractableTriggerCollisionListener
	{
		public ParticleSystem movePS;
		public ParticleSystem collisionPS;
		public BoxCollider trigger;
		public float speed;
		private bool enable;

		private Vector3 moveDir;
		private float localSpeed;
		private float lerpTime;

		private Light headLight;

		void Awake()
		{
			base.Awake ();
			if (trigger == null) {
				Debug.LogError ("trigger isnot attached " + gameObject.name);
			}

			// Cross(forward, up) gives the body's negative right axis, so it drives sideways from
			// its facing. It is computed once here, so later turning does not change the route.
			this.moveDir = Vector3.Cross (rb.transform.forward, rb.transform.up);
			// Kept off until launch, so characters touching the idle snowmobile are not hit.
			this.trigger.enabled = false;

			this.headLight = GetComponentInChildren<Light> ();
			this.headLight.enabled = false;
		}

		void Update()
		{
		}

		public IEnumerable<Interaction> GetInteractions(CharacterBase user)
		{
			List<Interaction> result = new List<Interaction> ();
			result.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, LaunchSnowmobileHandler));
			return result;
		}

		
		void LaunchSnowmobileHandler(GameObject activator, Interaction interaction)
		{
			this.trigger.enabled = true;
			enable = true;
			StartCoroutine (Disable ());
			movePS.Play ();
			this.headLight.enabled = true;
			AppController.instance.audio.Play (gameObject, AudioBank.AudioSample.Car_Engine, false);
		}
		
		void LateUpdate(){
			if (enable) {
				// The rigidbody covers speed units per second. At speed 5, it travels about 50
				// units in the 10-second run.
				rb.MovePosition (rb.position + moveDir * Time.deltaTime * speed);
			}
		}

		private IEnumerator Disable(){
			yield return new WaitForSeconds (10f);
			enable = false;
			headLight.enabled = false;
			Destroy (gameObject);
			AppController.instance.audio.StopAllObjAudio (gameObject, false, FMOD.Studio.STOP_MODE.IMMEDIATE);
		}

		public void NotifiOnTriggerEnter(Collider other) {
			CharacterHealth health = other.gameObject.GetComponent<CharacterHealth>();
			if (health != null) {
				// 10000 non-lethal damage, with a hit sound and particles each time, so every
				// character struck is hit on its own.
				health.ReceiveNonLethalDamage (10000f);
				AppController.instance.audio.Play (gameObject, AudioBank.AudioSample.Car_Hit, false);
				this.collisionPS.Play ();
			}
		}

		public void NotifiOnTriggerExit(Collider other) {

		}

		public override void DisarmTrap()
		{			
			// Stops movement and removes the highlight and HUD before the object is destroyed.
			base.DisarmTrap ();
			this.enable = false;
			foreach (var h in GetComponentsInChildren<ItemHighlight>())
			{
				h.Disable();
			}
			io.DestroyHud ();
			Destroy (gameObject);
		}
	}	
}
