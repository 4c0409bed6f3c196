/*
 * Spawns characters from a transport's entrances and takes actors back in. SpawnCharacters hands
 * out entrances in turn. An entrance with a door opens it, spawns the character half a second
 * later and closes the door shortly after it opens, while a doorless entrance spawns at once. When
 * every requested character exists, onSpawnComplete receives the list. EnterTransport mirrors this
 * for removal, and Init must run first to collect the entrances.
 */
using Assets.Scripts.Interactables.Other;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Lib.Transport
{
public class TransportActors : TransportBase {

    private TransportCharacterEntrance[] charactersEntrances;

    public TransportActors.OnSpawnComplete onSpawnComplete;

    DriveTransportInteractable driveInteractebale;

    #region Initialize

    public void Init()
    {
        charactersEntrances = GetComponentsInChildren<TransportCharacterEntrance>();
        driveInteractebale = GetComponentInChildren<DriveTransportInteractable>();
    }

    #endregion


    #region Action

    public void SpawnCharacters(List<GameObject> charactersToSpawn)
    {
        StartCoroutine(SpawnProcess(charactersToSpawn));
    }

    IEnumerator SpawnProcess(List<GameObject> charactersToSpawn)
    {
        // Entrance index, used in turn: 5 characters over 2 entrances use entrances 0, 1, 0, 1, 0.
        int epi = 0;

        List<Actor> spawnedActors = new List<Actor>();
        for (int i = 0; i < charactersToSpawn.Count; i++)
        {
            Actor newCharacter = null;
            if (charactersEntrances[epi].door != null) {

                int j = i;
                // These copies hold the current indexes, because the close callback runs after the
                // loop has advanced epi.
                var epi1 = epi;
                StartCoroutine(TriggerSpawnCharacter(spawnedActors, charactersToSpawn, epi1, j));
                // OnOpen ignores a key the door still holds, so another character using the same
                // door while a callback is pending adds no callback.
                charactersEntrances[epi].door.OnOpen("SpawnCharacters", () =>
                {
                    charactersEntrances[epi1].door.Close("SpawnCharacters", 0.1f);
                });
                charactersEntrances[epi].door.Open("SpawnCharacters");
            } else {
                //just spawn actor directly
                newCharacter = EpisodeController.instance.characters.Spawn(charactersToSpawn[i], charactersEntrances[epi].transform.position);
                spawnedActors.Add(newCharacter);
                newCharacter.sourceTransport = this.transport;
            }

            epi++;
            if (epi >= charactersEntrances.Length)
            {
                epi = 0;
            }
        }

        // Waits until all delayed spawns have been added. With an empty list the condition is
        // already false and the result is empty.
        yield return new WaitWhile(() => spawnedActors.Count != charactersToSpawn.Count);

        // onSpawnComplete must be assigned by this point.
        onSpawnComplete(spawnedActors);
    }

    IEnumerator TriggerSpawnCharacter(List<Actor> spawnedActors, List<GameObject> charactersToSpawn, int epi1, int j)
    {
        // Spawns half a second after the door was told to open, adding to the list that
        // SpawnProcess is polling.
        yield return new WaitForSeconds(0.5f);

        Actor newCharacter = EpisodeController.instance.characters.Spawn(charactersToSpawn[j], charactersEntrances[epi1].transform.position);
        spawnedActors.Add(newCharacter);

        newCharacter.sourceTransport = this.transport;
    }

    public void EnterTransport(Actor actor, TransportCharacterEntrance entrance)
    {
        if (entrance.door != null)
        {
            StartCoroutine(TriggerRemoveActorFromGame(actor));
            entrance.door.OnOpen("EnterTransport", () =>
            {
                entrance.door.Close("EnterTransport", 0.1f);
            });
            entrance.door.Open("EnterTransport");
        }
        else
        {
            // Without a door, the actor is removed at once and ForceEject is not called on this
            // path.
            EpisodeController.instance.characters.RemoveFromGame(actor, true);
        }
    }

    IEnumerator TriggerRemoveActorFromGame(Actor actor)
    {
        yield return new WaitForSeconds(0.5f);
        EpisodeController.instance.characters.RemoveFromGame(actor, true);

        if (driveInteractebale != null)
        {
            driveInteractebale.ForceEject();
        }
    }

    public TransportCharacterEntrance GetRandomEntrance()
    {
        // Random.Range with ints excludes the maximum, so the index stays in range; there must be
        // at least one entrance.
        return charactersEntrances[UnityEngine.Random.Range(0, charactersEntrances.Length)];
    }

    public TransportCharacterEntrance GetRandomEntranceType(TransportCharacterEntrance.EntranceTypeE type)
    {
        var entrances = charactersEntrances.Where(e => e.entranceType == type).ToList();
        if (entrances.Count <= 0)
        {
            // With no entrance of the requested type, any entrance is used instead.
            entrances = charactersEntrances.ToList();
        }
        return entrances[UnityEngine.Random.Range(0, entrances.Count)];
    }

    #endregion

    #region Event

    public delegate void OnSpawnComplete(List<Actor> actorList);

    #endregion

}
}
