/*
 * Inventory item that poisons a gas trap input near its owner. When asked for an inventory use
 * interaction, it looks for the first interactable within 2.5 units that carries
 * GasInputTrapInteractable. It offers an interaction only if that target accepts this item.
 * Activating it applies gasEffect to the target and consumes the owner's current item. Aim and
 * world use offer nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using Interactables.Traps.Gas;
using UnityEngine;

public class PoisonGasContainer : Item
{
    public GasEffect gasEffect;
    private PlayerChacracterSensor _sensor;

    /// <summary>
    /// Looks the target up again at activation time instead of reusing the interaction's target
    /// object, and does nothing if no trap input is in range now.
    /// </summary>
    private void Use(GameObject activator, Interaction interaction)
    {
        GasInputTrapInteractable target = GetTarget();
        if (target == null)
        {
            return;
        }

        target.Poison(gasEffect);
        owner.inventory.ConsumeCurrentItem();
    }

    /// <summary>
    /// Returns null when nothing is within 2.5 units or nothing in range has the component;
    /// otherwise returns the first match in the order the sensor yields.
    /// </summary>
    private GasInputTrapInteractable GetTarget()
    {
        IEnumerable<InteractableObject> os =
            owner.GetComponent<PlayerChacracterSensor>().GetInteractableObjectsInRange(2.5f);
        if (!os.Any())
        {
            return null;
        }

        InteractableObject match = os.FirstOrDefault(delegate(InteractableObject o)
        {
            return o.GetComponent<GasInputTrapInteractable>() != null;
        });

        return match != null ? match.GetComponent<GasInputTrapInteractable>() : null;
    }

    protected override Interaction GetInventoryUseInteraction()
    {
        GasInputTrapInteractable target = GetTarget();
        return target == null || (!target.CanBeAffectedBy(this)) ? null : new GenericInteraction(
            this.useContextHelpDLString.Value,
            InteractionType.USE_ITEM,
            target.GetComponent<InteractableObject>(),
            new GenericInteraction.InteractionActivationCallback(Use),
            0);
    }

    protected override Interaction GetInventoryUseAim()
    {
        return null;
    }

    protected override Interaction GetWorldUseInteraction()
    {
        return null;
    }
}
