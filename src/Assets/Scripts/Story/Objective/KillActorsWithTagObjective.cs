/*
 * Turns every character that carries actorsTag at init into a kill target, and finishes when the
 * target list is empty. BeforeInit records the targets and the total and subscribes to death,
 * removal and revive messages. ProcessCharacterDeath drops the matching target and sweeps out any
 * others whose health is missing or dead. A revive re-adds an original target and reopens the
 * objective. Characters already dead at init are not filtered out; the sweep clears them on the
 * next death or removal event.
 */
using Assets.Scripts.Characters.StateMachine;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class KillActorsWithTagObjective : ObjectiveBase
{
    [Header("Objective specific")] public string actorsTag; 
    public bool showTargets;

    List<CharacterBase> _charactersToKill;
    List<CharacterBase> _originalCharactersToKill;
    private int _totalAmount = 10;

    protected override void BeforeInit()
    {
        _charactersToKill = EpisodeController.instance.characters.GetAllCharactersWithTag(actorsTag).ToList();
        _originalCharactersToKill = new List<CharacterBase>(_charactersToKill);

        Messenger.episode.Subscribe<ActorDeathMessage>(OnCharacterDeath);
        Messenger.episode.Subscribe<ActorRemovedFromGameMessage>(OnCharacterRemoved);
        Messenger.episode.Subscribe<ActorRevivedMessage>(OnCharacterRevive);
        foreach (var character in _charactersToKill)
        {
            EpisodeController.instance.statistics.AddTargetCharacter(EpisodeControllerCharacters.GetActor(character.gameObject));
            // Markers show when fewer than six targets exist or showTargets is set, so five
            // targets always get markers.
            if (_charactersToKill.Count < 6 || showTargets)
            {
                character.hud.ShowTargetEmotion();
            }
        }
        _totalAmount = _charactersToKill.Count;
    }

    private void OnCharacterRemoved(ActorRemovedFromGameMessage message)
    {
        ProcessCharacterDeath(message.actor.health);
    }

    private void OnCharacterDeath(ActorDeathMessage message)
    {
        ProcessCharacterDeath(message.actor.health);
        OnUpdate();
    }

    private void OnCharacterRevive(ActorRevivedMessage message)
    {
        var character = _originalCharactersToKill.FirstOrDefault(c => c.health == message.actor.health);
        if (character == null) return;
        character.hud.ShowTargetEmotion();
        _charactersToKill.Add(character);
        isFinished = false;
        OnUpdate();
    }

    private void ProcessCharacterDeath(CharacterHealth owner)
    {
        var character = _charactersToKill.FirstOrDefault(c => c.health == owner.health);
        if (character != null)
        {
            character.hud.HideTargetEmotion();
            _charactersToKill.Remove(character);
            OnUpdate();
        }

        // Dead or health-less targets are collected first and removed after the loop, because
        // removing from a List while enumerating it with foreach throws.
        var charsWithoutHealth = new List<CharacterBase>();
        foreach (var ctk in _charactersToKill)
        {
            if (ctk.health == null || ctk.health.IsDead())
            {
                charsWithoutHealth.Add(ctk);
                if (ctk.hud != null)
                    ctk.hud.HideTargetEmotion();

                OnUpdate();
            }
        }

        if (charsWithoutHealth.Count > 0)
        {
            foreach (var charWithoutHealth in charsWithoutHealth)
            {
                _charactersToKill.Remove(charWithoutHealth);
            }
            OnUpdate();
        }

        // Also reached through a removal message, so a target that leaves the game counts toward
        // completion.
        if (_charactersToKill.Count == 0)
        {
            isFinished = true;
            OnUpdate();
        }
    }

    protected override void Activate()
    {
        // A hidden objective rebuilds its targets, total and subscriptions just before activating,
        // which picks up characters tagged since the first init.
        if (isHidden)
        {
            BeforeInit();
        }
        base.Activate();
    }

    public override string GetText()
    {
        return string.Format(base.GetText(), GetKilledAmount(), _totalAmount);
    }

    private int GetKilledAmount()
    {
        return _totalAmount - _charactersToKill.Count;
    }
}
