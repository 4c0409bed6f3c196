/*
 * Implements a trap that starts sprung and is armed through its world use interaction. Once armed,
 * it snaps on the first character with health that enters its trigger. Arming clears activated and
 * blocks pickup. Snapping sets activated, damages the victim, scares characters within panicRadius
 * and allows pickup again. When the charges run out, the trap is made unpickable and Update plays
 * a short destruction sequence before the object is removed.
 */
using System;
using Assets.Scripts.Audio;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using Trajectory;
using UnityEngine;

namespace Interactables.Items{


[RequireComponent(typeof(BoxCollider))]
public class BearTrapItem : Item
{
    public BoxCollider trigger;
    public int damage = 1000;
    public float panicRadius = 5f;
    public bool activated;

    private Explodable _explodable;
    private Animator _anim;
    private ParticleSystem destructPs;
    private bool initDestruction;
    private bool firstStageFinish;
    private float destructionTimer;

    public override void Awake ()
    {
    	base.Awake();
        _anim = GetComponentInChildren<Animator>();
        destructPs = GetComponentInChildren<ParticleSystem>();
        destructPs.gameObject.SetActive(false);
        // Starting sprung means the world use interaction is offered and the trigger ignores
        // entrants until Reset arms the trap.
        activated = true;
        if (trigger == null)
        {
            Debug.LogError("No trigger is attached to this Trap " + gameObject.name);
            return;
        }
        

        // Charges are set only when a trigger is assigned; with no trigger, the early return
        // leaves the inherited default of -1.
        chargesLeft = 3;
        trigger.isTrigger = true;


    }

    protected override Interaction GetInventoryUseInteraction()
    {
        return null;
    }

    protected override Interaction GetInventoryUseAim()
    {
        return null;
    }

    protected override Interaction GetWorldUseInteraction()
    {
        if (activated)
        {
            // The interaction exists only while the trap is sprung. Its callback plays the pickup
            // animation for character activators and then re-arms the trap through Reset.
            return new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE, io,ResetCallback);
        }
        return null;
    }

    private void ResetCallback(GameObject activator, Interaction interaction)
    {
        CharacterBase chact = activator.GetComponent<CharacterBase>();
		if (chact != null)
		{
		    chact.animations.ShowPickupAnim();
		}
	    Reset();
    }

    void OnTriggerEnter(Collider other)
    {
        CharacterHealth char_health = other.gameObject.GetComponent<CharacterHealth>();
        if(char_health == null){
            return;
        }

        // Fires only when the trap is armed and the entering object is not currently lifted.
        if (!activated && !other.GetComponent<Liftable>().lifted)
        {
			Act(char_health);
        }
    }

    public void Reset()
    {
        _anim.SetTrigger("Activate");
        activated = false;
        MakePickable(false);
    }

    private void Act(CharacterHealth ch){

		this._anim.SetTrigger("Attack");
        activated = true;
        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Bear_Trap, gameObject);
        // Unity's integer Random.Range excludes its upper bound, so with damage 1000 a hit deals
        // between 5 and 999.
        ch.ReceiveDamage (UnityEngine.Random.Range (5, damage), DamageType.PHYSICAL,false);
        EpisodeController.instance.characters.ScareAllCharactersAroundPoint(this.transform,panicRadius,false);
        MakePickable(true);
        chargesLeft--;
	    CheckDestruction();
    }

    private void CheckDestruction()
    {
       
        if (chargesLeft > 0)
        {
			return;
        }
		
		MakePickable(false);

        initDestruction = true;
        
    }

    private void Update()
    {
        if (!initDestruction)
        {
            return;
        }
     
        destructionTimer += Time.deltaTime;
        // Runs once: after 0.2 s the animated mesh is hidden, the particle object is shown, and
        // the object is destroyed one second later. firstStageFinish stops this from repeating on
        // later frames.
        if (destructionTimer > 0.2 && !firstStageFinish)
        {
            firstStageFinish = true;
            _anim.gameObject.SetActive(false);
            destructPs.gameObject.SetActive(true);
            Destroy(gameObject, 1f);
        }
    }
}
}
