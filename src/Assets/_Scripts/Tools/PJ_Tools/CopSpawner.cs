/*
 * With a given probability, spawns one actor per prefab in characterList, links each one to
 * transport and announces the batch with TransportActorsSpawnedMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Messaging;
using Assets.Scripts.Lib.Transport;

public class CopSpawner : MonoBehaviour
{
    public Transport transport;

    public List<GameObject> characterList = new List<GameObject>();
    public List<Transform> spawnPosition = new List<Transform>();

    private List<Actor> copList = new List<Actor>();

    public void SpawnCops(float chanse)
    {
        // Random.value lies in 0..1, so a chanse of 0.3 spawns about 30% of the time, and 1 or
        // more always spawns.
        if(UnityEngine.Random.value > chanse)
        {
            return;
        }

        copList.Clear();
        for (int i = 0; i < characterList.Count; i++)
        {
            // Falls back to this object's position when there is no matching or assigned spawn
            // point.
            var pos = i < spawnPosition.Count && spawnPosition[i] != null ? spawnPosition[i].position : transform.position;
            var actor = EpisodeController.instance.characters.Spawn(characterList[i], pos);
            copList.Add(actor);
            actor.sourceTransport = transport;
        }

        Messenger.episode.Publish(new TransportActorsSpawnedMessage(transport, copList));
    }
}
