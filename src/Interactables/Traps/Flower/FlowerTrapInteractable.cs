/*
 * A flower trap driven by its Animator. It starts DISARMED, and once Activate sets the Activated
 * bool, the idle state behaviour switches it to IDLE. A character entering dangerZoneTrigger while
 * the trap is IDLE becomes the target and triggers an attack. OnAttackHit damages the target if it
 * is still inside, then waits a reload time before triggering EndReload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Interactables.Base;
using Interactables.Items;
using Interactables.Items.Base;
using UnityEngine;

namespace Interactables.Traps.Flower
{
	public class FlowerTrapInteractable : MonoBehaviour, ItemTarget
	{
		public ActiveZone dangerZoneTrigger;

		public float emptyReloadTime;
		public float reloadTime;

		public int damageAmount;

		public InteractableObject interactableObject { get; private set; }


		public enum State
		{
			DISARMED,
			IDLE,
			BUSY
		}

		private CharacterHealth _currentTarget;

		private Animator _anim;

		private State _currentState;

		public void Awake()
		{
			_anim = GetComponent<Animator>();

			dangerZoneTrigger.Subscribe(OnTargetEntered);
			dangerZoneTrigger.SubscribeExit(OnTargetExited);

			_currentState = State.DISARMED;

			interactableObject = GetComponent<InteractableObject>();
		}

		private void OnTargetEntered(GameObject go)
		{
			// Set to BUSY right away, so any further entries before the attack state begins are
			// ignored.
			if (_currentState != State.IDLE) return;

			// Null if the entering object has no CharacterHealth, which OnAttackHit treats as a
			// miss.
			_currentTarget = go.GetComponent<CharacterHealth>();

			_anim.SetTrigger("Attack");
			_currentState = State.BUSY;
		}

		private void OnTargetExited(GameObject go)
		{
			// Only the current target is cleared, so a target that leaves before the hit takes no
			// damage.
			if (go.GetComponent<CharacterHealth>() == _currentTarget)
				_currentTarget = null;
		}

		public bool CanBeAffectedBy(Item item)
		{
			// Items can act on the flower only before it has been activated.
			return _currentState == State.DISARMED;
		}

		public void OnAttackHit()
		{
			if (_currentTarget != null)
			{
				_currentTarget.ReceiveDamage(damageAmount, DamageType.PHYSICAL);
				// A hit waits reloadTime and a miss waits emptyReloadTime before EndReload.
				StartCoroutine(ReloadCor(reloadTime));
			}
			else
			{
				StartCoroutine(ReloadCor(emptyReloadTime));
			}	
		}

		public IEnumerator ReloadCor(float time)
		{
			yield return new WaitForSeconds(time);
			_anim.SetTrigger("EndReload");
		}

		public void Activate()
		{
			_anim.SetBool("Activated", true);
		}

		public void SetState(State newState)
		{
			_currentState = newState;
		}
	}
}
