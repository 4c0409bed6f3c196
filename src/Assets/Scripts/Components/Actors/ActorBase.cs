/*
 * Abstract base for actor components. RequireComponent makes Unity add the five actor components,
 * and Init caches references to them so subclasses can reach their siblings after calling
 * base.Init.
 */
using UnityEngine;

[RequireComponent(typeof(Actor))]
[RequireComponent(typeof(ActorMovement))]
[RequireComponent(typeof(ActorAi))]
[RequireComponent(typeof(ActorAttack))]
[RequireComponent(typeof(ActorSensor))]
public abstract class ActorBase : CharacterBase {

    [HideInInspector]
    public Actor actor;
    [HideInInspector]
    public ActorMovement movement;
    [HideInInspector]
    public ActorAi ai;
    [HideInInspector]
    public ActorAttack attack;
    [HideInInspector]
    public ActorSensor sensor;

    public override void Init()
    {
        base.Init();
        actor = GetComponent<Actor>();
        movement = GetComponent<ActorMovement>();
        ai = GetComponent<ActorAi>();
        attack = GetComponent<ActorAttack>();
        sensor = GetComponent<ActorSensor>();
    }
}
