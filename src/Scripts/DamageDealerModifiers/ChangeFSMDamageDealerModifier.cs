/*
 * Reassigns AI behavior after a blast. Actors found on colliders within radius, except the
 * excluded object, are shuffled. Each config in order then gives its FSM to up to maxAmount of the
 * remaining actors, optionally filtered by tag. An actor taken by one config is removed from the
 * pool, so later configs only see the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags;
using UnityEngine;

public class ChangeFSMDamageDealerModifier : MonoBehaviour, DamageDealerModifier {

    public float radius;

    public LayerMask affectsLayers;

    public List<Config> configs;

    
    /// <inheritdoc />
    public void Apply(GameObject exclusion, string twitchID="") {
        var allAffectedActors = new List<ActorAi>();
        foreach (var collider in Physics.OverlapSphere(transform.position, radius, affectsLayers)) {
            if (collider.gameObject == exclusion) {
                continue;
            }
            var actor = collider.GetComponent<ActorAi>();
            if (actor != null) {
                allAffectedActors.Add(actor);
            }
        }

        // Sorting by a random key shuffles the list, so which actors a capped config picks changes
        // from blast to blast.
        allAffectedActors = allAffectedActors.OrderBy(a => UnityEngine.Random.value).ToList();

        foreach (var config in configs) {

            var workOutActors = new List<ActorAi>();

            if (config.tagFilter.Trim() != string.Empty) {
                workOutActors = allAffectedActors.Where(a => PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(a.gameObject, config.tagFilter)).ToList();
            } else {
                workOutActors = new List<ActorAi>(allAffectedActors);
            }

            // A maxAmount of zero or less means all matching actors; otherwise it is capped at the
            // match count. Example: with 5 actors, a first config with max 2 takes the first two,
            // and a second untagged config with max 0 takes the other three.
            var maxAmount = config.maxAmount > 0 ? Mathf.Clamp(config.maxAmount, 0, workOutActors.Count) : workOutActors.Count;

            for (var i = 0; i < maxAmount; i++) {
                workOutActors[i].SetNewBehavior(config.fsm, config.resetAfter);
                allAffectedActors.Remove(workOutActors[i]);
            }

        }

        
    }

    public void OnDrawGizmos() {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, radius);
    }

    [Serializable]
    public class Config {
        public FSM fsm;

        public string tagFilter;

        public int maxAmount;

        public bool resetAfter;
    }
}
