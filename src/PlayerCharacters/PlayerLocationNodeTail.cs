/*
 * Moves a separate TemporalLocationNode object along the player's past positions, about delay
 * seconds behind. Init must run first: it binds the player, creates the node only once and resets
 * the trail. OnDestroy removes the node's object.
 */
using System.Collections.Generic;
using UnityEngine;

// A location node that trails the player character by a short delay, so that followers walk where the player was.
public class PlayerLocationNodeTail : MonoBehaviour
{
    public float delay = 1f;
    public float sampleInterval = 0.1f;

    public TemporalLocationNode node { get; private set; }

    private PlayerCharacter player;
    private readonly Queue<Vector3> trail = new Queue<Vector3>();
    private float nextSample;

    public void Init(PlayerCharacter owner)
    {
        player = owner;
        if (node == null)
        {
            node = new GameObject(owner.name + "_LocationNodeTail").AddComponent<TemporalLocationNode>();
        }
        node.transform.position = owner.transform.position;
        trail.Clear();
    }

    void Update()
    {
        if (player == null || node == null || Time.time < nextSample) return;

        nextSample = Time.time + sampleInterval;
        trail.Enqueue(player.transform.position);
        // Keeps delay/sampleInterval samples, at least one. With 1 / 0.1 it keeps 10, so the node
        // sits where the player was about a second ago.
        while (trail.Count > Mathf.Max(1, Mathf.RoundToInt(delay / sampleInterval)))
        {
            node.transform.position = trail.Dequeue();
        }
    }

    void OnDestroy()
    {
        if (node != null)
        {
            Destroy(node.gameObject);
        }
    }
}
