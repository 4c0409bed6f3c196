/*
 * A trap the player arms in two stages. Each use before it is charged consumes any of the three
 * required items, matched by full type name, that have not yet been supplied. It then says a
 * success phrase, or a discard phrase if nothing was taken. Once all three are in, the fire effect
 * shows and the help text changes. The next use marks the trap used and schedules one explosion
 * per point with staggered delays, and the fire effect is hidden after the last one.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Interactables.Base;
using Assets.Scripts.Interactables.Items;
using Assets.Scripts.Messaging;
using Assets.Scripts.Progress;
using Assets.Scripts.Progress.Statistics;
using FastDecals;
using Interactables.Base;
using Interactables.Base.Highlighting;
using Interactables.Base.Interactions;
using Interactables.Base.Traps;
using Interactables.Items.Base;
using PigeonCoopToolkit.AllTheTags.Internal;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ui;
using UnityEngine;

namespace Interactables.Traps
{
    public class BalisticRocketTrap : TrapBase, InteractionSource
    {
        [Header("Components")]
        public GameObject damageDealerPrefab;
        public List<Transform> ExplodePoints = new List<Transform>();
        public GameObject firePs;
        public DecalFXObj.DecalE liquidType;

        /// <summary>
        /// Counts delays handed out during the current launch; it is reset at launch so the first
        /// points get the shortest delays.
        /// </summary>
        private int explCounterInit = 0;
        /// <summary>
        /// Counts finished explosions; when it equals the number of points, the fire effect is
        /// hidden.
        /// </summary>
        private int explCounter = 0;

        [Header("Phrases")]
        public string DiscardPhrase;
        public List<string> SuccessPhraseList = new List<string>();
        public string ExplosivePhrase;
        public string ChargeContext;

        public float panicRadius = 5f;

        /// <summary>
        /// True once the chip, canister and nuclear item have all been supplied; it decides whether
        /// a use launches the rocket or collects items.
        /// </summary>
        private bool _charged = false;

        private bool chipActivated = false;
        private bool jerrycanActivated = false;
        private bool nuclearActivated = false;

        private PlayerCharacter actor;

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (isUsed)
            {
                return new List<Interaction>();
            }

            var interactions = new List<Interaction> {
            new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io,AllahuAkbar,0)
        };
            return interactions;
        }

        private void AllahuAkbar(GameObject activator, Interaction interactio)
        {
            if (activator != null)
            {
                // Only player-tagged activators can arm or launch; the PlayerCharacter is kept for
                // the phrases and inventory checks.
                if (AllTheTags.HasTag(activator, "PLAYER"))
                {
                    actor = activator.GetComponent<PlayerCharacter>();

                    if (_charged)
                    {
                        ChargeRocket(activator);
                    }
                    else
                    {
                        CheckPreparing();
                    }
                }
            }
        }

        private void ChargeRocket(GameObject activator)
        {
            SetUsed(activator, true);

            explCounterInit = 0;

            SayExplosivePhrase();

            foreach (Transform tr in ExplodePoints)
            {
                StartCoroutine(ExplodeAfter(GetDelay(), tr));
            }

            // The use is published once, right after the explosions are scheduled, not when they
            // go off.
            Messenger.episode.Publish<UseTrapMessage>(new UseTrapMessage(this));
        }

        private float GetDelay()
        {
            // Float Random.Range includes both ends. Points 1-3 wait 0.1-0.3 s, points 4-6 wait
            // 0.3-0.5 s, and later ones wait 0.5-0.7 s; for example, the 4th point sees
            // explCounterInit = 3 and gets 0.2 plus the random part.
            float randD = UnityEngine.Random.Range(0.1f, 0.3f);
            float coeff = 0;

            if (explCounterInit < 3) { coeff = 0f; }
            else if (explCounterInit < 6) { coeff = 0.2f; }
            else { coeff = 0.4f; }

            explCounterInit++;

            return coeff + randD;
        }

        private void CheckPreparing()
        {
            bool actionPerformed = false;

            // Works on a copy of the inventory, so items destroyed below don't change the list
            // being searched.
            List<Item> itemsList = actor.inventory.items.ToList();

            Item itR = itemsList.Find(e => e != null && e.GetType().ToString() == "Interactables.Items.HakerChipItem");

            // Each flag makes an item count only once; a second copy in the inventory is left
            // untouched.
            if (itR != null && chipActivated == false)
            {
                actor.inventory.DestoryItem(itR);
                actionPerformed = true;
                chipActivated = true;
                
            }

            itR = itemsList.Find(e => e != null && e.GetType().ToString() == "Interactables.Items.NuclearSubstanceItem");

            if (itR != null && nuclearActivated == false)
            {
                actor.inventory.DestoryItem(itR);
                actionPerformed = true;

                nuclearActivated = true;
            }

            itR = itemsList.Find(e => e != null && e.GetType().ToString() == "Interactables.Items.CanisterItem");

            if (itR != null && jerrycanActivated == false)
            {
                actor.inventory.DestoryItem(itR);
                actionPerformed = true;

                jerrycanActivated = true;
            }

            if (actionPerformed)
            {
                SayRandomGoodPhrase();
            }

            // All three items can be supplied in a single use, but launching still takes one more
            // use.
            _charged = chipActivated && jerrycanActivated && nuclearActivated;

            if (_charged)
            {
                firePs.SetActive(true);

                contextHelpDLString.Value = LocalizationStrings.Get(ChargeContext, LocalizationStrings.Category_Interactable);
            }
            else
            {
                if (!actionPerformed)
                {
                    SayDiscardPhrase();
                }
            }
        }

        private void SayDiscardPhrase()
        {
            actor.hud.Say(LocalizationStrings.Get(DiscardPhrase, LocalizationStrings.Category_Interactable));
        }

        private void SayRandomGoodPhrase()
        {
            // The int upper bound is excluded, so every entry can be picked; the list needs at
            // least one entry.
            actor.hud.Say(LocalizationStrings.Get(SuccessPhraseList[UnityEngine.Random.Range(0, SuccessPhraseList.Count)], LocalizationStrings.Category_Interactable));
        }

        private void SayExplosivePhrase()
        {
            actor.hud.Say(LocalizationStrings.Get(ExplosivePhrase, LocalizationStrings.Category_Interactable));
        }

        private void DisableRocket()
        {
            firePs.SetActive(false);
        }

        private IEnumerator ExplodeAfter(float explosionDelay, Transform point)
        {
            yield return new WaitForSeconds(explosionDelay);

            ActualExplode(point);
        }

        private void ActualExplode(Transform point)
        {
            if (damageDealerPrefab != null)
            {
                // Characters are alerted around the trap's own transform, not the explosion point,
                // using panicRadius as the range.
                EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, panicRadius);
                GameObject explObj = Instantiate(damageDealerPrefab, point.position, Quaternion.identity);

                DamageDealerBase damageDealer = (DamageDealerBase)explObj.GetComponent(typeof(DamageDealerBase));

                if (damageDealer != null)
                {
                    damageDealer.DealDamage(string.Empty);
                }
            }

            // The object's own sounds are cut immediately, then the explosion sound is played at
            // the world origin.
            AppController.instance.audio.StopAllObjAudio(gameObject, false, FMOD.Studio.STOP_MODE.IMMEDIATE);
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Explode, new Vector3(0, 0, 0));

            explCounter++;
            if (explCounter == ExplodePoints.Count)
            {
                DisableRocket();
            }
        }
    }
}
