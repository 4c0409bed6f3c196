/*
 * Spawns a sawblade disk at a spawn node picked by its distance from the first player.
 * RunDiskAction spawns one disk on every call. SetPhase spawns one disk when moving to Activated
 * and then marks the controller Finished, or goes straight to Finished if there is no player.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Messaging;
using Assets.Scripts.Progress;
using Assets.Scripts.Progress.Statistics;
using ActorAIBehaviour;
using Assets.Scripts.Utils.Attributes;
using Ui;
using System.Linq;
using System;

public class VinylController : MonoBehaviour
{
    public VinylDamageDisk VinylSample;

    public PhaseE CurrPhase = PhaseE.Off;

    public enum PhaseE
    {
        Off,

        Activated,
        Finished
    }

    public List<GameObject> SpawnerNodesList = new List<GameObject>();

    public void RunDiskAction()
    {
        // Vector2.Distance uses only the x and y of each position, so nodes are sorted by distance
        // in that plane, nearest first.
        List<GameObject> orderedList = SpawnerNodesList.OrderBy(x => Vector2.Distance(EpisodeController.instance.characters.GetPlayerCharacter(0).transform.position, x.transform.position)).ToList();

        // The int upper bound is excluded, so with 10 nodes the index is 6, 7 or 8: one of the
        // three nodes just short of the farthest. The list must hold at least four nodes for the
        // lower bound to be a valid index.
        GameObject spawnpoint = orderedList[UnityEngine.Random.Range(SpawnerNodesList.Count - 4, SpawnerNodesList.Count - 1)];

        if(spawnpoint != null)
        {
            VinylDamageDisk disk = Instantiate(VinylSample);

            disk.transform.position = spawnpoint.transform.position;
            // The disk starts 2.24 units below the node and rises to y = 0 during its Appearing
            // phase.
            disk.transform.Translate(0, -2.24f, 0);

            disk.SetPhase(VinylDamageDisk.PhaseE.Appearing);
        }
    }

    public void SetPhase(PhaseE phase)
    {
        if(CurrPhase == phase)
        {
            return;
        }

        CurrPhase = phase;

        if (CurrPhase == PhaseE.Activated)
        {
            if(EpisodeController.instance.characters.GetPlayerCharacter(0) == null)
            {
                SetPhase(PhaseE.Finished); return;
            }

            List<GameObject> orderedList = SpawnerNodesList.OrderBy(x => Vector2.Distance(EpisodeController.instance.characters.GetPlayerCharacter(0).transform.position, x.transform.position)).ToList();

            GameObject spawnpoint = orderedList[UnityEngine.Random.Range(SpawnerNodesList.Count - 4, SpawnerNodesList.Count - 1)];

            if (spawnpoint != null)
            {
                VinylDamageDisk disk = Instantiate(VinylSample);

                disk.transform.position = spawnpoint.transform.position;
                disk.transform.Translate(0, -2.24f, 0);

                disk.SetPhase(VinylDamageDisk.PhaseE.Appearing);

                SetPhase(PhaseE.Finished);
            }
        }
    }
}
