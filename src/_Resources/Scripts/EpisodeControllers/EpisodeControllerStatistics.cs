/*
 * Counts how many mortal actors present at Init, and how many target actors added later, have died
 * or been removed from the game. Each killed amount is the starting amount minus the actors still
 * listed: 10 initial, 3 dead and 1 removed give 4.
 */
using System.Collections.Generic;

public class EpisodeControllerStatistics : EpisodeControllerBase
{
    List<Actor> initialCharacters = new List<Actor>();
    public int initialCharactersAmount { get; private set; }
    public int killedInitialCharactersAmount { get { return initialCharactersAmount - initialCharacters.Count; } }

    List<Actor> targetCharacters = new List<Actor>();
    public int initialTargetCharactersAmount { get; private set; }
    public int killedTargetCharactersAmount { get { return initialTargetCharactersAmount - targetCharacters.Count; } }

    public void Init() {
        initialCharacters = new List<Actor>();
        targetCharacters = new List<Actor>();
        initialCharactersAmount = 0;
        initialTargetCharactersAmount = 0;

        foreach(Actor actor in characters.GetAllActors()) {
            // Immortal actors are never tracked and don't count toward the initial amount.
            if(actor.health.immortal) {
                continue;
            }
            actor.health.onDeath += OnCharacterDeath;
            initialCharacters.Add(actor);
        }

        EpisodeController.instance.characters.onActorRemovedFromGame += OnCharacterRemoved;

        initialCharactersAmount = initialCharacters.Count;

    }

    public void AddTargetCharacter(Actor actor) {
        // Actors without health are ignored.
        if(actor.health != null) {
            initialTargetCharactersAmount++;
            targetCharacters.Add(actor);
            actor.health.onDeath += OnTargetCharacterDeath;
        }
    }

    void OnCharacterRemoved(Actor actor) {

        // Removal counts the same as death for the killed amounts.
        if(initialCharacters.Contains(actor)) {
            initialCharacters.Remove(actor);
        }

        if(targetCharacters.Contains(actor)) {
            targetCharacters.Remove(actor);
        }
    }

    void OnCharacterDeath(CharacterHealth owner) {
        // Remove does nothing for an actor already removed, so a death after removal isn't counted
        // twice.
        initialCharacters.Remove(EpisodeControllerCharacters.GetActor(owner.gameObject));
    }

    void OnTargetCharacterDeath(CharacterHealth owner) {
        targetCharacters.Remove(EpisodeControllerCharacters.GetActor(owner.gameObject));
    }
}
