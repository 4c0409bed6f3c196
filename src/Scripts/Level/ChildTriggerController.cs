/*
 * Tracks which non-player Actors and InteractableObjects have entered this trigger. It forwards
 * player enter and exit, and boss exit, to the SubwayTrainArrivalController found on this object
 * or a parent. Actors are removed on exit, but nothing here removes entries from ioList.
 */
using System.Collections.Generic;
using Interactables.Base;
using UnityEngine;
using PigeonCoopToolkit.AllTheTags.Internal;

public class ChildTriggerController : MonoBehaviour
{
	public List<Actor> actors = new List<Actor>();

	public List<InteractableObject> ioList = new List<InteractableObject>();

	private SubwayTrainArrivalController subwayTrainArrivalController;

	private void Awake()
	{
		// GetComponentInParent searches this object first, then its parents.
		subwayTrainArrivalController = GetComponentInParent<SubwayTrainArrivalController>();
	}

	private void OnTriggerEnter(Collider other)
	{
		Actor actor = other.gameObject.GetComponent<Actor>();
		// The Contains check keeps an actor with several colliders from being added twice.
		if (actor != null && !actors.Contains(actor) && !EpisodeController.instance.characters.IsPlayer(actor.gameObject))
		{
			actors.Add(actor);
		}
		// Searched on the entering object and its children, so an object that carries an
		// InteractableObject is recorded.
		InteractableObject io = other.gameObject.GetComponentInChildren<InteractableObject>();
		if (io != null && !ioList.Contains(io))
		{
			ioList.Add(io);
		}
		if (other.gameObject.CompareTag("PlayerCharacter"))
		{
			subwayTrainArrivalController.OnPlayerEnter();
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("PlayerCharacter"))
		{
			subwayTrainArrivalController.OnPlayerExit();
		}
		if (other.gameObject.HasTag("BOSS"))
		{
			subwayTrainArrivalController.OnBossExit();
		}
		Actor actor = other.gameObject.GetComponent<Actor>();
		// Exits by objects without an Actor pass null here, which matches nothing and removes
		// nothing.
		if (actors.Contains(actor))
		{
			actors.Remove(actor);
		}
	}
}
