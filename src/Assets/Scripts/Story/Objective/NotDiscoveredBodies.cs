/*
 * Tracks tagged characters that were killed while unreported and whose bodies have not been
 * discovered. BeforeInit records every character with actorsTag as a target and registers each
 * with the statistics. A death message adds the actor to the killed list only if it is a target
 * and lacks the REPORTED tag, and a body-discovered message for a target takes it back out.
 * GetText shows the size of that list against _totalAmount.
 */
using System.Collections.Generic;
using System.Linq;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

public class NotDiscoveredBodies : ObjectiveBase
{
    [Header("Objective specific")] public string actorsTag; 
     
    List<CharacterBase> _charactersToKill;
    List<CharacterBase> _originalCharactersToKill;
    List<CharacterBase> _charactersKilled;
    /// <summary>
    /// Shown as the total in GetText; it is not derived from the target list.
    /// </summary>
    public int _totalAmount = 10;

    protected override void BeforeInit()
    {
        _charactersToKill = EpisodeController.instance.characters.GetAllCharactersWithTag(actorsTag).ToList();
        _originalCharactersToKill = new List<CharacterBase>(_charactersToKill);
        _charactersKilled = new List<CharacterBase>();

        Messenger.episode.Subscribe<ActorDeathMessage>(OnCharacterDeath);
        Messenger.episode.Subscribe<ActorRemovedFromGameMessage>(OnCharacterRemoved);
        Messenger.episode.Subscribe<BodyDiscoveredMessage>(OnBodyDiscovered);
        foreach (var character in _charactersToKill)
        {
            EpisodeController.instance.statistics.AddTargetCharacter(EpisodeControllerCharacters.GetActor(character.gameObject));
        }
    }

    private void OnBodyDiscovered(BodyDiscoveredMessage message)
    {
        // The discovered body's game object is resolved to its actor and matched to a target by
        // health reference. Bodies of non-targets are ignored.
        var character = _charactersToKill.FirstOrDefault(c => c.health == EpisodeControllerCharacters.GetActor(message.Content.gameObject).health);
        if (character != null)
        {
            _charactersKilled.Remove(character);
        }
    }

    private void OnCharacterRemoved(ActorRemovedFromGameMessage message)
    {
        ProcessCharacterDeath(message.actor.health);
    }

    private void OnCharacterDeath(ActorDeathMessage message)
    {
        // The as cast gives null for actors that are not CharacterBase, so Contains fails and they
        // are skipped.
        if(!message.actor.gameObject.HasTag("REPORTED") && _charactersToKill.Contains(message.actor as CharacterBase))
            _charactersKilled.Add((CharacterBase)message.actor);
    }

    private void OnCharacterRevive(ActorRevivedMessage message)
    {
    }

    private void ProcessCharacterDeath(CharacterHealth owner)
    {
    }

    public override string GetText()
    {
        return string.Format(base.GetText(), GetKilledAmount(), _totalAmount);
    }

    private int GetKilledAmount()
    {
        return _charactersKilled.Count;
    }
}
