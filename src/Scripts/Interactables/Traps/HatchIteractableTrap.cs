/*
 * Offers a single use interaction that plays the hatch's open animation, shows the disabled-switch
 * renderer, plays a sound and marks the trap used through TrapBase.
 */
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Traps;
using UnityEngine;
using static Assets.Scripts.Audio.AudioBank;
using Ui;
using Light = UnityEngine.Light;

namespace Interactables.Traps
{
public class HatchIteractableTrap : TrapBase, InteractionSource {

	public Animator anim;
	public Renderer enabledFwitch;
	public Renderer disabledSwitch;
	public override void Awake()
	{
		base.Awake();
		// Replaces any inspector value with this object's own Renderer.
		enabledFwitch = gameObject.GetComponent<Renderer>();
	}

	public IEnumerable<Interaction> GetInteractions(CharacterBase user)
	{
		// Once used, no interaction is offered.
		if (isUsed)
			return new List<Interaction>();

		var result = new List<Interaction>();
		result.Add(new GenericInteraction(
			contextHelpDLString.Value,
			InteractionType.USE,
			io,
			OpenHatch
		));
		return result;
	}

	void OpenHatch(GameObject activator, Interaction interaction)
    {
    	anim.SetBool("open",true);
        disabledSwitch.enabled = true;
    	AppController.instance.audio.Play(gameObject, AudioSample.HatchOpen);
	    SetUsed(activator);
    }
}
}
