/*
 * Runs one-off reactions (dead body spotted, panic, sickness) as tasks on a private TaskManager
 * bound to this actor. Panic and sickness arrive as flags that Update consumes; dead bodies are
 * polled from the sensor every frame. currentReaction ranks them: a dead body overrides anything,
 * panic is ignored only during a dead-body reaction, and sickness starts only when no reaction is
 * active. Each started reaction adds a behaviour reset to onFinishReaction, which runs when
 * FinishReaction is called. Nothing runs before Init.
 */
using UnityEngine;
using DG.Tweening;
using NodeCanvas.Framework;
using NodeCanvas.Framework.Internal;
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags.Internal;

public class ActorReactions : MonoBehaviour
{
    public bool searchBodies = true;
    public bool canBeSick = true;
    public bool canPanic = true;

    private bool isInit;

    private bool isPanic;
    private bool isSick;

    private ActorReactionE currentReaction;

    public enum ActorReactionE
    {
        None,
        RespondToEffect,
        Panic,
        DeadBodySpotted
    }

    private Actor actor;

    private CharacterBase deadBody;

    private Blackboard blackboard;

    private TaskManager taskManager;

    public delegate void OnFinishReaction();

    private ActorReactions.OnFinishReaction onFinishReaction;

    // -------------------------------------
    private void Awake()
    {
        actor = GetComponent<Actor>();
        blackboard = GetComponent<Blackboard>();

        // Created in Awake, so tasks can be added before Init.
        taskManager = new TaskManager();
        taskManager.AddExecutant(actor);
    }

    public void Init()
    {
        isInit = true;
    }

    public void FinishReaction()
    {
        Debug.Log("FinishReaction");

        currentReaction = ActorReactionE.None;

        if (onFinishReaction != null)
        {
            onFinishReaction();
        }
    }

    public void SendPanicReaction()
    {
        isPanic = true;
    }

    public void CheckCondition()
    {
        CheckSickConditionInternal();
    }

    void Update()
    {
        if (!isInit) return;

        CheckDeadBody();
        CheckPanicReaction();
        CheckSickReaction();
    }

    void CheckSickReaction()
    {
        if (!isSick || !canBeSick) return;

        // The flag is consumed even when another reaction blocks it, so sickness returns only when
        // CheckCondition finds the SICK tag again.
        isSick = false;

        if (currentReaction != ActorReactionE.None) return;

        currentReaction = ActorReactionE.RespondToEffect;

        actor.ai.interlocutor = null;

        taskManager.AddTask(new ProcessSickReactionTask());
        onFinishReaction += delegate { actor.ai.ResetBehavior(); };
    }

    void CheckDeadBody()
    {
        if(!searchBodies) return;

        deadBody = actor.sensor.ProcessDeadBodyDiscovery();

        if (deadBody != null) 
        {
            ProcessDeadBodyDiscovery();
        }
    }

    void ProcessDeadBodyDiscovery()
    {
        currentReaction = ActorReactionE.DeadBodySpotted;

        actor.ai.interlocutor = null;

        if (AllTheTags.HasTag(actor.gameObject, "MALE"))
        {
            AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Male_Shocked, actor.transform.position);   
        }
        else
        {
            AppController.instance.audio.PlayOneShot(Assets.Scripts.Audio.AudioBank.AudioSample.Female_Shocked, actor.transform.position);
        }

        

        taskManager.AddTask(new ProcessDeadBodyDiscoveryTask(deadBody));
        onFinishReaction += delegate { actor.ai.ResetBehavior(); };

        deadBody = null;
    }

    void CheckPanicReaction()
    {
        if (!isPanic || !canPanic) return;

        isPanic = false;

        // Relies on enum order: only DeadBodySpotted, the highest value, blocks panic.
        if (currentReaction >= ActorReactionE.DeadBodySpotted) return;

        currentReaction = ActorReactionE.Panic;

        actor.ai.interlocutor = null;

        taskManager.AddTask(new ProcessPanicEventTask());
        onFinishReaction += delegate { actor.ai.ResetBehavior(); };
    }

    void CheckSickConditionInternal()
    {
        if (AllTheTags.HasTag(actor.gameObject, "SICK"))
        {
            isSick = true;
        }
    }
}
