/*
 * Tops up the characters carrying spawnTag to spawnCount at a single spawn node, and StartEvent
 * ends the event on every path. Init counts the tagged characters already present and resolves the
 * spawn node, and StartEvent spawns the shortfall there.
 */
using System.Linq;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

public class SpawnEvent : EventBase
{
    public GameObject characterToSpawn;
    public int spawnCount;
    public string spawnTag;
    private int currentCount;
    public LocationNode spawnPoint;

    public SpawnEvent()
    {
    }

    public override void Init()
    {
        // Counted in Init, not in StartEvent, so characters spawned or removed between the two
        // calls are not reflected.
        this.currentCount = EpisodeController.instance.characters.GetAllCharactersWithTag(this.spawnTag).Count();
        if (this.currentCount > 0)
        {
            NodeCanvas.Framework.Graph.SendGlobalEvent("AMBULANCE_NEEDED");
        }

        // With no node assigned, the first SPAWN node that also carries spawnTag is used;
        // spawnPoint stays null if there is none.
        if (spawnPoint == null)
        {
            this.spawnPoint = (from s in Location.current.nodes.GetAllNodesOfType(LocationNodeType.SPAWN)
                where AllTheTags.HasTag(s.gameObject, this.spawnTag)
                select s).FirstOrDefault<LocationNode>();
        }
    }

    public override void StartEvent()
    {
        if (this.spawnPoint == null)
        {
            Debug.LogError("No spawn point found on level. Make sure there's at least one LocationNode of SPAWN type and appropriate tag (" + this.spawnTag + ")");
            this.EndEvent();
            return;
        }
        // This is the shortfall: for example, spawnCount 3 with 1 existing spawns 2, and zero or a
        // negative value spawns nothing.
        int i = this.spawnCount - this.currentCount;
        if (i <= 0)
        {
            this.EndEvent();
            return;
        }
        for (int j = 0; j < i; j++)
        {
            EpisodeController.instance.characters.Spawn(this.characterToSpawn, this.spawnPoint.transform.position);
        }
        this.EndEvent();
    }
}
