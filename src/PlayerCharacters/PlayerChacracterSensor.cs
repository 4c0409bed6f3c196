/*
 * Works out what the player character can interact with and what it can see.
 * GetInteractableObjectsInRange queries the episode's interactables around interactableSensor and
 * narrows the list while driving or when the inventory holds four items. GetActiveInteractions
 * orders those objects by distance and gathers their interactions, along with inventory
 * interactions and the extra ones registered through the additional-interaction methods. It sorts
 * them by priority and keeps the first of each type in a dictionary that always has seven keys.
 * Sight checks pair an angle-or-facing test with a raycast from lookPoint limited by sightRadius;
 * Init sets both of those.
 */
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using UnityEngine;
using System.Linq;

public class PlayerChacracterSensor : PlayerCharacterBase
{
    public Transform interactableSensor;
    public Transform lookPoint;
    public float sightRadius;
    public bool canSee = true;

    /// <summary>
    /// Interactions registered by other code; they are included only when no exclusive interaction
    /// is present.
    /// </summary>
    private List<Interaction> additional = new List<Interaction>();

    public override void Init()
    {
        base.Init();
        // lookPoint is passed by reference and is the origin of every sight raycast.
        this.gameObject.FindOrCreateChildTransform("VisualSensor", ref lookPoint, Vector3.zero);
        // Overwrites any inspector value with the configured sight radius.
        sightRadius = Game.context.config.characters.sightRadius;
    }

    public void ClearAdditionalInteraction()
    {
        additional.Clear();
    }

    public void AddAdditionalInteraction(Interaction interaction)
    {
        additional.Add(interaction);
    }

    /// <summary>
    /// Add allows duplicates, and Remove takes out only the first matching entry.
    /// </summary>
    public void RemoveAdditionalInteraction(Interaction interaction)
    {
        if (additional.Contains(interaction))
        {
            additional.Remove(interaction);
        }
    }

    /// <summary>
    /// Returns the backing list itself, not a copy.
    /// </summary>
    public IEnumerable<Interaction> GetAdditionalInteractions()
    {
        return additional;
    }

    public Dictionary<InteractionType, Interaction> GetActiveInteractions()
    {
        // Deferred query: objects within 2.5 units, nearest first, flattened into their non-null
        // interactions.
        var availableActions = GetInteractableObjectsInRange(2.5f)
            .OrderBy(i => Vector3.Distance(transform.position, i.transform.position))
            .SelectMany(i => i.GetActiveInteractions(playerCharacter))
            .Where(i => i != null);

        // if has exclusive interaction
        if (availableActions.Any(i => i.isExclusive))
        {
            // set available interaction to exclusive only
            availableActions = availableActions.Where(i => i.isExclusive);

            // concat all exclusive items interactions
            var inventoryItemActions = inventory.GetAvailableInteraction();
            // In exclusive mode, non-exclusive nearby interactions and all additional interactions
            // are dropped, and only exclusive inventory interactions are added.
            if (inventoryItemActions != null)
            {
                // Nulls are filtered before isExclusive is read on each item.
                inventoryItemActions = inventoryItemActions.Where(i => i != null);
                availableActions =
                    availableActions.Concat(inventoryItemActions.Where(i => i.isExclusive));
            }
        }
        else
        {
            // simply concat all items
            var inventoryItemActions = inventory.GetAvailableInteraction();
            if (inventoryItemActions != null)
            {
                availableActions =
                    availableActions.Concat(inventoryItemActions);
            }

            var additionalActions = GetAdditionalInteractions();
            if (additionalActions != null)
            {
                availableActions =
                    availableActions.Concat(additionalActions);
            }
        }

        // Nulls are filtered again because inventory and additional lists can contain them.
        availableActions = availableActions.Where(i => i != null);
        // OrderByDescending is stable, so among equal priorities nearby objects still come first
        // (nearest first), then inventory, then additional.
        availableActions = availableActions.OrderByDescending(i => i.GetPriority());

        if (actions.canUseInteractables)
        {
            var useInteraction = new Dictionary<InteractionType, Interaction>();

            // The first interaction of each type in priority order wins. Types outside these seven
            // are ignored.
            foreach (var interaction in availableActions)
            {
                if (interaction.GetInteractionType() == InteractionType.USE &&
                    !useInteraction.ContainsKey(InteractionType.USE))
                {
                    useInteraction[InteractionType.USE] = interaction;
                }

                if (interaction.GetInteractionType() == InteractionType.PICK_UP &&
                    !useInteraction.ContainsKey(InteractionType.PICK_UP))
                {
                    useInteraction[InteractionType.PICK_UP] = interaction;
                }

                if (interaction.GetInteractionType() == InteractionType.USE_ITEM &&
                    !useInteraction.ContainsKey(InteractionType.USE_ITEM))
                {
                    useInteraction[InteractionType.USE_ITEM] = interaction;
                }

                if (interaction.GetInteractionType() == InteractionType.AIM &&
                    !useInteraction.ContainsKey(InteractionType.AIM))
                {
                    useInteraction[InteractionType.AIM] = interaction;
                }

                if (interaction.GetInteractionType() == InteractionType.USE_SKILL &&
                    !useInteraction.ContainsKey(InteractionType.USE_SKILL))
                {
                    useInteraction[InteractionType.USE_SKILL] = interaction;
                }

                if (interaction.GetInteractionType() == InteractionType.ACCELERATE &&
                    !useInteraction.ContainsKey(InteractionType.ACCELERATE))
                {
                    useInteraction[InteractionType.ACCELERATE] = interaction;
                }

                if (interaction.GetInteractionType() == InteractionType.BRAKE &&
                    !useInteraction.ContainsKey(InteractionType.BRAKE))
                {
                    useInteraction[InteractionType.BRAKE] = interaction;
                }

                // Seven is the number of tracked types; once every slot is filled, the rest of the
                // sequence is not enumerated.
                if (useInteraction.Count == 7)
                {
                    break;
                }
            }

            // Types with no candidate get null, so callers can index every key directly.
            if (!useInteraction.ContainsKey(InteractionType.USE))
            {
                useInteraction[InteractionType.USE] = null;
            }

            if (!useInteraction.ContainsKey(InteractionType.PICK_UP))
            {
                useInteraction[InteractionType.PICK_UP] = null;
            }

            if (!useInteraction.ContainsKey(InteractionType.USE_ITEM))
            {
                useInteraction[InteractionType.USE_ITEM] = null;
            }

            if (!useInteraction.ContainsKey(InteractionType.AIM))
            {
                useInteraction[InteractionType.AIM] = null;
            }

            if (!useInteraction.ContainsKey(InteractionType.USE_SKILL))
            {
                useInteraction[InteractionType.USE_SKILL] = null;
            }

            if (!useInteraction.ContainsKey(InteractionType.ACCELERATE))
            {
                useInteraction[InteractionType.ACCELERATE] = null;
            }

            if (!useInteraction.ContainsKey(InteractionType.BRAKE))
            {
                useInteraction[InteractionType.BRAKE] = null;
            }

            return useInteraction;
        }
        else
        {
            // Without canUseInteractables, the same seven keys are returned, all set to null.
            var useInteraction = new Dictionary<InteractionType, Interaction>();
            useInteraction.Add(InteractionType.USE, null);
            useInteraction.Add(InteractionType.PICK_UP, null);
            useInteraction.Add(InteractionType.USE_ITEM, null);
            useInteraction.Add(InteractionType.AIM, null);
            useInteraction.Add(InteractionType.USE_SKILL, null);
            useInteraction.Add(InteractionType.ACCELERATE, null);
            useInteraction.Add(InteractionType.BRAKE, null);
            return useInteraction;
        }
    }

    public IEnumerable<InteractableObject> GetInteractableObjectsInRange(float range = 2.5f)
    {
        // A character that cannot see gets no nearby objects, so only inventory and additional
        // interactions remain for it.
        if (!canSee)
        {
            return new List<InteractableObject>();
        }

        List<InteractableObject> results;
        results = EpisodeController.instance.interactables.GetAllInteractablesInRangeList(interactableSensor.position, range, false);

        // While driving, only objects carrying an InteractionDrive component are returned, and the
        // full-inventory rule below is skipped.
        if (playerCharacter.animations.isDriving)
        {
            // Have to show INTERACTION_DRIVE interaction
            List<InteractableObject> array = new List<InteractableObject>();
            foreach (InteractableObject i in results)
            {
                InteractionDrive drive = i.gameObject.GetComponent<InteractionDrive>();
                if (drive != null)
                {
                    array.Add(i);
                }
            }
            return array;
        }

        // With more than one candidate and four inventory items, the first object in list order
        // that is a dead actor offering PICK_UP is returned on its own. Otherwise the full list is
        // returned.
        if (results.Count > 1 && inventory.GetItemsCount() == 4)
        {
            foreach (var currentObject in results)
            {
                if (currentObject == null) continue;
                var pickUpInteraction = currentObject.GetActiveInteractions(playerCharacter).ToList().Find(e => e != null && e.GetInteractionType() == InteractionType.PICK_UP);
                if (EpisodeController.instance.characters.IsActorDead(currentObject.gameObject) && pickUpInteraction != null)
                {
                    var array = new List<InteractableObject>();
                    array.Add(currentObject);
                    return array;
                }
            }
        }
            

        return results;
    }

    /// <summary>
    /// Compares x only: facing right needs a larger x, and facing left accepts an equal or smaller
    /// x.
    /// </summary>
    public bool IsInFront(Transform otherTransform)
    {
        bool right = movement.LookRight();
        bool otherRight = otherTransform.position.x > transform.position.x;
        return right && otherRight || (!right) && !otherRight;
    }

    public bool IsVisibleByAny()
    {
        return EpisodeController.instance.characters.IsCharacterVisibleByAnyone(playerCharacter);
    }

    /// <summary>
    /// Fails beyond sightRadius. Otherwise it casts against sightBlockers for exactly the target
    /// distance, so blockers behind the target do not count; the debug ray is red when blocked.
    /// </summary>
    private bool RaycastDistanceTest(Vector3 target)
    {
        var distance = Vector3.Distance(lookPoint.position, target);
        if (distance > sightRadius) return false;
        var direction = target - lookPoint.position;
        bool blocked = Physics.Raycast(lookPoint.position, direction, distance, Game.context.config.characters.sightBlockers);
        Debug.DrawRay(lookPoint.position, direction, blocked? Color.red: Color.yellow);
        return !blocked;
    }

    public bool CanSeePoint(Transform point)
    {
        // The angle test runs first, so no raycast is made for points outside the sight angle.
        return IsInSight(point) && RaycastDistanceTest(point.transform.position);
    }

    public bool CanSeeCharacter(CharacterBase character)
    {
        // Null and hidden characters are never seen; the test aims at the character's
        // raycastingPoint.
        return character != null && !character.animations.isHidden && CanSeePoint(character.raycastingPoint);
    }

    public bool IsInSight(Transform otherTransform)
    {
        // An angle from -45 to 45 inclusive passes; otherwise IsInFront decides, so anything on
        // the faced side also passes.
        var angle = ActorSensor.Angle(transform.position, otherTransform.position);
        if (angle >= -45 && angle <= 45) return true;
        return IsInFront(otherTransform);
    }
}
