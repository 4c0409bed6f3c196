/*
 * Adds acid puddle decals to a set of drawers once per second from Awake onward. It offers no
 * interactions, and hits on it change nothing.
 */
using static Assets.Scripts.Audio.AudioBank;
using Interactables.Base.Interactions;
using DranenorGames.CodeZapperUtils.RuntimeDebugTool.Debugger;
using DranenorGames.CodeZapperUtils.RuntimeDebugTool.Debugger.Values;
using Interactables.Base;
using PigeonCoopToolkit.Utillities.Trails;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Interactables.Traps
{
    public class InstantAcidTrapInteractable : TrapBase, InteractionSource , HitReactable
    {
        public Transform damagePosition;

        public GameObject activePs;
        public GameObject damageSparksPs;
        public GameObject brokenState;

        public float disableTime = 60f;
        public float scareRadius;
        public float noiseScareRadius;
        public float range = 4f;

        public BoxCollider trigger;
        public int maxVictimCount = 4;
        public ParticleSystem attackPs;

        public AudioSample AudioOnActive;
        public Drawer DrawerObj;

        private Actor target;
        private bool enable;
        private int damage = 5;
        private List<int> victimList = new List<int>();

        public List<Drawer> DrawerWater = new List<Drawer>();

        public void Awake()
        {
            base.Awake();

            // Starts at once and repeats every second; the method is looked up by its name, so
            // renaming FillWater silently stops the calls.
            InvokeRepeating("FillWater", 0.0f, 1.0f);
        }
     
        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            // No interaction is offered; callers receive null rather than an empty sequence.
            return null;
        }

        private void FillWater()
        {
            // Each call adds one acid decal to every drawer in the list; an empty list does
            // nothing.
            foreach(Drawer drawer in DrawerWater)
                drawer.AddPuddleDecal(DecalFXObj.DecalE.Acid);
        }

        /// <summary>
        /// Hits are accepted through the interface but have no effect.
        /// </summary>
        public void HitReactionCallback(GameObject go)
        {
        }

    }
}
