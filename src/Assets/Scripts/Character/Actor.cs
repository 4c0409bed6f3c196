/*
 * Coordinates a character's sub-components and health events. Init initialises every
 * sub-component, optionally applies a skin, subscribes to health events and tunes cops; Launch
 * then starts the sub-components and applies the stored activation state. Update and LateUpdate
 * drive movement, carrier, HUD and animation only after Launch has set initialized. Health
 * callbacks tear the actor down: an ordinary death leaves a liftable body, annihilation and
 * special-effect death remove the actor from the game, and regaining consciousness restarts it.
 * Reset revives the actor through the episode controller and runs Launch again.
 */
using Interactables.Base;
using PigeonCoopToolkit.AllTheTags.Internal;
using Assets.Scripts.Lib.Transport;

public class Actor : ActorBase
{
    public ActorFraction fraction;

    public const string TAG = "Actor";
    public bool activated;
    public Transport sourceTransport;
    public bool setupSkin;
    public string archetypeName;
    private bool initialized;
    public string TwitchUserID;
    public bool removedFromGame;

    private Liftable liftable;
    public ActorReactions actorReactions;

    public override void Init()
    {
        base.Init();

        // Our actor tag :-); 
        gameObject.tag = Actor.TAG;

        // Each sub-component is only initialised here; the matching Launch calls happen later in
        // Launch, so Init must run first.
        dialogs.Init();
        carrier.Init();
        animations.Init();
        health.Init();
        inventory.Init();
        specStatus.Init();
        movement.Init();
        ai.Init();
        attack.Init();
        sensor.Init();
        hud.Init();
        effects.Init();

        if (setupSkin)
        {
            // The skin is chosen by archetypeName, and only when setupSkin is set.
            animations.SetupSkin(archetypeName);
        }

        // onDeath gets two handlers, invoked in subscription order, so a death runs OnDeath and
        // then OnLoseConsiousness, which also drops carried bodies, stops AI, disables physics and
        // plays ShowDeath.
        health.onDeath += OnDeath;
        health.onDeath += OnLoseConsiousness;
        health.onLoseConiousness += OnLoseConsiousness;
        health.onRegainConiousness += OnRegainConsiousness;
        health.onAnihilate += OnAnihilate;
        health.onSpecialEffectDeath += OnSpecialEffectDeath;

        // LateUpdate reads liftable.lifted every frame, so the game object is expected to carry a
        // Liftable.
        liftable = GetComponent<Liftable>();
        actorReactions = GetComponent<ActorReactions>();

        // ActorReactions is optional; without it actorReactions stays null and is not initialised.
        if (actorReactions != null)
        {
            actorReactions.Init();
        }

        // Cops repath more often and get a faster AI tick than other fractions.
        if (fraction == ActorFraction.COP)
        {
            movement.highRepathRate = true;
            ai.IncreaseAiTick();
        }
    }

    public override void Launch()
    {
        dialogs.Launch();
        carrier.Launch();
        animations.Launch();
        health.Launch();
        inventory.Launch();
        movement.Launch();
        ai.Launch();
        attack.Launch();
        sensor.Launch();
        hud.Launch();
        effects.Launch();

        if (ai.knowsPlayer)
        {
            hud.ShowAwareEmotion();
        }

        // The inspector or caller sets activated beforehand; when it is true, Activate calls
        // ai.Launch a second time after the launch above.
        if (activated)
        {
            Activate();
        }
        else
        {
            Deactivate();
        }

        // Setting this last keeps Update and LateUpdate from touching components that have not
        // launched yet.
        initialized = true;
        Interactables.Base.InteractableObject interactable = GetComponent<Interactables.Base.InteractableObject>();
        if (interactable != null)
        {
            interactable.SetOutlineColor(1);
        }
    }

    //Вызывается эпизод контроллером для ресета актера.
    public override void Reset()
    {
        // The episode controller is told about the revival first; then the REPORTED tag is dropped
        // and the components are reset before Launch re-applies activation.
        EpisodeController.instance.characters.ProcessActorRevive(this);
        PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.RemoveTag(gameObject, "REPORTED");
        animations.Reset();
        health.Reset();
        ai.Reset();
        hud.Reset();
        Launch();
    }

    public void Stop()
    {
        ai.StopAi();
    }
    // Switching states here to reduce lag on frame time
    public void Update()
    {
        if (!initialized)
        {
            return;
        }
        // Movement is updated before the carrier each frame.
        movement.UpdateState();
        carrier.UpdateState();
    }

    public void LateUpdate()
    {
        if (!initialized)
        {
            return;
        }
        hud.UpdateState();
        // The animation state is built each frame from movement speed, the run flag, facing, dead
        // and unconscious states, carrying, and whether this actor is lifted.
        animations.UpdateState(movement.currentSpeed, movement.run, transform.forward, health.IsDead(), health.IsUnconcious(), carrier.IsCarrying(), liftable.lifted);
    }

    void OnDeath(CharacterHealth owner)
    {
        actor.animations.censureEffect.SetActive(false);
        // Releases the AI's current location node and the LOCKED tag on any body it was handling,
        // so other characters can use them.
        ai.UnlockCurrentLocationNode();
        ClearLockedCharacters();

        AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.NPC_Damage);

        AllTheTags.RemoveTag(gameObject, "SUSPECT");
        ai.StopAi();
        ai.DisableAiComponent();

        movement.DeactivatePhysics();
        carrier.ForceDrop();

        // The boss death animation is picked by tag priority: EXPLODED, then THROATCUT, then
        // KNOCKOUT, then normal. For example, a boss tagged both THROATCUT and KNOCKOUT plays
        // DeathThroat. The matched tag is removed.
        if (AllTheTags.HasTag(gameObject, "BOSS"))
        {
            if (AllTheTags.HasTag(gameObject, "EXPLODED"))
            {
                animations.ShowBossDeath(CharacterBossAnimatorBehaviour.BossDeathTypeE.DeathExplode);
                AllTheTags.RemoveTag(gameObject, "EXPLODED");
            }
            else if (AllTheTags.HasTag(gameObject, "THROATCUT"))
            {
                animations.ShowBossDeath(CharacterBossAnimatorBehaviour.BossDeathTypeE.DeathThroat);
                AllTheTags.RemoveTag(gameObject, "THROATCUT");
            }
            else if (AllTheTags.HasTag(gameObject, "KNOCKOUT"))
            {
                animations.ShowBossDeath(CharacterBossAnimatorBehaviour.BossDeathTypeE.KnockOut);
                AllTheTags.RemoveTag(gameObject, "KNOCKOUT");
            }
            else
            {
                animations.ShowBossDeath(CharacterBossAnimatorBehaviour.BossDeathTypeE.DeathNormal);
            }
        }

        //И сразу же говорим что его можно ложить на стул. Ибо нех.
        GetComponent<Liftable>().ForceCarrierToDrop();
        GetComponent<Liftable>().liftable = true;

        effects.RemoveAllEffects();

        hud.ResetAll();

        hud.DisableSightLine();

        animations.SetHighlightType(CharacterAnimations.HighlightType.NONE);

        // The episode controller learns of the death after the visual and HUD cleanup and before
        // the inventory is dropped.
        EpisodeController.instance.characters.ProcessActorDeath(this);

        inventory.DropAllItems();

        // Only actors tagged POLICE publish the body-counted message.
        if (AllTheTags.HasTag(gameObject, "POLICE"))
        {
            // sent police body counted msg
            Messenger.episode.Publish(new PoliceBodyCountedMessage(this));
        }

    }

    void OnAnihilate(CharacterHealth owner)
    {
        //unlift it so it can destroy itself and tell its carrier that it can destroy too.
        Liftable liftable = GetComponent<Liftable>();
        if (liftable != null)
        {
            liftable.ForceCarrierToDrop();
        }

        // Annihilation differs from a normal death: the UI is destroyed, a death message is
        // published and the actor is removed from the game instead of leaving a body.
        ai.UnlockCurrentLocationNode();

        AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Body_Splash);

        ClearLockedCharacters();
        carrier.ForceDrop();
        effects.RemoveAllEffects();
        hud.ResetAll();
        hud.DisableSightLine();
        hud.DestroyUi();

        // The message is published before RemoveFromGame so that listeners still see the actor
        // registered.
        Messenger.episode.Publish(new ActorDeathMessage(actor));

        EpisodeController.instance.characters.RemoveFromGame(this);
    }

    /// <summary>
    /// Same teardown as OnAnihilate but without the sound, and the visuals are detached first.
    /// </summary>
    void OnSpecialEffectDeath(CharacterHealth owner)
    {
        Liftable liftable = GetComponent<Liftable>();
        if (liftable != null)
        {
            liftable.ForceCarrierToDrop();
        }
        ai.UnlockCurrentLocationNode();
        ClearLockedCharacters();
        carrier.ForceDrop();
        effects.RemoveAllEffects();
        hud.ResetAll();
        hud.DisableSightLine();
        hud.DestroyUi();

        // Unparenting takes the visual part out of the actor's hierarchy before the actor is
        // removed from the game.
        animations.visuals.parent = null;

        Messenger.episode.Publish(new ActorDeathMessage(actor));

        EpisodeController.instance.characters.RemoveFromGame(this);
    }

    void OnLoseConsiousness(CharacterHealth owner)
    {
        carrier.ForceDrop();
        ai.UnlockCurrentLocationNode();
        ai.StopAi();
        movement.DeactivatePhysics();
        hud.ResetAll();
        animations.ShowDeath();
    }


    void OnRegainConsiousness(CharacterHealth owner)
    {
        UnityEngine.Debug.Log("Actor::OnRegainConsiousness");
        Liftable liftable = GetComponent<Liftable>();
        // If the actor wakes up while being carried, the carrier is forced to drop it and the AI
        // treats that carrier as an attacker.
        if (liftable != null && liftable.ownerCarrier)
        {
            liftable.ownerCarrier.ForceDrop();
            ai.SendAttackedEvent(liftable.ownerCarrier);
        }
        ai.StartAi();
        movement.ActivatePhysics();

        if (ai.knowsPlayer)
        {
            hud.ShowAwareEmotion();
        }

        ActorAi actorAi = GetComponent<ActorAi>();
        // Without needPanic, the attacker stored on the blackboard is cleared, so the AI does not
        // carry an old attacker forward.
        if (owner.needPanic)
        {
            UnityEngine.Debug.Log("****   needPanic    ***");
        }
        else
        {
            Extensions.BlackboardHelper.SetValue<object>(ai.owner.blackboard, "attackerCharacter", null);
        }
    }

    private void ClearLockedCharacters()
    {
        if (ai == null)
        {
            return;
        }

        // Returns quietly when there is no AI, no currentBody variable or no body in it; otherwise
        // only that body's LOCKED tag is removed.
        NodeCanvas.Framework.Variable<CharacterBase> targetCharacter = ai.owner.blackboard.GetVariable<CharacterBase>("currentBody");
        if (targetCharacter == null)
        {
            return;
        }

        if (targetCharacter.value != null)
        {
            AllTheTags.RemoveTag(targetCharacter.value.gameObject, "LOCKED");
        }
    }

    private void ClearReportedTagOnBody()
    {
        // Removes REPORTED from the body stored under deadBody on the AI blackboard, if there is
        // one.
        var deadBody = ai.owner.blackboard.GetValue<CharacterBase>("deadBody");
        if (deadBody == null)
        {
            return;
        }

        AllTheTags.RemoveTag(deadBody.gameObject, "REPORTED");
    }

    /// <summary>
    /// Cleans up the location node and HUD without calling RemoveFromGame or publishing messages.
    /// </summary>
    public void OnRemoveFromGame()
    {
        ai.UnlockCurrentLocationNode();
        hud.ResetAll();
        hud.DisableSightLine();
        hud.DestroyUi();
    }

    public void Activate()
    {
        // Activate and Deactivate keep the activated flag in step with visibility, physics and AI,
        // so a later Launch or Reset restores the same state.
        activated = true;

        animations.ShowVisualPart();
        movement.ActivatePhysics();
        ai.Launch();
    }

    public void Deactivate()
    {
        activated = false;

        ai.StopAi();

        animations.HideVisualPart();
        movement.DeactivatePhysics();
    }
}
