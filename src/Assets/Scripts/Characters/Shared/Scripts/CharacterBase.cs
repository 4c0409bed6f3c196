/*
 * Base for the character components. The RequireComponent attributes make Unity add every listed
 * component alongside it, and Init caches references to them so each component can reach its
 * siblings. Init also sets up a raycasting point child and makes sure a CharacterSpecialStatus
 * exists. Launch and Reset are empty hooks for subclasses to override.
 */
using UnityEngine;
using Assets.Scripts.Characters.Shared;
using Interactables.Base;

[RequireComponent(typeof(CharacterDialogs))]
[RequireComponent(typeof(CharacterCarrier))]
[RequireComponent(typeof(CharacterAnimations))]
[RequireComponent(typeof(CharacterHealth))]
[RequireComponent(typeof(CharacterInventory))]
[RequireComponent(typeof(CharacterHud))]
[RequireComponent(typeof(CharacterEffects))]
[RequireComponent 
    (typeof(CharacterSpecialStatus))]
public abstract class CharacterBase : MonoBehaviour
{
    [HideInInspector]
    public CharacterDialogs dialogs;
    [HideInInspector]
    public CharacterCarrier carrier;
    [HideInInspector]
    public CharacterAnimations animations;
    [HideInInspector]
    public CharacterHealth health;
    [HideInInspector]
    public CharacterInventory inventory;
    [HideInInspector]
    public CharacterHud hud;
    [HideInInspector]
    public CharacterEffects effects;
    [HideInInspector]
    public CharacterSpecialStatus specStatus;
    [HideInInspector]
    public InteractableObject interactable;
    [HideInInspector]
    public Transform raycastingPoint;
    public Transform cashedTransform;

    /// <summary>
    /// Must run before any cached field is used, and subclasses call base.Init() first. The
    /// raycasting point is placed 2 units above the character's origin in local space.
    /// </summary>
    public virtual void Init()
    {
        cashedTransform = transform;
        gameObject.FindOrCreateChildTransform("RaycastingPoint", ref raycastingPoint);
        raycastingPoint.localPosition = new Vector3(0f, 2f, 0f);
        dialogs = GetComponent<CharacterDialogs>();
        carrier = GetComponent<CharacterCarrier>();
        animations = GetComponent<CharacterAnimations>();
        health = GetComponent<CharacterHealth>();
        inventory = GetComponent<CharacterInventory>();
        hud = GetComponent<CharacterHud>();
        effects = GetComponent<CharacterEffects>();
        // InteractableObject is not among the required components, so this field can stay null.
        interactable = GetComponent<InteractableObject>();
        specStatus = GetComponent<CharacterSpecialStatus>();
        if (specStatus == null)
        {
            specStatus = gameObject.AddComponent<CharacterSpecialStatus>();
        }
    }

    public virtual void Launch()
    {
        
    }

    public virtual void Reset()
    {
        
    }
    
}
