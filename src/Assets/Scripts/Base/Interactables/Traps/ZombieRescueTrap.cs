/*
 * One-shot trap that, when a PLAYER-tagged character uses it, swaps its mesh for activatedMesh and
 * spawns one character picked at random from charactersToSpawn at its position.
 */
using System.Collections.Generic;
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;
using UnityEngine.Events;

namespace Interactables.Traps
{

    public class ZombieRescueTrap : TrapBase, InteractionSource
    {

        public MeshRenderer       activatedMesh;
        public List<GameObject>   charactersToSpawn = new List<GameObject>();


        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            //translate moved to Awake
            
            if (isUsed == true)
            {
                return new List<Interaction>();
            }

            var interactions = new List<Interaction>();

            interactions.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io,
                (activator, interactio) => RescueZombie(activator, interactio)));

            return interactions;
        }

        /// <summary>
        /// Random.Range with ints excludes the upper bound, so 3 entries give index 0, 1 or 2, and
        /// the list must hold at least one entry. A non-player use leaves isUsed false, so the
        /// interaction is still offered.
        /// </summary>
        private void RescueZombie(GameObject activator, Interaction interactio)
        {
            if (activator != null && PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(activator, "PLAYER"))
            {
                GetComponent<MeshRenderer>().enabled = false;
                activatedMesh.enabled                = true;
                
                EpisodeController.instance.characters.Spawn(charactersToSpawn[Random.Range(0, charactersToSpawn.Count)], transform.position);
                
                SetUsed(activator);
                
                // SetUsed has already published a UseTrapMessage for this PLAYER activator, so
                // each rescue sends two.
                Messenger.episode.Publish(new UseTrapMessage(this));
            }
        }
    }
}
