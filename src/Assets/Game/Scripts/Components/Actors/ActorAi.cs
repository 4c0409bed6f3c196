/*
 * Runs an actor's AI loop each frame. Update lets a shock expire first, then, if AI is enabled,
 * advances three timers: a sensor timer that fires any queued panic and onSensorCheck, a condition
 * timer that fires onConditionsCheck and the actor's reaction check, and a jittered tick timer
 * that calls onAiUpdate. Init must run before StartAi, because it caches the FSMOwner and its
 * starting behaviour as the default. Behaviour changes go through SetNewBehavior, which a lock can
 * block; with reset on, the default FSM is restored when the temporary one finishes.
 */
using System;
using PigeonCoopToolkit.AllTheTags.Internal;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using Pathfinding;
using PigeonCoopToolkit.AllTheTags;
using Rewired;
using TinyMessenger;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections;

public class ActorAi : ActorBase
{
    /// <summary>
    /// When true, the sensor and condition checks return early, and SendPanicEvent fires panic at
    /// once instead of queuing it; Shock sets it and the shock timeout clears it.
    /// </summary>
    public bool sensorInactive;
    public bool knowsPlayer;
    public bool sawSuspectAction;
    public bool readyToFight;

    /// <summary>
    /// Called once per AI tick; StartAi points it at the graph owner's UpdateBehaviour only when
    /// graphOwnerAutoUpdate is off.
    /// </summary>
    public Action onAiUpdate;

    /// <summary>
    /// Range limits these cooldowns to 0–60 in the inspector; no code in this class reads them.
    /// </summary>
    [Range(0, 60)]
    public float danceCooldown;
    [Range(0, 60)]
    public float drinkCooldown;
    [Range(0, 60)]
    public float eatCooldown;
    [Range(0, 60)]
    public float smokeCooldown;
    [Range(0, 60)]
    public float toiletCooldown;
    [Range(0, 60)]
    public float restCooldown;
    [Range(0, 60)]
    public float idleCooldown;
    [Range(0, 60)]
    public float loveCooldown;

    public bool aiEnabled;
    /// <summary>
    /// Set by a non-immediate SendPanicEvent and consumed at the next sensor check, so a deferred
    /// panic waits up to about one sensorCheckDelay.
    /// </summary>
    private bool scheduledPanic;
    public FSMOwner owner;
    public Actor interlocutor;
    public FSM defaultBehavior;

    private TinyMessageSubscriptionToken taskSubscriptionToken;

    public delegate void CustomEventAttackCheck(CharacterBase attacker);
    public delegate void CustomEventCheck();

    public CustomEventCheck onSensorCheck;
    public CustomEventCheck onConditionsCheck;
    public CustomEventCheck onPanicCheck;
    public CustomEventAttackCheck onAttackCheck;

    private float sensorCheckTimer;

    private float conditionCheckTimer;

    private float aiTicTimer;

    /// <summary>
    /// Makes SetNewBehavior a no-op; cleared when a reset-enabled behaviour finishes and the
    /// default is restored.
    /// </summary>
    private bool behaviorLocked;
    private bool shiftedUnderAttack;
    private bool isAiTickUpdate;

    /// <summary>
    /// Holds the attacker only if it has the PLAYER tag, so RespondAtack can replay it later.
    /// </summary>
    private CharacterBase attackerCash;

    private float defaultAiTick;
    /// <summary>
    /// Seconds between AI ticks; IncreaseAiTick drops it to 0.05 and RestoreDefaultAiTick returns
    /// it to the config value.
    /// </summary>
    private float currentAiTick;

    public bool isEnabledComponent = true;
    private float shockTimer;
    private bool isShoked;

    public Vector3 sourceDir = new Vector3();


    // ------------------------------------------------
    public override void Init()
    {
        base.Init();

        owner = gameObject.GetComponent<FSMOwner>();
        defaultBehavior = owner.behaviour;

        // Starting the timer at a random 0–0.1 s staggers the first sensor checks of actors
        // created together.
        sensorCheckTimer = Random.Range(0f, 1f) / 10f;

        defaultAiTick = Game.context.config.characters.aiTickDelay;
        currentAiTick = defaultAiTick;
    }

   
    public override void Launch()
    {
        StartAi();
    }

    IEnumerator StartAiTicks()
    {
        // A random 0 to aiTickDelay wait spreads the ticks of actors started on the same frame.
        yield return new WaitForSeconds(Random.Range(0f, Game.context.config.characters.aiTickDelay));
        isAiTickUpdate = true;
    }

    private void AiTikcUpdate()
    {
        if (!isAiTickUpdate) return;

        // The timer advances at 0.5–1.5× real time and must exceed currentAiTick, so with a 0.2 s
        // tick the calls come at irregular intervals of roughly 0.2 s.
        if (aiTicTimer <= currentAiTick)
        {
            aiTicTimer += Time.deltaTime * Random.Range(0.5f, 1.5f);
        }
        else
        {
            if (onAiUpdate != null)
            {
                onAiUpdate();
            }

            aiTicTimer = 0f;
        }
    }

    public override void Reset()
    {
        StartAi();
    }

    public void StartAi()
    {
        if (!isEnabledComponent) return;
        if(health.IsDead()) return;

        if (!Game.context.config.characters.graphOwnerAutoUpdate)
        {
            onAiUpdate = GetComponent<GraphOwner>().UpdateBehaviour;
            StartCoroutine(StartAiTicks());
        }

        // The graph is started only if it is inactive, not running or paused, so StartAi on a
        // running actor leaves its graph alone.
        if (!owner.isActiveAndEnabled || !owner.isRunning || owner.isPaused)
        {
            owner.StartBehaviour();
        }

        aiEnabled = true;

        // fix player call situation
        if (actor.ai.sawSuspectAction && actor.ai.knowsPlayer)
        {
            // Only knowsPlayer is cleared; sawSuspectAction stays set.
            actor.ai.knowsPlayer = false;
        }
    }

    public void StopAi()
    {
        isAiTickUpdate = false;

        // fix player call situation
        if (actor.ai.sawSuspectAction && actor.ai.knowsPlayer)
        {
            actor.ai.knowsPlayer = false;
        }

        // This also cancels a pending StartAiTicks, so ticks can't be re-enabled after the stop.
        StopAllCoroutines();
        owner.StopBehaviour();
        aiEnabled = false;
    }


    public void UnlockCurrentLocationNode()
    {
        LocationNode targetNode = owner.blackboard.GetValue<LocationNode>("targetLocationNode");

        if (targetNode != null)
        {
            targetNode.Unlock();
        }
    }

    public void RespondAtack()
    {
        // SendAttackedEvent clears attackerCash after handlers run, so a player attacker is kept
        // only if no onAttackCheck handler was set at the time.
        if (attackerCash == null) return;

        Debug.Log("RespondAtack");

        if (onAttackCheck != null)
        {
            onAttackCheck(attackerCash);
        }
    }

    public void SendAttackedEvent(CharacterBase attacker)
    {
        if (attacker == null) return;


        if (AllTheTags.HasTag(attacker.gameObject, "PLAYER"))
        {
            attackerCash = attacker;
        }
        else
        {
            attackerCash = null;
        }


        if (onAttackCheck != null)
        {
            onAttackCheck(attacker);
            attackerCash = null;
        }
    }

    public Vector3 GetSourceDir()
    {
        return sourceDir;
    }

    /// <summary>
    /// The default source is the zero vector. Panic fires now if sensors are inactive or
    /// immediately is true; otherwise it waits for the next sensor check.
    /// </summary>
    public void SendPanicEvent(bool immediately = false, Vector3 source = new Vector3())
    {
        sourceDir = source;

        if (sensorInactive)
        {
            TriggerPanic();

            Messenger.episode.Publish(new ActorPanicReactionMessage(actor));

        }
        else if (immediately)
        {
            TriggerPanic();

            Messenger.episode.Publish(new ActorPanicReactionMessage(actor));

        }
        else
        {
            scheduledPanic = true;
        }
    }


    public void StopCurrentBehavior()
    {
        owner.StopBehaviour();
        movement.Stop();
    }

    /// <summary>
    /// Temp public method for task and events needs
    /// </summary>
    public void SetNewBehavior(FSM behavior, bool reset, bool locked)
    {
        // The lock is assigned after the call, so passing locked=false to an already locked actor
        // unlocks it without switching behaviour.
        SetNewBehavior(behavior, reset);
        behaviorLocked = locked;
    }

    public void ResetBehavior()
    {
        owner.StopBehaviour();
        owner.SwitchBehaviour(defaultBehavior);
    }

    public void SetNewBehavior(FSM behavior, bool reset = true)
    {
        if (behaviorLocked) return;

        owner.StopBehaviour();
        // NodeCanvas runs this callback when the new graph finishes; with reset, the actor returns
        // to defaultBehavior and the lock is released.
        owner.SwitchBehaviour(behavior, delegate (bool b) {
            if (reset)
            {
                owner.SwitchBehaviour(defaultBehavior);
                behaviorLocked = false;
            }
        });
    }

    public void SetDefaultBehavior(FSM newDefaultBehavior)
    {
        defaultBehavior = newDefaultBehavior;
    }

    public void SetDefaultBehavior(FSM newDefaultBehavior, bool setImmediately)
    {
        defaultBehavior = newDefaultBehavior;

        if (setImmediately)
        {
            // reset is false here, so the new default does not switch back to itself when it
            // finishes.
            SetNewBehavior(defaultBehavior, false);
        }
    }


    /// <summary>
    /// A 30-second stun: the behaviour is paused, coroutines (including a pending tick start) are
    /// cancelled, and Update skips all AI timers.
    /// </summary>
    public void Shock()
    {
        sensorInactive = true;
        isShoked = true;
        shockTimer = 30;
        aiEnabled = false;
        owner.PauseBehaviour();
        StopAllCoroutines();
        actor.movement.Stop();
    }

    void UpdateShockEventCheck()
    {
        if (isShoked)
        {
            // Update calls this before its aiEnabled check, so the countdown runs even though
            // Shock disabled the AI.
            shockTimer -= Time.deltaTime * 1f;

            if(shockTimer <= 0)
            {
                isShoked = false;
                sensorInactive = false;
                aiEnabled = true;
                owner.StartBehaviour();
            }
        }
    }

    void UpdateSensorCheck()
    {
        if (sensorInactive) return;

        if (sensorCheckTimer <= Game.context.config.characters.sensorCheckDelay)
        {
            sensorCheckTimer += Time.deltaTime;
        }
        else
        {

            // A queued panic is handled before the regular sensor callback within the same check.
            if (scheduledPanic)
            {
                TriggerPanic();

                Messenger.episode.Publish(new ActorPanicReactionMessage(actor));
                scheduledPanic = false;
            }

            if (onSensorCheck != null)
            {
                onSensorCheck();
            }

            sensorCheckTimer = 0;
        }
    }

    void UpdateConditionCheck()
    {
        if (sensorInactive) return;

        if (conditionCheckTimer <= Game.context.config.characters.conditionCheckDelay)
        {
            conditionCheckTimer += Time.deltaTime * Random.Range(0.5f, 1.5f);
        }
        else
        {
            if (onConditionsCheck != null)
            {
                onConditionsCheck();
            }

            if (actor.actorReactions != null)
            {
                actor.actorReactions.CheckCondition();
            }

            conditionCheckTimer = 0;
        }
    }

    void Update()
    {
        UpdateShockEventCheck();

        if (!aiEnabled) return;

        UpdateSensorCheck();
        UpdateConditionCheck();
        AiTikcUpdate();
    }

    /// <summary>
    /// Only StartAi reads this flag, so disabling it does not stop an AI that is already running.
    /// </summary>
    public void DisableAiComponent()
    {
        isEnabledComponent = false;
    }

    public void EnableAiComponent()
    {
        isEnabledComponent = true;
    }

    private void TriggerPanic()
    {
        if (onPanicCheck != null)
        {
            onPanicCheck();
        }
    }

    public void IncreaseAiTick()
    {
        currentAiTick = 0.05f;
    }

    public void RestoreDefaultAiTick()
    {
        currentAiTick = defaultAiTick;
    }
}
