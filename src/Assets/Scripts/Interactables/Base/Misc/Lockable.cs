/*
 * Switches an object between two visual states when it takes damage. The renderers of enabledState
 * start visible and those of lockedState start hidden. Any hit, lethal or not, unregisters child
 * interactables, fires onDestruct and then swaps which set is visible. As a DamageTarget it never
 * reports itself unconscious or dead, so every later hit reruns the same steps.
 */
using UnityEngine;

namespace Interactables.Base.Misc
{
    public class Lockable : MonoBehaviour, DamageTarget
    {
        /// <summary>
        /// These start empty so Destruct can loop over them even when the matching public array is
        /// null or empty and Awake leaves them alone.
        /// </summary>
        private Renderer[] enabledRenderer = new Renderer[0];
        private Renderer[] lockedRenderer = new Renderer[0];

        public GameObject[] enabledState;
        public GameObject[] lockedState;

        public delegate void OnDestruct();
        public OnDestruct onDestruct;

        void Awake()
        {
            if (enabledState != null && enabledState.Length > 0)
            {
                enabledRenderer = new Renderer[enabledState.Length];

                for (int i = 0; i < enabledState.Length; i++)
                {
                    // Each entry needs a Renderer component. The cached Renderer is what Destruct
                    // toggles later.
                    enabledRenderer[i] = enabledState[i].GetComponent<Renderer>();
                    enabledRenderer[i].enabled = true;
                }
            }

            if (lockedState != null && lockedState.Length > 0)
            {
                lockedRenderer = new Renderer[lockedState.Length];

                for (int i = 0; i < lockedState.Length; i++)
                {
                    lockedRenderer[i] = lockedState[i].GetComponent<Renderer>();
                    lockedRenderer[i].enabled = false;
                }
            }
        }

        /// <summary>
        /// The amount, type and source are ignored; any damage at all triggers Destruct.
        /// </summary>
        public void ReceiveDamage(float amount, DamageType damageType, bool isSuspicious = true, string twitchID = "")
        {
            Destruct();
        }

        public void ReceiveNonLethalDamage(float amount, string twitchID = "")
        {
            Destruct();
        }

        public bool IsUnconcious()
        {
            return false;
        }

        public bool IsDead()
        {
            return false;
        }

        void Destruct()
        {
            // If some of the destructables are interactable, we need to remove them from the interactable controller
            var io = gameObject.GetComponentsInChildren<InteractableObject>();
            foreach (var ioo in io)
            {
                EpisodeController.instance.interactables.UnregisterInteractable(ioo);
            }

            // Call any other events, as you see fit.
            if (onDestruct != null)
                onDestruct();

            // The swap runs after onDestruct, so handlers still see the renderers as they were
            // before the hit.
            foreach (var renderer in enabledRenderer)
            {
                renderer.enabled = false;
            }
            foreach (var renderer in lockedRenderer)
            {
                renderer.enabled = true;
            }
        }
    }
}
