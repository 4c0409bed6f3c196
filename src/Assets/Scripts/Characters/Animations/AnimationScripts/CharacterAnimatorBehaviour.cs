/*
 * Pushes per-state permission flags onto a character when an animator state is entered. Init must
 * first be given a GameObject so the behaviour can find the lift, move, attack, inventory and
 * player-action components on it or its parents. OnStateEnter then writes the inspector-set flags
 * into each component that was found and skips any that is missing.
 */
using UnityEngine;

public class CharacterAnimatorBehaviour : StateMachineBehaviour
{
    public bool canMove;
    public bool canBeLifted;
    public bool canAttack;
    public bool canUseItems;
    public bool canUseSkill;
    public bool canUseInteractables;

    private Liftable _liftable;
    private Moveable _movable;
    private ActorAttack _actorAttack;
    private CharacterInventory _inventory;
    private PlayerCharacterActions _actions;


    /// <summary>
    /// Each lookup uses GetComponentInParent, which checks the object itself before its ancestors.
    /// Any component not found stays null.
    /// </summary>
    public void Init(GameObject gameobject)
    {
        _liftable = gameobject.GetComponentInParent<Liftable>();
        _movable = gameobject.GetComponentInParent(typeof(Moveable)) as Moveable;
        _actorAttack = gameobject.GetComponentInParent(typeof(ActorAttack)) as ActorAttack;
        _inventory = gameobject.GetComponentInParent(typeof(CharacterInventory)) as CharacterInventory;
        _actions = gameobject.GetComponentInParent(typeof(PlayerCharacterActions)) as PlayerCharacterActions;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_liftable != null)
        {
            _liftable.liftable = canBeLifted;
        }

        if (_movable != null)
        {
            _movable.SetMovementAllowed(canMove);
        }

        if (_actorAttack != null)
        {
            _actorAttack.SetAttackAllowed(canAttack);
        }

        if (_inventory != null)
        {
            _inventory.SetCanUse(canUseItems);
        }

        if (_actions != null)
        {
            _actions.canUseSkill = canUseSkill;
            _actions.canUseInteractables = canUseInteractables;
        }
    }

}
