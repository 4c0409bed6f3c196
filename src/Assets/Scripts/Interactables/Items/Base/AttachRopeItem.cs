/*
 * Turns an inventory item into a two-anchor rope launcher. While the player aims, the first use
 * puts the slave anchor at the aim point and stretches the rope from the master anchor to it. The
 * second use puts the master anchor and throws the item along the recorded aim path. FixedUpdate
 * and Throwing move the rigidbody from waypoint to waypoint and sweep for hits. TrajectoryFinish
 * then freezes the item and PrepareRope enables the rope, after which Update keeps the item on the
 * master anchor. Pickup, rope breakage and slave removal all return the anchors to the item as
 * children at local zero.
 */
using Assets.Scripts.Characters.PlayerCharacter.Aimer;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Interactables.Items.Base
{
    public abstract class AttachRopeItem : Item
    {
        /// <summary>
        /// Localization keys; Start wraps each of these four strings in a DynamicLocalizedString
        /// under the interactable category, and the prompts read .Value from those wrappers.
        /// </summary>
        public string aimContextHelp;
        public string removeAnchorContextHelp;
        public string firstContextHelp, secondContextHelp;
        /// <summary>
        /// Rigidbody position at the previous physics step; FixedUpdate uses it as the start of the
        /// sphere-cast segment.
        /// </summary>
        private Vector3 _prevPostion = Vector3.zero;
        /// <summary>
        /// Holds a prefab in the inspector, but Start overwrites it with the instantiated copy, so
        /// after Start it refers to the live rope object.
        /// </summary>
        public GameObject prefRopeComponent;


        /// <summary>
        /// Copy of the aimer's waypoints taken at throw time; _idAim indexes the waypoint the item
        /// is currently moving toward.
        /// </summary>
        private List<Vector3> _aimVectorList = new List<Vector3>();
        private int _idAim;
        /// <summary>
        /// Instance id from the aim data; hits whose transform has this id are skipped so the throw
        /// does not stop on its owner.
        /// </summary>
        private int _ownerId;
        private PlayerCharacter player;
        private RopeComponent rope;
        private GameObject masterAnchor;
        private GameObject slaveAnchor;
        /// <summary>
        /// True from ConnectSlaveAnchor until pickup, slave removal or rope break; selects which
        /// aim prompt is offered and whether PrepareRope does anything.
        /// </summary>
        private bool slaveAnchorConnected = false;
        Rigidbody RigidBodyToMove;
        private Ui.DynamicLocalizedString aimContextHelpDLString;
        private Ui.DynamicLocalizedString removeAnchorContextHelpDLString;
        private Ui.DynamicLocalizedString firstContextHelpDLString;
        private Ui.DynamicLocalizedString secondContextHelpDLString;
        private LayerMask layermask;

        /// <summary>
        /// _startedThrow is set by ThrowCallback, _detachFromTrajectory by TrajectoryFinish to stop
        /// path following, and _delivered by PrepareRope to pin the item to the master anchor.
        /// </summary>
        private bool _startedThrow;
        private bool _detachFromTrajectory;
        private bool _delivered;

        protected AttachRopeItem()
        {
        }

        private void Start()
        {
            RigidBodyToMove = GetComponent<Rigidbody>();
            // Replaces the prefab reference with a scene instance, so the rope and its onBreakRope
            // subscription belong to this item's own copy.
            prefRopeComponent = Instantiate(prefRopeComponent);
            rope = prefRopeComponent.GetComponent<RopeComponent>();
            rope.onBreakRope += OnBreakRopeAction;
            InitAnchors();
            aimContextHelpDLString = new Ui.DynamicLocalizedString(this.aimContextHelp, Ui.LocalizationStrings.Category_Interactable);
            removeAnchorContextHelpDLString = new Ui.DynamicLocalizedString(this.removeAnchorContextHelp, Ui.LocalizationStrings.Category_Interactable);
            firstContextHelpDLString = new Ui.DynamicLocalizedString(this.firstContextHelp, Ui.LocalizationStrings.Category_Interactable);
            secondContextHelpDLString = new Ui.DynamicLocalizedString(this.secondContextHelp, Ui.LocalizationStrings.Category_Interactable);
            itemType = ItemTypeE.AttachRope;
            // Only finds a player when the item starts under a PlayerCharacter;
            // OnPickupAnimationCallback fills it in for items picked up later.
            player = GetComponentInParent<PlayerCharacter>();
        }

        protected override void OnPickupAnimationCallback(CharacterInventory inventory)
        {
            base.OnPickupAnimationCallback(inventory);

            if (owner != null)
                player = owner.GetComponent<PlayerCharacter>();
        }

        protected override void PickupCallBack(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            base.PickupCallBack(activator, interaction);
            // Pulls both anchors back under the item and resets the rope, so picking the item up
            // takes down any rope it had placed.
            InitAnchors();
            slaveAnchorConnected = false;
            rope.Reset();
        }

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
        {
            // While aiming, the inventory use slot stays empty; GetInventoryUseAim supplies the
            // aim-mode prompts instead.
            if (player.input.GetAim())
                return null;

            // Removal is offered only when the player stands within 1 unit of a placed slave
            // anchor.
            if (slaveAnchorConnected && Vector3.Distance(player.transform.position, slaveAnchor.transform.position) < 1.0f)
            {
                return new Interactables.Base.Interactions.GenericInteraction(removeAnchorContextHelpDLString.Value, Interactables.Base.Interactions.InteractionType.USE_ITEM, null, RemoveSlaveAnchor);
            }

            return null;
        }

        private void RemoveSlaveAnchor(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            slaveAnchor.transform.parent = gameObject.transform;
            slaveAnchor.transform.localPosition = Vector3.zero;
            rope.Reset();
            slaveAnchorConnected = false;
        }

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseAim()
        {
            // Not aiming yet: return an AIM prompt whose action does nothing, only to show the aim
            // help text.
            if (!player.input.GetAim())
                return new Interactables.Base.Interactions.GenericInteraction(aimContextHelpDLString.Value, Interactables.Base.Interactions.InteractionType.AIM, null, delegate { });

            // The first use while aiming places the slave end. Once it is placed, the next use
            // places the master end and throws.
            if (!slaveAnchorConnected)
            {
                return new Interactables.Base.Interactions.GenericInteraction(firstContextHelpDLString.Value, Interactables.Base.Interactions.InteractionType.USE_ITEM, null, ConnectSlaveAnchor);
            }

            if (slaveAnchorConnected)
            {
                return new Interactables.Base.Interactions.GenericInteraction(secondContextHelpDLString.Value, Interactables.Base.Interactions.InteractionType.USE_ITEM, null, ConnectMasterAnchor);
            }

            return null;
        }

        private void ConnectSlaveAnchor(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            ConnectAnchorInternal(slaveAnchor);
            // The master anchor is still a child of the item here, so the rope runs from the item
            // to the placed slave anchor until the throw.
            rope.InitRope(masterAnchor, slaveAnchor);
            slaveAnchorConnected = true;
        }

        private void ConnectMasterAnchor(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            ConnectAnchorInternal(masterAnchor);

            ThrowCallback(activator, interaction);
        }
        /// <summary>
        /// The aim point's height is clamped to 0..1.5, so an aim point at y 3.2 is used at y 1.5.
        /// The anchor is unparented first so it keeps a world position, then snapped onto the
        /// nearest interactable when one is close, else placed at the clamped point.
        /// </summary>
        private void ConnectAnchorInternal(GameObject anchor)
        {
            Vector3 temp = GetAimPosition();
            temp.y = Mathf.Clamp(temp.y, 0f, 1.5f);
            anchor.transform.parent = null;
            if (!AttachTonearbyObject(anchor, temp))
                anchor.transform.position = temp;
        }
        private void Update()
        {
            if (_delivered)
            {
                // After delivery the rigidbody is moved to the master anchor every frame, so it
                // follows the anchor if that anchor was parented to a moving interactable.
                RigidBodyToMove.MovePosition(masterAnchor.transform.position);
            }
        }

        private Vector3 GetAimPosition()
        {
            var aimData = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).aimer.GetLastAimData();
            // The last aim waypoint is used when the aim reached its target; otherwise the
            // obstacle hit point replaces it.
            Vector3 pos = aimData.AimVectorsList.Last();

            if (!aimData.HasReachedTarget)
                pos = aimData.ObstacleHit.point;

            return pos;

        }

        protected override void DropCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            base.DropCallback(activator, interaction);
            // Dropping the item enables the rope only when a slave anchor is connected, as
            // PrepareRope checks.
            PrepareRope();
        }

        private bool AttachTonearbyObject(GameObject anchor, Vector3 pos)
        {
            // The non-allocating overlap fills at most 20 colliders within 1.5 units; any beyond
            // that are not considered.
            Collider[] results = new Collider[20];
            int amount = Physics.OverlapSphereNonAlloc(pos, 1.5f, results, 526336);
            if (amount <= 0) return false;

            // Tracks the nearest InteractableObject by its transform origin. Candidates whose
            // origin is 100 or more from the point are never chosen, even if their collider
            // overlaps the sphere.
            float temporalDist = 100f;
            Interactables.Base.InteractableObject objectToAttach = null;
            for (int i = 0; i < amount; i++)
            {
                Interactables.Base.InteractableObject io = results[i].GetComponent<Interactables.Base.InteractableObject>();
                if (io == null) continue;

                if (Vector3.Distance(io.transform.position, pos) < temporalDist)
                {
                    temporalDist = Vector3.Distance(io.transform.position, pos);
                    objectToAttach = io;
                }
            }
            if (objectToAttach != null)
            {
                anchor.transform.parent = objectToAttach.gameObject.transform;
                // The anchor sits 0.7 above the chosen object's origin, measured in that object's
                // local space.
                anchor.transform.localPosition = Vector3.zero + new Vector3(0f, 0.7f, 0f);
                return true;
            }
            return false;
        }

        private void PrepareRope()
        {
            if (!slaveAnchorConnected) return;
            rope.EnableRope();
            _delivered = true;
        }

        /// <summary>
        /// Sends both anchors back to the item and clears the slave flag when the rope reports a
        /// break; subclasses may extend this.
        /// </summary>
        protected virtual void OnBreakRopeAction()
        {
            InitAnchors();
            slaveAnchorConnected = false;
        }

        private GameObject CreateAnchor(string name)
        {
            var tempItm = new GameObject();
            tempItm.transform.parent = gameObject.transform;
            // The world position is set first but then overwritten by the local position, leaving
            // the anchor at the item's origin.
            tempItm.transform.position = Vector3.zero;
            tempItm.transform.localPosition = Vector3.zero;
            tempItm.name = name;
            return tempItm;
        }

        /// <summary>
        /// Creates each anchor once and afterwards only re-parents it and zeroes its local
        /// position, so repeated calls reuse the same GameObjects.
        /// </summary>
        private void InitAnchors()
        {
            if (masterAnchor == null)
            {
                masterAnchor = CreateAnchor("MasterRopeAnchor");
            }
            else
            {
                masterAnchor.transform.parent = gameObject.transform;
                masterAnchor.transform.localPosition = Vector3.zero;
            }

            if (slaveAnchor == null)
            {
                slaveAnchor = CreateAnchor("SlaveRopeAnchor");
            }
            else
            {
                slaveAnchor.transform.parent = gameObject.transform;
                slaveAnchor.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Does nothing unless the owner's aimer has aim data with at least one waypoint. Otherwise
        /// it copies the path, layers and owner id, drops the item and makes the rigidbody dynamic
        /// so FixedUpdate starts driving it.
        /// </summary>
        protected virtual void ThrowCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            if(EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).aimer.GetLastAimData() != null &&
                EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).aimer.GetLastAimData().AimVectorsList.Count > 0)
            {
                _aimVectorList = new List<Vector3>(EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).aimer.GetLastAimData().AimVectorsList);
                layermask = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).aimer.LayersCast;
                _ownerId = EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).aimer.GetLastAimData().OwnerId;
                owner.animations.ShowThrow();
                owner.DropCurrentItem();

                _detachFromTrajectory = false;
                _startedThrow = true;
                // With 5 waypoints the throw starts at index 1 and the body is placed on waypoint
                // 1 at once. With a single waypoint the index stays 0 and the body stays where it
                // is.
                _idAim = _aimVectorList.Count > 1 ? 1 : 0;

                if (_aimVectorList.Count > 1)
                {
                    RigidBodyToMove.position = this._aimVectorList[1];
                }

                _prevPostion = RigidBodyToMove.position;

                // Faces the item toward the final waypoint, which is the end of the throw path.
                Vector3 forwardPos = _aimVectorList[_aimVectorList.Count - 1] - transform.position;
                Quaternion rotation = Quaternion.LookRotation(forwardPos);
                RigidBodyToMove.transform.rotation = rotation;

                RigidBodyToMove.isKinematic = false;
            }
        }

        /// <summary>
        /// During flight, each physics step sweeps a 0.4-radius sphere from the previous position
        /// to the current one. The first hit that is neither the owner nor the item itself ends the
        /// trajectory there.
        /// </summary>
        private void FixedUpdate()
        {
            if (this._startedThrow && !this._detachFromTrajectory && RigidBodyToMove != null)
            {
                // The trace is shown only when the body moved more than 0.5 since the last step.
                ShowTrace(Vector3.Distance(RigidBodyToMove.position, _prevPostion) > 0.5f);

                var temp = RigidBodyToMove.position - _prevPostion;
                Ray ray = new Ray(_prevPostion, temp.normalized);

                RaycastHit[] results = Physics.SphereCastAll(ray, 0.4f, Vector3.Distance(RigidBodyToMove.position, _prevPostion), (int)layermask);

                if (results.Length > 0)
                {
                    foreach (var collider in results)
                    {
                        if (collider.transform.GetInstanceID() != _ownerId && collider.transform.GetInstanceID() != transform.GetInstanceID())
                        {
                            // Before stopping, the item is turned to face the waypoint it was
                            // heading for.
                            Vector3 forwardPos = this._aimVectorList[this._idAim] - transform.position;
                            Quaternion rotation = Quaternion.LookRotation(forwardPos);
                            RigidBodyToMove.transform.rotation = rotation;

                            TrajectoryFinish(collider.collider);
                            // Snaps the item to the contact point of the sweep, so it lands where
                            // the hit was detected rather than where the step ended.
                            transform.position = collider.point;
                            break;
                        }
                    }
                }

            }
            // Runs every physics step, even when idle; Throwing itself returns early unless a
            // throw is in progress.
            _prevPostion = this.transform.position;
            this.Throwing();

        }

        /// <summary>
        /// Hook for subclasses to show or hide a flight trail; empty here.
        /// </summary>
        protected virtual void ShowTrace(bool showTrace)
        {

        }

        /// <summary>
        /// coll is null when the path ran out without a hit. This stops path following, clears
        /// spin, makes the body kinematic and then enables the rope through PrepareRope.
        /// </summary>
        protected virtual void TrajectoryFinish(Collider coll)
        {
            ShowTrace(false);
            _detachFromTrajectory = true;
            RigidBodyToMove.angularVelocity = Vector3.zero;

            RigidBodyToMove.AddForce(RigidBodyToMove.velocity, ForceMode.Force);
            RigidBodyToMove.isKinematic = true;
            PrepareRope();
            this.OnProjectiveArrived();
        }

        /// <summary>
        /// MovePosition takes effect on the next physics step. The index advances once the body is
        /// within 2.0 of the current waypoint, so with 4 waypoints the trajectory ends when _idAim
        /// reaches 4.
        /// </summary>
        public void Throwing()
        {
            if (!this._startedThrow || RigidBodyToMove == null || _detachFromTrajectory)
                return;

            var toPos = _aimVectorList[_idAim];
            RigidBodyToMove.MovePosition(toPos);
            if (Vector3.Distance(RigidBodyToMove.position, _aimVectorList[_idAim]) < 2.0f)
            {
                _idAim++;
            }

            if (_idAim > _aimVectorList.Count - 1)
            {
                TrajectoryFinish(null);
            }
            _prevPostion = RigidBodyToMove.transform.position;
        }

        private void OnProjectiveArrived()
        {
        }
    }
}
