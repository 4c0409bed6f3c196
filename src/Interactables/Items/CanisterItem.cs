/*
 * Implements a fuel canister that spills liquid decals from the inventory while used. Spilling
 * drains currentCapasity and shrinks the explosion stamp in proportion to what is left. The
 * canister also explodes after a delay when an ObjectExplodedMessage names it. StartSpillGas
 * starts SpillProcess, which calls SpillAction every frame until spilling stops or the canister is
 * empty; StopSpillGas undoes the slowdown, sound, animation and slider. A hit starts a burst of
 * 100 spill frames through Spillhit, and when the liquid runs out the carried canister is swapped
 * for a new EmptyCanisterItem in the same inventory slot.
 */
using System;
using System.Collections;
using Assets.Scripts.Audio;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactions = Interactables.Base.Interactions;
using Interactables.Items.Base;
using UnityEngine;
using Ui;

namespace Interactables.Items
{
    public class CanisterItem : Item
    {
        public delegate void OnExploded();

        public GameObject damageDealerPrefab;
        public ParticleSystem firePs;
        public ParticleSystem gasSplash;
        public string fireContextHelp;
        public string startSpillContextHelp;
        public string stopSpillContextHelp;
        public Drawer drawerSpill;
        public Drawer drawerExplosion;
        public float panicRadius = 5;
        public DecalFXObj.DecalE liquidType;
        public float explosionDelayMin = 5.0f;
        public float explosionDelayMax = 5.0f;
        /// <summary>
        /// Capacities share one unit; the fill fraction used for the slider and stamp size is
        /// currentCapasity / maxCapasity.
        /// </summary>
        public float maxCapasity = 100;
        public float currentCapasity;
        public float spillSpeed = 0.01f;
        public float slowDownKoef;
        public Item EmptyCanisterItem;
        public OnExploded onExploded;

        private bool _lightUp;
        private bool isSpilling;
        /// <summary>
        /// Original explosion stamp size, kept so that SpillAction scales from it each frame
        /// instead of compounding.
        /// </summary>
        private float _cashedStampSize;
        private TinyMessenger.TinyMessageSubscriptionToken _onExplodeSubscriptionToken;
        private Animation anim;
        private DynamicLocalizedString fireContextHelpDLString;
        private DynamicLocalizedString startSpillContextHelpDLString;
        private DynamicLocalizedString stopSpillContextHelpDLString;
        private DynamicLocalizedString emptyContextDLString;
        /// <summary>
        /// The player who started spilling, used to lift the slowdown when StopSpillGas gets a null
        /// activator.
        /// </summary>
        private GameObject _activator;
        /// <summary>
        /// Frames left in a hit-triggered spill burst.
        /// </summary>
        private int _spillHitCnt;
        private bool _isSpillPlaying;

        /// <inheritdoc />
        public override void Awake()
        {
            base.Awake();

            firePs.gameObject.SetActive(false);
            // The subscription lasts until ActualExplode or OnDestroy unsubscribes it.
            _onExplodeSubscriptionToken = Messenger.episode.Subscribe<ObjectExplodedMessage>(OnExplode);
            anim = GetComponentInChildren<Animation>();
            io = GetComponent<InteractableObject>();

            // Both calls hide the same gasSplash object, since ShowSplash ignores the type.
            ShowSplash(DecalFXObj.DecalE.Oil, false);
            ShowSplash(DecalFXObj.DecalE.Water, false);
            _cashedStampSize = drawerExplosion.STAMP_SIZE;
            fireContextHelpDLString = new DynamicLocalizedString(fireContextHelp, LocalizationStrings.Category_Interactable);
            startSpillContextHelpDLString = new DynamicLocalizedString(startSpillContextHelp, LocalizationStrings.Category_Interactable);
            stopSpillContextHelpDLString = new DynamicLocalizedString(stopSpillContextHelp, LocalizationStrings.Category_Interactable);
            emptyContextDLString = new DynamicLocalizedString("Canister is empty", LocalizationStrings.Category_Interactable);
        }

        private void OnExplode(ObjectExplodedMessage objectExplodedMessage)
        {
            // Only messages about this very canister start the fuse. The delay is drawn between
            // explosionDelayMin and explosionDelayMax, which is 5 seconds with the defaults.
            if (objectExplodedMessage != null && objectExplodedMessage.explodable != null && gameObject != null && objectExplodedMessage.explodable.gameObject == gameObject)
            {
                _lightUp = true;
                firePs.gameObject.SetActive(true);
                StartCoroutine(ExplodeAfter(UnityEngine.Random.Range(explosionDelayMin, explosionDelayMax)));
            }
        }
        
        private void FireCallback(GameObject activator, Interactions.Interaction interaction)
        {
            _lightUp = true;
            AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.Fire);
            firePs.gameObject.SetActive(true);
            MakePickable(false);
            // When lit this way the fuse always uses explosionDelayMin, and the canister can no
            // longer be picked up.
            StartCoroutine(ExplodeAfter(explosionDelayMin));
        }

        private IEnumerator ExplodeAfter(float explosionDelay)
        {
            yield return new WaitForSeconds(explosionDelay);
            ActualExplode();
        }

        private void ActualExplode()
        {
            // Without a damage prefab, nothing is damaged, no one is alerted and onExploded is not
            // raised. The sound, unsubscribe and destruction still happen.
            if (damageDealerPrefab != null)
            {
                EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, panicRadius);
                var go = Instantiate(damageDealerPrefab, transform.position, Quaternion.identity);
                var ddb = (DamageDealerBase) go.GetComponent(typeof(DamageDealerBase));
                if (ddb != null)
                {
                    ddb.DealDamage();
                }
                if (onExploded != null)
                {
                    onExploded();
                }
            }

            AppController.instance.audio.StopAllObjAudio(gameObject, false, FMOD.Studio.STOP_MODE.IMMEDIATE);
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Explode);
            Messenger.episode.Unsubscribe<ObjectExplodedMessage>(_onExplodeSubscriptionToken);
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            Messenger.episode.Unsubscribe<ObjectExplodedMessage>(_onExplodeSubscriptionToken);
        }

        public override void HitReactionCallback(GameObject hitObj)
        {
            isSpilling = true;
            // A hit spills for 100 frames whatever the current state; SetPositionInInventory
            // zeroes the count to end the burst early.
            _spillHitCnt = 100;
            if (currentCapasity > 0)
            {
                ShowSplash(liquidType, true);
                StartCoroutine(Spillhit());
            }
        }

        private IEnumerator Spillhit()
        {
            while (_spillHitCnt > 0)
            {
                yield return new WaitForEndOfFrame();
                _spillHitCnt--;
                SpillAction();
            }
            drawerSpill.StopLineDecal();
            ShowSplash(liquidType, false);
        }

        public override void SetPositionInInventory()
        {
            base.SetPositionInInventory();
            // Ends any running hit burst once the canister is back in the inventory.
            _spillHitCnt = 0;

            var direction = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).movement.direction;
            transform.localPosition = new Vector3(0, -1, 0);
            transform.localEulerAngles = new Vector3(0, 90, 0);

            // A positive facing direction keeps the z scale positive; otherwise it is made
            // negative, mirroring the canister. FlipItem uses the same rule.
            if (direction > 0)
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z));
            }
            else
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, -Mathf.Abs(transform.localScale.z));
            }
        }

        protected override Interactions.Interaction GetInventoryUseInteraction()
        {
            // The label and callback toggle on isSpilling.
            return isSpilling ? new GenericInteraction(stopSpillContextHelpDLString.Value, InteractionType.USE_ITEM, io, StopSpillGas) : 
                new GenericInteraction(startSpillContextHelpDLString.Value, InteractionType.USE_ITEM, io, StartSpillGas);
        }
        private void StartSpillGas(GameObject activator, Interactions.Interaction interaction)
        {
            isSpilling = true;
            if (EpisodeController.instance.characters.IsPlayer(activator))
            {
                // Only players are slowed and remembered.
                _activator = activator;
                var pc = EpisodeController.instance.characters.GetPlayerCharacter(activator);
                pc.movement.slowDownKoef = slowDownKoef;
                pc.movement.SlowDownStart();
            }

            anim.Play("start");
            io.hud.SetActiveSlider(true);
            ShowSplash(liquidType, true);
            StartCoroutine(SpillProcess());
            
        }

        private IEnumerator SpillProcess()
        {
            while (isSpilling && currentCapasity > 0)
            {
                yield return new WaitForEndOfFrame();
                SpillAction();
            }

            // An empty canister switches to the No liquid type and the owner says the empty
            // message. Whatever ended the loop, the line decal is stopped and StopSpillGas runs.
            if (currentCapasity <= 0)
            {
                liquidType = DecalFXObj.DecalE.No;
                owner.hud.Say(emptyContextDLString.Value);
            }
            drawerSpill.StopLineDecal();
            StopSpillGas(null, null);
        }
        
        void SpillAction()
        {
            drawerSpill.BeginLineDecal(liquidType);
            drawerSpill.AddPuddleDecal(liquidType);
            // The fraction is taken before this frame's drain, so 50 of 100 gives 0.5 and halves
            // the stamp size.
            float proc = currentCapasity / maxCapasity;
            drawerExplosion.STAMP_SIZE = _cashedStampSize * proc;
            // Drains spillSpeed * 50 per second regardless of frame rate. With spillSpeed 0.01
            // that is 0.5 per second, so a full 100 lasts about 200 seconds.
            currentCapasity -= spillSpeed * 50 * Time.deltaTime;
            io.hud.SetSliderValue(proc);
            // When empty, spilling stops and the canister in the owner's inventory is replaced by
            // an empty one.
            if (currentCapasity <= 0)
            {
                StopSpillGas(null, null);
                CreateTargetItem(owner.inventory);
            }
            // The spill sound starts once per spill; StopSpillGas clears the flag.
            if (!_isSpillPlaying)
            {
                AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.Canister_Spill);
                _isSpillPlaying = true;
            }
        }

        public void ShowBar(bool value)
        {
            io.hud.SetActiveSlider(value);
        }

        public void UpdateBarValue()
        {
            io.hud.SetSliderValue(currentCapasity / maxCapasity);
        }

        public override void OnDeselectItem()
        {
            StopSpillGas(null, null);
        }

        public void StopSpillGas(GameObject activator, Interactions.Interaction interaction)
        {
            // Internal calls pass null, so the stored player is used to restore movement.
            if (activator == null)
            {
                activator = _activator;
            }

            _isSpillPlaying = false;
            AppController.instance.audio.Stop(gameObject, AudioBank.AudioSample.Canister_Spill, FMOD.Studio.STOP_MODE.IMMEDIATE);
            if (EpisodeController.instance.characters.IsPlayer(activator))
            {
                var pc = EpisodeController.instance.characters.GetPlayerCharacter(activator);
                pc.movement.slowDownKoef = 0;
                pc.movement.SlowDownStop();
            }

            anim.Play("stop");
            isSpilling = false;
            io.hud.SetActiveSlider(false);
            ShowSplash(liquidType, false);
        }

        void ShowSplash(DecalFXObj.DecalE type, bool value)
        {
            gasSplash.gameObject.SetActive(value);
        }

        /// <inheritdoc />
        protected override Interactions.Interaction GetWorldUseInteraction()
        {
            return null;
        }

        /// <inheritdoc />
        protected override Interactions.Interaction GetInventoryUseAim()
        {
            return null;
        }

        public override void FlipItem(int dir)
        {
            // A direction of zero counts as negative.
            if (dir > 0)
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Abs(transform.localScale.z));
            }
            else
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, -Mathf.Abs(transform.localScale.z));
            }
        }

        private void CreateTargetItem(CharacterInventory inventory)
        {
            // Remembers the slot so the replacement can be selected in the same position after the
            // current item is destroyed.
            var currItemIndex = inventory.currentItemIndex;
            inventory.DestroyItem(inventory.GetCurrentItem());
            Item item = Instantiate(EmptyCanisterItem, null);
            EpisodeController.instance.interactables.RegisterInteractabe(item.GetComponent<InteractableObject>());
            inventory.TakeItem(item);
            inventory.SelectItem(currItemIndex);

            // EmptyCanisterItem must carry a CanisterItem, since the new copy is zeroed through
            // it.
            CanisterItem canister = item.GetComponent<CanisterItem>();
            canister.currentCapasity = 0.0f;
            canister.liquidType = DecalFXObj.DecalE.No;
        }
        
        protected override void DropCallback(GameObject activator, Interactions.Interaction interaction)
        {
            // Spilling stops before the base drop, so the slowdown and audio are released while
            // the activator is still at hand.
            if (isSpilling)
            {
                StopSpillGas(activator, interaction);
            }
            io.hud.SetActiveSlider(false);
            base.DropCallback(activator, interaction);
        }
    }
}
