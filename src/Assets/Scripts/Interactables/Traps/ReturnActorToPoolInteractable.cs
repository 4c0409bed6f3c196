/*
 * Offers non-player characters a USE interaction that hands them back to SubwayActorPool. The
 * actor's current behaviour is stopped first. BOSS-tagged actors go through the boss return path,
 * other actors are returned individually, and the interactable is then unlocked.
 * ReturnActorFromTrain starts the same sequence directly.
 */
using System.Collections;
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Traps;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

public class ReturnActorToPoolInteractable : TrapBase, InteractionSource{
	public IEnumerable<Interaction> GetInteractions(CharacterBase user) {
		// Players get null rather than an empty list.
		if(EpisodeController.instance.characters.IsPlayer(user.gameObject)) return null;

		List<Interaction> interactions = new List<Interaction>();

		interactions.Add(new GenericInteraction(
			contextHelpDLString.Value,
			Interactables.Base.Interactions.InteractionType.USE,
			io,
			ReturnActor
		));

		
		return interactions;
	}

	private void ReturnActor(GameObject activator, Interactables.Base.Interactions.Interaction interaction){
		StartCoroutine(Teleport(activator));
	}

	private IEnumerator Teleport(GameObject activator){
		Debug.Log(activator.name);
		Actor actor = activator.GetComponent<Actor>();
		ActorAi ai = actor.gameObject.GetComponent<ActorAi>();
		
		ai.StopCurrentBehavior();

		if(AllTheTags.HasTag(activator, "BOSS")){
			SubwayActorPool.Instance.ReturnBossActor();
		}
		else{
			SubwayActorPool.Instance.ReturnActor(actor);
		}

		SetLocked(false);

		yield return new WaitForSeconds(2);

		// Stopping again after two seconds also ends any behaviour begun during the wait.
		ai.StopCurrentBehavior();
	}

	public void SetLocked(bool state){
		InteractableObject io = this.GetComponent<InteractableObject>();
		// Unity's bool conversion treats a missing or destroyed component as false.
		if(io){
			io.isLocked = state;
		}
	}

	public void ReturnActorFromTrain(GameObject activator){
		if(activator != null){
			StartCoroutine(Teleport(activator));
		}
	}
}
