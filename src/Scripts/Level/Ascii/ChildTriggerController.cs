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
		subwayTrainArrivalController = GetComponentInParent<SubwayTrainArrivalController>();
	}

	private void OnTriggerEnter(Collider other)
	{
		Actor component = other.gameObject.GetComponent<Actor>();
		if (component != null && !actors.Contains(component) && !EpisodeController.instance.characters.IsPlayer(component.gameObject))
		{
			actors.Add(component);
		}
		InteractableObject componentInChildren = other.gameObject.GetComponentInChildren<InteractableObject>();
		if (componentInChildren != null && !ioList.Contains(componentInChildren))
		{
			ioList.Add(componentInChildren);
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
		Actor component = other.gameObject.GetComponent<Actor>();
		if (actors.Contains(component))
		{
			actors.Remove(component);
		}
	}
}
