/*
 * Spawns a rescued character from a one-shot trap that a player uses, and pulses the trap's scale
 * until then. On use it swaps its own mesh for the opened one, spawns a random entry of
 * charactersToSpawn at its position and plays a release sound. Until then it repeats a cycle:
 * StartAnim waits four seconds, then PlayMove scales up and back down and restarts StartAnim.
 * Setting stopAnim on rescue ends that loop at the next PlayMove.
 */
using PigeonCoopToolkit.AllTheTags.Internal;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;
using static Assets.Scripts.Audio.AudioBank;
using Fungus;
using Interactables.Base.Interactions;

namespace Interactables.Traps
{
    public class HostageRescueTrap : TrapBase, InteractionSource
    {
        public MeshRenderer activatedMesh;
        public MeshRenderer disableMesh;
        public List<GameObject> charactersToSpawn = new List<GameObject>();

        private bool stopAnim;

        private void Awake()
        {
            base.Awake();
            StartCoroutine(StartAnim());
        }

        public System.Collections.Generic.IEnumerable<Interactables.Base.Interactions.Interaction> GetInteractions(CharacterBase user)
        {
            // Once the trap is used, no interaction is offered.
            if (isUsed)
            {
                return new Base.Interactions.Interaction[] { }; 
            }

            List<Interactables.Base.Interactions.Interaction> interactions = new List<Interactables.Base.Interactions.Interaction>();
            interactions.Add(new Base.Interactions.GenericInteraction(this.contextHelpDLString.Value, Interactables.Base.Interactions.InteractionType.USE, io, new Base.Interactions.GenericInteraction.InteractionActivationCallback(RescueHostage)));

            return interactions;
        }
        
        private void RescueHostage(GameObject activator, Base.Interactions.Interaction interactio)
        {

            // Only an activator tagged PLAYER triggers the rescue; any other caller changes
            // nothing and the trap stays usable.
            if (activator != null && activator.HasTag("PLAYER"))
            {
                GetComponent<MeshRenderer>().enabled = false;
                activatedMesh.enabled = true;
                if (disableMesh != null) disableMesh.enabled = false;

                // Integer Random.Range excludes its upper bound, so with three prefabs the picked
                // index is 0, 1 or 2.
                EpisodeController.instance.characters.Spawn(charactersToSpawn[UnityEngine.Random.Range(0, charactersToSpawn.Count)], transform.position);

                this.SetUsed(activator, true);
                this.io.DestroyHud();

                // A scale tween already running still finishes, but the next PlayMove returns
                // without starting a new cycle.
                stopAnim = true;

                AppController.instance.audio.PlayOneShot(AudioSample.Trap_Release, Vector3.zero);
            
            }
            
        }

        private IEnumerator StartAnim()
        {
            yield return new WaitForSeconds(4f);
            PlayMove(); 
        }

        private void PlayMove() {

            if (stopAnim)
            {
                return;
            }

            // Grows to 1.08 in 0.2 s and shrinks back to 1 in 0.2 s, then StartAnim waits 4 s
            // again, so one cycle lasts about 4.4 s.
            transform.DOScale(new Vector3(1.08f, 1.08f, 1.08f), 0.2f).SetEase(Ease.InOutSine).OnComplete(delegate {

                transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f).SetEase(Ease.InOutSine).OnComplete(delegate ()
                { 
                    StartCoroutine(StartAnim());
                });

            });
        
        }

    }
}
