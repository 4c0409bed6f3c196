/*
 * Implements a placeable item that plays music and particles when switched on, and draws up to
 * maxCount nearby non-player characters into the behavior FSM, locking one of its child location
 * nodes for each. Switching on also registers those nodes with the current location. Switching off
 * or being picked up unregisters them and sets Abort on the attracted characters' blackboards;
 * destruction also unregisters them. GetWorldUseInteraction chooses between the on and off
 * interactions from _switchedOn, so the two callbacks alternate. Each switch-on spends one use,
 * and once the uses run out the box is destroyed instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using Assets.Scripts.Misc.EmmiterPool;
using Assets.Scripts.TwitchControllers;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactions = Interactables.Base.Interactions;
using Interactables.Items.Base;
using NodeCanvas.StateMachines;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using Ui;

namespace Interactables.Items
{
    /// <inheritdoc />
    public class BoomBoxItem : Item
    {
        /// <summary>
        /// radius is a strict distance limit for attracted characters, maxCount caps how many are
        /// taken, and useCount is the number of switch-ons left before the box breaks.
        /// </summary>
        public float radius = 20.0f;
        public int maxCount = 5;
        public int useCount = 6;

        public string switchOnContextHelp;
        public string switchOffContextHelp;

        private Interactions.GenericInteraction _switchOnInteraction;
        private Interactions.GenericInteraction _switchOffInteraction;
        private bool _switchedOn;
        /// <summary>
        /// Characters attracted by the latest switch-on. The list is kept after switch-off so they
        /// can be aborted, and it is cleared at the next switch-on.
        /// </summary>
        private List<ActorAi> selectedNpc = new List<ActorAi>();
        private TemporalLocationNode[] _nodes;
        private Animator _anim;
        private AudioBank.AudioSample openAudio = AudioBank.AudioSample.Box_Break;
        private ParticleSystem _ps;

        public FSM behavior;
        private DrawerImpactCaster _drawImp;
        private DynamicLocalizedString switchOnContextHelpDLString;
        private DynamicLocalizedString switchOffContextHelpDLString;

        /// <inheritdoc />
        public override void Awake()
        {
            base.Awake();

            switchOnContextHelpDLString = new DynamicLocalizedString(switchOnContextHelp, LocalizationStrings.Category_Interactable);
            switchOffContextHelpDLString = new DynamicLocalizedString(switchOffContextHelp, LocalizationStrings.Category_Interactable);
            _switchOnInteraction = new Interactions.GenericInteraction(switchOnContextHelpDLString.Value, Interactions.InteractionType.USE, io, OnSwitchOn);
            _switchOffInteraction = new Interactions.GenericInteraction(switchOffContextHelpDLString.Value, Interactions.InteractionType.USE, io, OnSwitchOff);
            _nodes = GetComponentsInChildren<TemporalLocationNode>();
            _anim = GetComponent<Animator>();
            _ps = GetComponentInChildren<ParticleSystem>();
            // Particles and drawer impacts stay off until the box is switched on.
            _ps.Stop();
            _drawImp = GetComponent<DrawerImpactCaster>();
            _drawImp.CanImpact = false;
        }


        private void OnSwitchOn(GameObject activator, Interactions.Interaction interaction)
        {
            // The decrement comes before the check. With the default of 6, the first six
            // switch-ons work (6 becomes 5 and so on down to 0), and the seventh takes it to -1
            // and destroys the box.
            useCount--;
            if (useCount < 0)
            {
                DestroyBoomBox();
                return;
            }

            _switchedOn = true;
            
            Location.current.nodes.RegisterNodes(_nodes);
            _anim.SetBool("Enabled", true);
            _ps.Play();
            AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.PulseMix);
            _drawImp.CanImpact = true;

            selectedNpc.Clear();
            selectedNpc.AddRange(GetNpcInRadius(radius, maxCount));

            selectedNpc.ForEach(e =>
            {
                // One Attract action is queued for each selected character, not once per
                // switch-on.
                if (TwitchController.Instance != null)
                    TwitchController.Instance.AddTwitchAction(TwitchUserID, TwitchAction.TwitchActionE.Attract);

                SetNpcBehavior(e);
            });
        }

        private void DestroyBoomBox()
        {
            // The destroy effect is emitted at once; the object itself is destroyed two seconds
            // later in DelayedDestroy.
            EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.BoomBoxDestroy, transform, false, 15f);
            StartCoroutine(DelayedDestroy());
        }

        IEnumerator DelayedDestroy()
        {
            yield return new WaitForSeconds(2f);
            AppController.instance.audio.PlayOneShot(openAudio, new Vector3());
            Destroy(gameObject);
        }

        private void OnSwitchOff(GameObject activator, Interactions.Interaction interaction)
        {
            _switchedOn = false;
            Location.current.nodes.UnRegisterNodes(_nodes);
            _anim.SetBool("Enabled", false);
            _ps.Stop();
            AppController.instance.audio.Stop(gameObject, AudioBank.AudioSample.PulseMix, FMOD.Studio.STOP_MODE.IMMEDIATE);
            _drawImp.CanImpact = false;

            // Only characters from the last switch-on get Abort set; SetNpcBehavior set it to
            // false when it assigned the behavior.
            selectedNpc.ForEach(e =>
            {
                e.owner.blackboard.SetValue("Abort", true);
            });
        }

        private void SetNpcBehavior(ActorAi actorAi)
        {
            // A character is redirected only when a node is free and it is not already running the
            // behavior FSM, compared by name. With 3 nodes and 5 selected characters, at most 3
            // receive the behavior.
            LocationNode freeNode = GetFreeNode();
            if (freeNode == null || actorAi == null)
                return;

            if (!actorAi.owner.behaviour.name.Equals(behavior.name))
            {
                actorAi.owner.blackboard.SetValue("DynamicNode", freeNode);
                actorAi.owner.blackboard.SetValue("Abort", false);
                // Locking the node makes GetFreeNode skip it for the next character in the same
                // switch-on.
                freeNode.LockBy(EpisodeControllerCharacters.GetActor(actorAi.gameObject), true);
                actorAi.SetNewBehavior(behavior);
            }
        }

        private LocationNode GetFreeNode()
        {
            List<LocationNode> list = new List<LocationNode>();
            list.AddRange(_nodes);
            // Returns the first unlocked node in child order, or null when every node is locked or
            // there are none.
            return list.Find(e => !e.IsLocked());
        }

        public List<ActorAi> GetNpcInRadius(float radius, int maxCount)
        {
            List<CharacterBase> list = EpisodeController.instance.characters.GetAllCharacters().ToList();
            // Keeps characters closer than radius, excluding the player-tagged character and those
            // tagged BOUNCER or SPECIAL. It then takes the first maxCount in character list order,
            // not the nearest ones.
            var actors =
                list.Where(c => Vector3.Distance(c.transform.position, transform.position) < radius &&
                                !c.gameObject.CompareTag("PlayerCharacter") &&
                                !PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(c.gameObject, "BOUNCER") &&
                                !PigeonCoopToolkit.AllTheTags.Internal.AllTheTags.HasTag(c.gameObject, "SPECIAL"))
                    .ToList()
                    .ConvertAll(e => e.GetComponent<ActorAi>()).Take(maxCount).ToList();
            return actors;
        }

        /// <inheritdoc />
        protected override Interactions.Interaction GetInventoryUseInteraction()
        {
            return null;
        }

        /// <inheritdoc />
        protected override Interactions.Interaction GetInventoryUseAim()
        {
            return null;
        }

        /// <inheritdoc />
        protected override Interactions.Interaction GetWorldUseInteraction()
        {
            return _switchedOn ? _switchOffInteraction : _switchOnInteraction;
        }

        /// <inheritdoc />
        protected override void PickupCallBack(GameObject activator, Interactions.Interaction interaction)
        {
            base.PickupCallBack(activator, interaction);
            // Picking the box up while it plays switches it off and releases the attracted
            // characters.
            if (_switchedOn)
                OnSwitchOff(activator, interaction);
        }
        protected override void DropCallback(GameObject activator, Interactions.Interaction interaction)
        {
            base.DropCallback(activator, interaction);

            // A dropped box is reset to the world-aligned rotation.
            transform.rotation = Quaternion.Euler(0,0,0);
        }
        private void OnDestroy()
        {
            Location.current.nodes.UnRegisterNodes(_nodes);
        }
    }
}
