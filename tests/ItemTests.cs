using System.Linq;
using Assets.Scripts.Audio;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Items;
using Interactables.Items.Base;
using Interactables.Traps.Gas;
using Rewired;
using UnityEngine;
using Xunit;
using static TestGame;

public class ItemTests
{
    static PlayerCharacter Start()
    {
        return TestGame.StartLevel(Host.LevelScene.Name, EpisodeController.CharacterTypeE.Darius);
    }

    /// <summary>
    /// Only unowned items count, ordered by x so that an index always picks the same one. ElementAt
    /// throws if fewer than index + 1 lie in the level.
    /// </summary>
    static T Lying<T>(int index = 0) where T : Item
    {
        return Object.FindObjectsOfType<T>().Where(i => i.owner == null).OrderBy(i => i.transform.position.x).ElementAt(index);
    }

    static void PickUp(PlayerCharacter player, Item item)
    {
        // The player is placed 0.5 left of the item and given 0.2 s to settle before the press.
        // The extra 0.3 s after the pickup lets it finish before the next input.
        player.transform.position = item.transform.position + new Vector3(-0.5f, 0f, 0f);
        EngineLoop.RunSeconds(0.2f);
        TestGame.Press("PickUp");
        TestGame.Until(() => item.owner == player.inventory, item.name + " is not picked up");
        EngineLoop.RunSeconds(0.3f);
    }

    // The knife waits in the first slot; a picked item takes the next free slot, its key selects it, and using it on a guest
    // gives him the booze.
    [Fact]
    public void PickedItemTakesASlotAndIsSelectedAndUsed()
    {
        PlayerCharacter player = Start();
        Assert.IsType<KnifeItem>(player.inventory.items[0]);
        var booze = Lying<BoozeItem>();
        PickUp(player, booze);
        Assert.Same(booze, player.inventory.items[1]);
        // Picking up does not change the selection: slot 0, the knife, stays current.
        Assert.Equal(0, player.inventory.currentItemIndex);

        // The key's number is the 0-based slot index: "Item1" is slot 1, the slot after the knife.
        TestGame.Press("Item1");
        Assert.Same(booze, player.inventory.GetCurrentItem());
        Actor guest = EpisodeController.instance.characters.GetAllActors().First(a => a.name == "Guest_Dancer");
        player.transform.position = guest.transform.position + new Vector3(-1f, 0f, 0f);
        EngineLoop.RunSeconds(0.2f);
        TestGame.Press("UseItem");
        Assert.True(guest.gameObject.HasTag("DRUNK"));
        Assert.False(guest.health.IsDead());
    }

    // Thrown only while aiming: the booze leaves the hand, flies along the aim and breaks where it lands.
    [Fact]
    public void BoozeIsThrownWhileAiming()
    {
        PlayerCharacter player = Start();
        var booze = Lying<BoozeItem>();
        PickUp(player, booze);
        player.transform.position = new Vector3(-2f, 0f, -5f);
        TestGame.Press("Item1");
        EngineLoop.RunSeconds(0.2f);
        TestGame.Press("UseItem");
        // Used without aiming, away from any guest, the booze stays in its slot.
        Assert.Same(booze, player.inventory.items[1]);

        ReInput.Feed.SetButton(0, "Aim", true);
        EngineLoop.RunSeconds(0.3f);
        TestGame.Press("UseItem");
        ReInput.Feed.SetButton(0, "Aim", false);
        Assert.Null(player.inventory.items[1]);
        Assert.Null(booze.owner);
        TestGame.Until(() => booze.IsBroked(), "the thrown booze did not break");
        // It landed more than 2 units along +x from the player.
        Assert.True(booze.transform.position.x > player.transform.position.x + 2f);
    }

    // Four slots: a fifth item replaces the selected one, which falls to the floor, or the last slot's while the knife (which
    // cannot be dropped) is selected.
    [Fact]
    public void FifthItemReplacesTheSelectedOneButNeverTheKnife()
    {
        PlayerCharacter player = Start();
        var booze = Lying<BoozeItem>();
        var lighter = Lying<LighterItem>();
        var pills = Lying<MedicineItem>(0);
        var morePills = Lying<MedicineItem>(1);
        PickUp(player, booze);
        PickUp(player, lighter);
        PickUp(player, pills);

        // With the knife selected, the fifth item takes the last slot (3), and the pills lying
        // there drop.
        PickUp(player, morePills);
        Assert.Same(morePills, player.inventory.items[3]);
        Assert.Null(pills.owner);
        Assert.IsType<KnifeItem>(player.inventory.items[0]);

        TestGame.Press("Item1");
        // With slot 1 selected, the pills replace the booze there, and the count stays at 4.
        PickUp(player, pills);
        Assert.Same(pills, player.inventory.items[1]);
        Assert.Null(booze.owner);
        Assert.Equal(4, player.inventory.GetItemsCount());
    }

    // Booze and a lighter craft a molotov when one of them is selected and Use is held: both are spent, a spare bottle is kept.
    [Fact]
    public void BoozeAndLighterCraftAMolotov()
    {
        PlayerCharacter player = Start();
        var booze = Lying<BoozeItem>();
        var lighter = Lying<LighterItem>();
        // The clone is registered with the interactables so that it can be picked up like the
        // level's own items.
        var spare = Object.Instantiate(booze, new Vector3(-9f, 0f, 3f), Quaternion.identity);
        EpisodeController.instance.interactables.RegisterInteractabe(spare.GetComponent<InteractableObject>());
        PickUp(player, booze);
        PickUp(player, lighter);
        PickUp(player, spare);
        player.transform.position = new Vector3(-2f, 0f, -5f);
        EngineLoop.RunSeconds(0.2f);
        // Held with the knife selected, Use crafts nothing.
        Hold("Use", 1.2f);
        Assert.DoesNotContain(player.inventory.items, i => i is MolotovItem);

        TestGame.Press("Item1");
        Assert.True(player.inventory.inventoryCraftController.ReadyForCraft);
        Hold("Use", 1.2f);
        Assert.Contains(player.inventory.items, i => i is MolotovItem);
        Assert.DoesNotContain(player.inventory.items, i => i is LighterItem);
        // Unity's overloaded == is true for destroyed objects. Assert.Null would not see them as
        // gone.
        Assert.True(booze == null && lighter == null);
        // Only one bottle is spent, so the spare stays.
        Assert.Contains(spare, player.inventory.items);
    }

    // Pills poison the air vent; while its gas works, more pills are refused, and taken again once it ends.
    [Fact]
    public void PillsPoisonTheVentAndAreRefusedWhileItWorks()
    {
        PlayerCharacter player = Start();
        var pills = Lying<MedicineItem>(0);
        var morePills = Lying<MedicineItem>(1);
        PickUp(player, pills);
        PickUp(player, morePills);
        var vent = Object.FindObjectOfType<GasInputTrapInteractable>();
        player.transform.position = vent.transform.position + new Vector3(-1.5f, 0f, 0f);
        EngineLoop.RunSeconds(0.2f);
        TestGame.Press("Item1");
        Assert.NotNull(Offered(player, InteractionType.USE_ITEM));
        TestGame.Press("UseItem");
        // The pills are destroyed once used on the vent.
        Assert.True(pills == null);
        TestGame.Until(() => vent.outputs[0].working, "the vent does not gas");

        TestGame.Press("Item2");
        Assert.Same(morePills, player.inventory.GetCurrentItem());
        Assert.Null(Offered(player, InteractionType.USE_ITEM));
        TestGame.Press("UseItem");
        // The refused pills stay selected in the hand.
        Assert.Same(morePills, player.inventory.GetCurrentItem());
        TestGame.Until(() => !vent.outputs[0].working, "the gas does not end");
        Assert.NotNull(Offered(player, InteractionType.USE_ITEM));
    }
    // A thrown grenade lies armed (no longer pickable) until its fuse burns out; its blast kills the guest it lands by.
    [Fact]
    public void ThrownGrenadeExplodesAndKillsAround()
    {
        PlayerCharacter player = Start();
        var grenade = Lying<GrenadeItem>();
        PickUp(player, grenade);
        Actor guest = EpisodeController.instance.characters.GetAllActors().First(a => a.name == "Guest_Dancer");
        player.transform.position = guest.transform.position + new Vector3(-4f, 0f, 0f);
        TestGame.Press("Item1");
        ReInput.Feed.SetButton(0, "Aim", true);
        EngineLoop.RunSeconds(0.3f);
        TestGame.Press("UseItem");
        ReInput.Feed.SetButton(0, "Aim", false);
        Assert.Null(grenade.owner);
        // Still alive 1 s after the throw: the fuse burns longer than that.
        EngineLoop.RunSeconds(1f);
        Assert.False(guest.health.IsDead());
        TestGame.Until(() => grenade == null, "the grenade does not go off");
        Assert.True(guest.health.IsDead());
    }
    // A crafted molotov, thrown, breaks into a fire puddle on the floor that burns whoever stands in it; the fire near the player
    // turns up the level's fire ambience (the volume the game sets on its decal emitter), the acid ambience stays silent.
    [Fact]
    public void ThrownMolotovLeavesFireThatBurns()
    {
        PlayerCharacter player = Start();
        PickUp(player, Lying<BoozeItem>());
        PickUp(player, Lying<LighterItem>());
        TestGame.Press("Item1");
        Hold("Use", 1.2f);
        var molotov = (MolotovItem)player.inventory.items.First(i => i is MolotovItem);
        Actor guest = EpisodeController.instance.characters.GetAllActors().First(a => a.name == "Guest_Dancer");
        player.transform.position = guest.transform.position + new Vector3(-3f, 0f, 0f);
        var audio = AppController.instance.audio;
        // Silent before any fire exists.
        Assert.Equal(0f, audio.GetTriggerParam(AudioBank.AudioSample.Decal_Fire, "FireDecal_Volume"));
        TestGame.Press("Item" + System.Array.IndexOf(player.inventory.items, molotov));
        ReInput.Feed.SetButton(0, "Aim", true);
        EngineLoop.RunSeconds(0.3f);
        TestGame.Press("UseItem");
        ReInput.Feed.SetButton(0, "Aim", false);
        Assert.Null(molotov.owner);
        TestGame.Until(() => Object.FindObjectsOfType<DecalFXObj>().Any(d => d.GetcurrElement() == DecalFXObj.DecalE.Fire), "no fire on the floor");
        TestGame.Until(() => audio.GetTriggerParam(AudioBank.AudioSample.Decal_Fire, "FireDecal_Volume") >= 0.7f, "the fire ambience is not raised");
        Assert.Equal(0f, audio.GetTriggerParam(AudioBank.AudioSample.Decal_Acid, "AcidDecal_Volume"));
        // The landing fire did not reach the guest. He is moved into it to show that it burns.
        Assert.True(guest.health.currentHealth == guest.health.maxHealth);
        guest.transform.position = Object.FindObjectsOfType<DecalFXObj>().First(d => d.GetcurrElement() == DecalFXObj.DecalE.Fire).transform.position;
        TestGame.Until(() => guest.health.currentHealth < guest.health.maxHealth, "the fire does not burn the guest");
    }

    // The air balloon is swung at the nearest living guest in reach: he is knocked out, not killed.
    [Fact]
    public void AirBalloonKnocksOutTheGuestInReach()
    {
        PlayerCharacter player = Start();
        var balloon = Lying<AirBalloonItem>();
        PickUp(player, balloon);
        Actor guest = EpisodeController.instance.characters.GetAllActors().First(a => a.name == "Guest_Dancer");
        player.transform.position = guest.transform.position + new Vector3(-1f, 0f, 0f);
        TestGame.Press("Item1");
        EngineLoop.RunSeconds(0.2f);
        TestGame.Press("UseItem");
        Assert.True(guest.health.IsUnconcious());
        Assert.False(guest.health.IsDead());
        // The balloon is not spent by the swing.
        Assert.Same(balloon, player.inventory.items[1]);
    }
}
