/*
 * Objective messages for item use, pickup and crafting, trap and skill use, paying, speaking or
 * dancing with characters, balloon use, poisoning, boss stuns, drive kills and combos. The object
 * concerned is the sender, and several messages also expose it in a field whose name does not
 * match its type, such as goItem holding an Actor. The count messages have a null sender and carry
 * only a number.
 */
using Interactables.Items.Base;
using Interactables.Traps;

public class UseItemMessage : EpisodeMessage
{
    public Item goItem;

    public UseItemMessage(Item item) : base(item)
    {
        goItem = item;
    }
}

public class UseItemOnTargetMessage : EpisodeMessage
{
    /// <summary>
    /// The target actor is the sender and the only payload. The item that was used is not carried.
    /// </summary>
    public UseItemOnTargetMessage(Actor target) : base(target)
    {
    }
}

public class GetItemMessage : EpisodeMessage
{
    public GetItemMessage(Item item) : base(item)
    {
    }
}

public class ItemCraftMessage : EpisodeMessage
{
    public ItemCraftMessage(Item item) : base(item)
    {
    }
}

public class UseTrapMessage : EpisodeMessage
{
    public TrapBase goTrap;

    public UseTrapMessage(TrapBase trap) : base(trap)
    {
        goTrap = trap;
    }
}

public class UseSkillMessage : EpisodeMessage
{
    /// <summary>
    /// The player character who used the skill is the sender. The skill itself is not carried.
    /// </summary>
    public UseSkillMessage(PlayerCharacter owner) : base(owner)
    {
    }
}

public class PayActorMessage : EpisodeMessage
{
    public Actor goItem;

    public PayActorMessage(Actor target) : base(target)
    {
        goItem = target;
    }
}

public class UsePortableBaloonMessage : EpisodeMessage
{
    public Actor actor;

    public UsePortableBaloonMessage(Actor target) : base(target)
    {
        actor = target;
    }
}

public class PoisonVegasMessage : EpisodeMessage
{
    public Actor poisonAct;

    public PoisonVegasMessage(Actor poisoned) : base(poisoned)
    {
        poisonAct = poisoned;
    }
}

public class SpeakWithCharMessage : EpisodeMessage
{
    public Actor goItem;

    public SpeakWithCharMessage(Actor character) : base(character)
    {
        goItem = character;
    }
}

public class DanceWithPlayerMessage : EpisodeMessage
{
    public DanceWithPlayerMessage(Actor npc) : base(npc)
    {
    }
}

// goItem: how many stuns the hit counts for.
public class StunBossMessage : EpisodeMessage
{
    public int goItem;

    /// <summary>
    /// There is no sender, so receivers get only the stun count.
    /// </summary>
    public StunBossMessage(int stuns) : base(null)
    {
        goItem = stuns;
    }
}

public class KillDriveMessage : EpisodeMessage
{
    public int kills;

    /// <summary>
    /// kills arrives without a sender, so receivers cannot tell which actor caused it.
    /// </summary>
    public KillDriveMessage(int kills) : base(null)
    {
        this.kills = kills;
    }
}

public class ComboMessage : EpisodeMessage
{
    public int points;

    public ComboMessage(int points) : base(null)
    {
        this.points = points;
    }
}
