/*
 * Adds aiming and throwing to items. While held, the item offers an aim prompt when the player is
 * not aiming, and a throw interaction while aiming and not driving. ThrowCallback drops the item
 * and starts it along the owner's last aim path. Each physics step, FixedUpdate box-casts the
 * movement since the previous step to look for hits, then calls Throwing, which moves the
 * rigidbody point by point along the path. Hitting something or reaching the end of the path calls
 * TrajectoryFinish, which detaches the item and leaves it to physics.
 */
using Interactables.Base;
using Interactables.Base.Interactions;
using Ui;
using UnityEngine;

namespace Interactables.Items.Base
{
    public abstract class ThrowableItem: Item
    {
        public string throwContextHelp;
        public Transform ObjToRotateTrajectory;
        public float ThrowForce = 50f;
        private bool _startedThrow;
        private bool _detachFromTrajectory;
        private int _idAim;
        private Assets.Scripts.Characters.PlayerCharacter.Aimer.PlayerCharacterAimData _aimVectorData;

        private Vector3 _prevPostion = Vector3.zero;
        private int _ownerId;
        private int _ownerPlayerId;
        /// <summary>
        /// Set only by ThrowCallback; FixedUpdate and Throwing do nothing until it exists.
        /// </summary>
        protected Rigidbody RigidBodyToMove;
        protected PlayerCharacter player;
        private string aimContextHelp = "Aim";
        public DynamicLocalizedString aimContextHelpDLString;
        public DynamicLocalizedString throwContextHelpDLString;
        
        public override void Awake()
        {
            base.Awake();
            aimContextHelpDLString = new DynamicLocalizedString(aimContextHelp.Trim(),
                LocalizationStrings.Category_Interactable);
            throwContextHelpDLString = new DynamicLocalizedString(throwContextHelp.Trim(),
                LocalizationStrings.Category_Interactable);
            
            ShowTrace(false);
            itemType = ItemTypeE.Throwable;
        }

        protected override void OnPickupAnimationCallback(CharacterInventory inventory)
        {
            base.OnPickupAnimationCallback(inventory);
            player = owner.GetComponent<PlayerCharacter>();
        }

        protected override Interaction GetInventoryUseInteraction()
        {
            // The player is resolved lazily from the owner. GetUseInteractions calls this getter
            // before GetInventoryUseAim, so the aim getter can rely on player afterwards.
            if (player == null)
            {
                player = owner.GetComponent<PlayerCharacter>();
            }

            if (player.input.GetAim() && EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).animations
               .isDriving == false)
            {
                return new GenericInteraction(throwContextHelpDLString.Value, InteractionType.USE_ITEM,
                    null, ThrowCallback);
            }

            return null;
        }
        
        protected override Interaction GetInventoryUseAim()
        {
            if (!player.input.GetAim())
            {
                // The callback does nothing; this interaction only carries the aim label and the
                // AIM type.
                return new GenericInteraction(aimContextHelpDLString.Value, InteractionType.AIM,
                    null, (a, b) => { return;});
            }

            return null;
        }

        public void SetPlayerManually(PlayerCharacter playerChar)
        {
            player = playerChar;
        }

        public virtual void ThrowCallback(GameObject activator, Interaction interaction)
        {
            // At least two aim points are required, because point 0 becomes the start position and
            // the initial heading uses the second-to-last point.
            if (EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).aimer.GetLastAimData() == null ||
                EpisodeController.instance.characters.GetPlayerCharacter(owner.playerID).aimer.GetLastAimData().AimVectorsList.Count <= 1)
            {
                return;
            }

            owner.animations.ShowThrow();

            owner.DropItem(this);
            _detachFromTrajectory = false;
            io.inInventory = false;
            RigidBodyToMove = GetComponent<Rigidbody>();
            _startedThrow = true;
            // Index 1 is the first target, since the body is placed at point 0.
            _idAim = 1;
            _aimVectorData = EpisodeController.instance.characters.GetPlayerCharacter(player.playerID).aimer.GetLastAimData();
            if (_aimVectorData.AimVectorsList.Count >= 1)
            {
                RigidBodyToMove.position = _aimVectorData.AimVectorsList[0];
            }

            _ownerId = EpisodeController.instance.characters.GetPlayerCharacter(player.playerID).aimer.GetLastAimData().OwnerId;
            _ownerPlayerId = player.playerID;
            _prevPostion = RigidBodyToMove.position;

                Vector3 direction = _aimVectorData.AimVectorsList[_aimVectorData.AimVectorsList.Count - 2] - transform.position;
                Quaternion rotation = Quaternion.LookRotation(direction);
                 RigidBodyToMove.transform.rotation = rotation;
                RigidBodyToMove.isKinematic = false;
         
            // If the aim path ended at an obstacle closer than 2.3 units, the throw finishes at
            // once instead of following the path.
            if (Vector3.Distance(gameObject.transform.position, _aimVectorData.ObstacleHit.point) < 2.3f)
            {
                TrajectoryFinish(null);
            }
        }

        private void FixedUpdate()
        {
            if (_startedThrow && _detachFromTrajectory == false && RigidBodyToMove != null)
            {
                // The trace shows only while the body has moved more than 0.5 units since the
                // previous step.
                ShowTrace(Vector3.Distance(RigidBodyToMove.position, _prevPostion) > 0.5f);
                
                // Sweeps a box the size of the collider along the movement since the previous
                // step, using the aimer's cast layers.
                RaycastHit[] hits = Physics.BoxCastAll(transform.position,
                    GetCollider().size * 0.5f,
                    (RigidBodyToMove.position - _prevPostion).normalized ,transform.rotation,
                    Vector3.Distance(RigidBodyToMove.position, _prevPostion),
                    EpisodeController.instance.characters.GetPlayerCharacter(_ownerPlayerId).aimer.LayersCast);

                if (hits.Length > 0)
                {
                    foreach (RaycastHit hit in hits)
                    {
                        // Hits on the thrower, matched by the stored aim owner id, or on this item
                        // itself are skipped.
                        if ( hit.transform.GetInstanceID() != _ownerId && hit.transform.GetInstanceID() != transform.GetInstanceID())
                        {
                            Actor actor = hit.transform.GetComponent<Actor>();
                            bool isNotActor = false;

                            if (actor != null)
                            {
                                // Dead or unconscious actors do not stop the throw, so the item
                                // passes through them.
                                if (actor.health.IsDead() || actor.health.IsUnconcious())
                                {
                                    isNotActor = true;
                                }
                            }
                            
                            if (!isNotActor)
                            {
                                Vector3 direction = _aimVectorData.AimVectorsList[_idAim] - transform.position;
                                Quaternion rotation = Quaternion.LookRotation(direction);
                                RigidBodyToMove.transform.rotation = rotation;
                                // The first qualifying hit turns the item toward the current aim
                                // point and ends the trajectory.
                                TrajectoryFinish(hit.collider);
                                break;
                            }
                        }
                    }
                }
            }


            _prevPostion = transform.position;
            Throwing();
        }

        protected virtual void ShowTrace(bool showTrace)
        {
            
        }

        protected virtual void TrajectoryFinish(Collider coll)
        {
            ShowTrace(false);
            _detachFromTrajectory = true;
            RigidBodyToMove.angularVelocity = Vector3.zero;
            // After spin is cleared, adding the current velocity as a force pushes the now free
            // body further along its direction of travel.
            RigidBodyToMove.AddForce(RigidBodyToMove.velocity, ForceMode.Force);
        }
        
        public void Throwing()
        {
            if (_startedThrow == false || RigidBodyToMove == null || _detachFromTrajectory)
            {
                return;
            }
            
            Vector3 aimFin = _aimVectorData.AimVectorsList[_idAim];
            Vector3 direction;
            direction = (aimFin - transform.position).normalized;
            Quaternion rotation = Quaternion.LookRotation(direction);
            if (ObjToRotateTrajectory != null)
            {
                ObjToRotateTrajectory.rotation = rotation;
            }

            RigidBodyToMove.MovePosition(aimFin);

            // The index advances once the body is within 2 units of the current point. For
            // example, with 5 aim points the body moves through indices 1 to 4, and reaching index
            // 5 ends the trajectory.
            if (Vector3.Distance(RigidBodyToMove.position, aimFin) < 2)
            {
                _idAim++;
            }

            if (_idAim > _aimVectorData.AimVectorsList.Count - 1)
            {
                TrajectoryFinish(null);
            }

            _prevPostion = RigidBodyToMove.transform.position;
        }
    }
}
