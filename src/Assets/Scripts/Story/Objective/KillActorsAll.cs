/*
 * Treats every living character that carries actorsTag as a kill target, and finishes when none
 * remain. BeforeInit and UpdateTask build the target list from the episode's tagged characters,
 * leaving out those tagged DEAD. They register the targets with the episode statistics and fix the
 * total. Death and removal messages shrink the list through ProcessCharacterDeath, while a revive
 * message puts an original target back and reopens the objective. Target markers over heads appear
 * only while fewer than five targets remain on an active objective, or on activation through
 * forceShow.
 */
using Assets.Scripts.Props.HidingSpots;
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class KillActorsAll : ObjectiveBase
{
    [Header("Objective specific")] public string actorsTag; 

    List<CharacterBase> _charactersToKill;
    /// <summary>
    /// Snapshot taken at BeforeInit, so that only characters that were targets then can be re-added
    /// on revive.
    /// </summary>
    List<CharacterBase> _originalCharactersToKill;
    /// <summary>
    /// BeforeInit and UpdateTask overwrite this with the live target count; the 10 holds only until
    /// then.
    /// </summary>
    private int _totalAmount = 10;
    public bool forceShow;

    protected override void BeforeInit()
    {
        _charactersToKill = EpisodeController.instance.characters.GetAllCharactersWithTag(actorsTag).ToList();
        _charactersToKill = _charactersToKill.Where(a => !PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(a.gameObject, "DEAD")).ToList();
        _originalCharactersToKill = new List<CharacterBase>(_charactersToKill);

        Messenger.episode.Subscribe<ActorDeathMessage>(OnCharacterDeath);
        Messenger.episode.Subscribe<ActorRemovedFromGameMessage>(OnCharacterRemoved);
        Messenger.episode.Subscribe<ActorRevivedMessage>(OnCharacterRevive);
        foreach (var character in _charactersToKill)
        {
            EpisodeController.instance.statistics.AddTargetCharacter(EpisodeControllerCharacters.GetActor(character.gameObject));
            // With five or more targets the markers stay hidden; ProcessCharacterDeath shows them
            // once the count drops below five.
            if (_charactersToKill.Count < 5 && currentState == ObjectiveState.ACTIVE)
            {
                character.hud.ShowTargetEmotion();
            }
        }
        _totalAmount = _charactersToKill.Count;
        OnUpdate();
    }

    /// <summary>
    /// Rebuilds the target list and total from the tagged characters alive now, so the killed count
    /// shown by GetText restarts at zero.
    /// </summary>
    public void UpdateTask()
    {
        _charactersToKill = EpisodeController.instance.characters.GetAllCharactersWithTag(actorsTag).ToList();
        _charactersToKill = _charactersToKill.Where(a => !PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(a.gameObject, "DEAD")).ToList();
        foreach (var character in _charactersToKill)
        {
            EpisodeController.instance.statistics.AddTargetCharacter(EpisodeControllerCharacters.GetActor(character.gameObject));
            if (_charactersToKill.Count < 5 && currentState == ObjectiveState.ACTIVE)
            {
                character.hud.ShowTargetEmotion();
            }
        }
        _totalAmount = _charactersToKill.Count;
        OnUpdate();
    }

    public void StartObjective()
    {
        // Initialises the objective, then forces it active and refreshes it.
        Init();
        currentState = ObjectiveState.ACTIVE;
        OnUpdate();
    }

    private void OnCharacterRemoved(ActorRemovedFromGameMessage message)
    {
        ProcessCharacterDeath(message.actor.health);
    }

    private void OnCharacterDeath(ActorDeathMessage message)
    {
        ProcessCharacterDeath(message.actor.health);
    }

    private void OnCharacterRevive(ActorRevivedMessage message)
    {
        var character = _originalCharactersToKill.FirstOrDefault(c => c.health == message.actor.health);
        if (character == null) return;
        character.hud.ShowTargetEmotion();
        _charactersToKill.Add(character);
        isFinished = false;
    }

    private void ProcessCharacterDeath(CharacterHealth owner)
    {
        // Targets are matched by health reference. A message about a non-target leaves the list
        // unchanged, but the completion and marker checks below still run.
        var character = _charactersToKill.FirstOrDefault(c => c.health == owner.health);
        if (character != null)
        {
            character.hud.HideTargetEmotion();
            _charactersToKill.Remove(character);
        }
        // The _totalAmount != 0 test keeps an objective that started with no targets from
        // finishing. A DISABLE state never finishes here.
        if (_charactersToKill.Count == 0 && _totalAmount != 0 && currentState != ObjectiveState.DISABLE)
        {
            isFinished = true;
        }
        if (_charactersToKill.Count < 5 && currentState == ObjectiveState.ACTIVE)
        {
            foreach (var charToKill in _charactersToKill)
            {
                charToKill.hud.ShowTargetEmotion();
            }
        }
        OnUpdate();
    }

    protected override void Activate()
    {
        base.Activate();
        if (_charactersToKill.Count < 5 || forceShow)
        {
            if (currentState == ObjectiveState.ACTIVE)
            {
                foreach (var charToKill in _charactersToKill)
                {
                    charToKill.hud.ShowTargetEmotion();
                }
            }
        }
        OnUpdate();
    }

    public override string GetText()
    {
        return string.Format(base.GetText(), GetKilledAmount(), _totalAmount);
    }

    private int GetKilledAmount()
    {
        // For example, 4 targets with one dead and one removed gives 4 - 2 = 2 killed.
        return _totalAmount - _charactersToKill.Count;
    }
}
