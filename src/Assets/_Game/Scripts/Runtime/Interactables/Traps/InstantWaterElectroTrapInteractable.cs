/*
 * Runs an electric floor trap that also keeps a water puddle growing until it is activated or
 * disarmed. The puddle starts 3 s after Awake, when FillWater begins adding a water decal to
 * DrawerWater every second. The trap is activated by a use interaction or by any hit while unused.
 * It then shocks non-player characters already in the trigger box and those that walk in, for 5
 * electric damage each. It disarms after maxVictimCount distinct victims or when its five-step
 * countdown over disableTime runs out.
 */
using static Assets.Scripts.Audio.AudioBank;
using Interactables.Base.Interactions;
using DranenorGames.CodeZapperUtils.RuntimeDebugTool.Debugger;
using DranenorGames.CodeZapperUtils.RuntimeDebugTool.Debugger.Values;
using Interactables.Base;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Interactables.Traps
{

    public class InstantWaterElectroTrapInteractable : TrapBase, InteractionSource , HitReactable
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
        public Drawer DrawerWater;

        private Actor target;
        private bool enable;
        private int damage = 5;
        private List<int> victimList = new List<int>();
        private Coroutine disarmTimer;

        public void Awake()
        {
            base.Awake();


            ChangeObjectActiveState(activePs, false);
            ChangeObjectActiveState(damageSparksPs, false);
            ChangeObjectRendererState(brokenState, false);

            if (trigger == null)
            {
                Debug.LogWarning("No trigger is attached to this Trap " + gameObject.name);

            }

            trigger.isTrigger = true;
            // First decal after 3 s, then one each second; the method is found by name, so
            // FillWater must keep this name.
            InvokeRepeating("FillWater", 3f, 1.0f);
        }
     
        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (isUsed || enable)
            {
                return new Base.Interactions.Interaction[] { };
            }

            List<Interactables.Base.Interactions.Interaction> interactions = new List<Base.Interactions.Interaction>();
            interactions.Add(new Base.Interactions.GenericInteraction(this.contextHelpDLString.Value, Interactables.Base.Interactions.InteractionType.USE, io, new Base.Interactions.GenericInteraction.InteractionActivationCallback(ActivateTrap)));

            return interactions;
        }

        private void FillWater()
        {
            DrawerWater.AddPuddleDecal(DecalFXObj.DecalE.Water);
        }

        /// <summary>
        /// The parameters default to null so HitReactionCallback can activate the trap with no
        /// activator or interaction.
        /// </summary>
        private void ActivateTrap(GameObject activator = null, Interactables.Base.Interactions.Interaction interaction = null)
        {

            // Puddle growth stops on any activation attempt, even one the guard below rejects.
            CancelInvoke("FillWater");

            if (isUsed || enable)
            {
                return;
            }

            SetUsed(activator, true);

            enable = true;

            foreach (ItemHighlight ill in GetComponentsInChildren<ItemHighlight>()) ill.Disable();

            io.DestroyHud();

            if (AudioOnActive == 0)
                AudioOnActive = AudioSample.Broken_Tech_Stuff;

            AppController.instance.audio.Play(gameObject, AudioOnActive);

            ChangeObjectActiveState(activePs, true);
            ChangeObjectActiveState(damageSparksPs, true);

            TriggerNpc();

            disarmTimer = StartCoroutine(DisarmTrapTimer());
        }

        public void HitReactionCallback(GameObject go)
        {
            // A hit on the unused trap activates it with no user, so SetUsed receives a null
            // activator.
            if (!isUsed)
            {
                ActivateTrap();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Characters are resolved through the actor lookup, and the episode's player check
            // excludes the player.
            CharacterBase ch = EpisodeControllerCharacters.GetActor(other.gameObject);

            if (ch == null) return;

            if (EpisodeController.instance.characters.IsPlayer(other.gameObject)) return;

            // A character entering while lifted is not hit.
            if (enable && !other.GetComponent<Liftable>().lifted)
                Act(ch.health);
            

        }

        private void TriggerNpc()
        {

            IEnumerable<CharacterBase> allCharacters = EpisodeController.instance.characters.GetAllCharacters();

            // Uses each character's cached transform; only pivot positions inside the box count.
            List<CharacterBase> npc = allCharacters.Where(e => trigger.bounds.Contains(e.cashedTransform.position) && !EpisodeController.instance.characters.IsPlayer(e.gameObject)).ToList<CharacterBase>();

            npc.ForEach(e => Act(e.health)); // just act


        }

        /// <summary>
        /// Moves the burst onto the victim, deals 5 electric damage and counts distinct instance
        /// IDs toward maxVictimCount.
        /// </summary>
        private void Act(CharacterHealth ch)
        {
            attackPs.transform.position = ch.cashedTransform.position;
            attackPs.Emit(30);

            ch.ReceiveDamage(damage, DamageType.ELECTRIC);

            if (!victimList.Contains(ch.GetInstanceID()))
                victimList.Add(ch.GetInstanceID());

            if (victimList.Count >= maxVictimCount)
                DisarmTrap();
        }

        /// <summary>
        /// Waits 1/8, 1/8, then three times 1/4 of disableTime; with the default 60 the marks land
        /// at 7.5, 15, 30, 45 and 60 s, so the total is still disableTime.
        /// </summary>
        IEnumerator DisarmTrapTimer()
        {
            yield return new WaitForSeconds(disableTime / 8f);
            
            DrawerObj.ChangeByImpact(DecalFXObj.DecalE.Electricity);

            yield return new WaitForSeconds(disableTime / 8f);

            DrawerObj.ChangeByImpact(DecalFXObj.DecalE.Electricity);

            yield return new WaitForSeconds(disableTime / 4f);

            DrawerObj.ChangeByImpact(DecalFXObj.DecalE.Electricity);

            yield return new WaitForSeconds(disableTime / 4f);

            DrawerObj.ChangeByImpact(DecalFXObj.DecalE.Electricity);

            yield return new WaitForSeconds(disableTime / 4f);

            DrawerObj.ChangeByImpact(DecalFXObj.DecalE.Electricity);

            DisarmTrap();
        }

        public override void DisarmTrap()
        {
            // Cancelling here as well is harmless if activation already stopped the puddle.
            CancelInvoke("FillWater");

            // Stopping the countdown keeps it from disarming again after the victim limit already
            // did.
            if (disarmTimer != null) StopCoroutine(disarmTimer);

            enable = false;
            SetUsed(null, true);
            AppController.instance.audio.StopAllObjAudio(gameObject);

            ChangeObjectActiveState(activePs, false);
            ChangeObjectActiveState(damageSparksPs, false);
            

            // The trap's own renderer is hidden only when a broken model exists to show in its
            // place.
            if (brokenState != null)
            {
                ChangeObjectRendererState(gameObject, false);
            }
            ChangeObjectRendererState(brokenState, true);
        }

        private void ChangeObjectActiveState(GameObject go, bool state)
        {
            if (go != null) go.SetActive(state);
        }

        private void ChangeObjectRendererState(GameObject go, bool state)
        {
            if (go != null) go.GetComponent<Renderer>().enabled = state;
        }
    }
}
