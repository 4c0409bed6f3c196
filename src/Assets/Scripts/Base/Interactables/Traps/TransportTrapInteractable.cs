/*
 * Drives a car-like trap forward when a character uses it, damaging what it hits and exploding on
 * a timer or on impact. LevelInitialized must run first: it subscribes to explosion messages,
 * finds the child DamageTrigger, and parks the body as kinematic in IDLE. Using the trap switches
 * it to ACTIVE. It then either drives WheelColliders (useWheels) or pushes the Rigidbody each
 * physics step, while DisarmByTimer waits disarmDelay seconds. The state field gates interactions,
 * collision handling and the push loop, and hits on environment or static layers either destroy a
 * Destructable or end the run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;

namespace Interactables.Traps
{
    public class TransportTrapInteractable : TrapBase, InteractionSource
    {
        /// <summary>
        /// Acceleration added per second of physics time on the push path, and the motor and brake
        /// torque given to each wheel on the wheel path.
        /// </summary>
        public float speed = 5f;
        /// <summary>
        /// Seconds after activation before DisarmByTimer ends the run.
        /// </summary>
        public float disarmDelay = 6f;
        /// <summary>
        /// Optional; when set, its local position becomes the Rigidbody's center of mass.
        /// </summary>
        public Transform centerOfMass;
        /// <summary>
        /// Each drawer has a tire line decal started every push step or wheel frame while the car
        /// moves.
        /// </summary>
        public List<Drawer> drawerList = new List<Drawer>();
        public bool useWheels;

        /// <summary>
        /// IDLE is set only in LevelInitialized. Use moves it to ACTIVE, and exploding or disarming
        /// moves it to DESTROYED.
        /// </summary>
        private State                      state;
        private DamageTrigger              damageTrigger;
        /// <summary>
        /// Kept so OnExplode can unsubscribe after its first matching message.
        /// </summary>
        private TinyMessenger.TinyMessageSubscriptionToken onExplodeToken;
        /// <summary>
        /// Only hits on the Environment and StaticObjects layers are handled by the collision and
        /// trigger callbacks.
        /// </summary>
        private LayerMask                  collisionMask;
        /// <summary>
        /// The activator whose colliders ignore this car's, kept so DisarmTrap can restore those
        /// collisions.
        /// </summary>
        private GameObject                 CachedGOToIgnoreCollisions;
        
        private enum State
        {
            IDLE,
            ACTIVE,
            DESTROYED
        }
        
        private void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Must be called before use, since the other methods rely on damageTrigger, rb and
        /// collisionMask set here. The DamageTrigger child stays inactive until activation, so the
        /// parked car harms no one.
        /// </summary>
        public void LevelInitialized()
        {
            onExplodeToken = Messenger.episode.Subscribe<ObjectExplodedMessage>(OnExplode);

            damageTrigger = GetComponentInChildren<DamageTrigger>();
            damageTrigger.gameObject.SetActive(false);

            rb = GetComponent<Rigidbody>();

            if (centerOfMass != null)
            {
                rb.centerOfMass = centerOfMass.localPosition;
            }

            rb.isKinematic = true;
            state          = State.IDLE;
            collisionMask  = LayerMask.GetMask(new[] {"Environment", "StaticObjects"});
        }

        /// <summary>
        /// Every explosion in the episode arrives here, so messages about other objects are dropped
        /// first.
        /// </summary>
        private void OnExplode(ObjectExplodedMessage message)
        {
            if (message.explodable.gameObject != gameObject)
            {
                return;
            }

            // DESTROYED ends the MoveCor push loop and blocks further collision handling.
            state = State.DESTROYED;

            // The achievement is granted only when the damage trigger counted 15 or more kills and
            // an AchievementController instance exists.
            if (damageTrigger.KillCount >= 15 && Assets.Scripts.Controllers.Game.AchievementController.AchievementController.Instance != null)
            {
                Assets.Scripts.Controllers.Game.AchievementController.AchievementController.Instance.ProcessAchievement(Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements.EClientGameState.KillCar15Row);
            }
            
            damageTrigger.gameObject.SetActive(false);

            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Explode, gameObject);
            // After unsubscribing, the sound, achievement and trigger shutdown happen at most
            // once.
            Messenger.episode.Unsubscribe<ObjectExplodedMessage>(onExplodeToken);
            damageTrigger.Deactivate();
        }

        /// <summary>
        /// Offers the single USE interaction only while IDLE, so a car that is running or destroyed
        /// cannot be started again.
        /// </summary>
        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (state != State.IDLE)
            {
                return new List<Interaction>();
            }

            var interactions = new List<Interaction>();

            //translate moved to Awake
            interactions.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io,
                (activator, interaction) => OnActivated(activator, interaction)));

            return interactions;
        }

        /// <summary>
        /// Collisions between the activator and the car are switched off first, so the car does not
        /// strike the character who started it. The body then turns dynamic and the damage trigger
        /// goes live with a looping engine sound. One driving method starts, along with the disarm
        /// timer.
        /// </summary>
        private void OnActivated(GameObject activator, Interaction interaction)
        {
            AddIgnoreCollisionToObjects(activator);

            state        = State.ACTIVE;
            rb.isKinematic = false;
            damageTrigger.gameObject.SetActive(true);

            AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.Car_Engine, true);

            if (useWheels)
            {
                StartWheels();
            }
            else
            {
                StartCoroutine(MoveCor());
            }

            StartCoroutine(DisarmByTimer());
        }

        /// <summary>
        /// Pairs every collider under the activator with every collider under the car. For example,
        /// 3 and 5 colliders give 15 IgnoreCollision calls.
        /// </summary>
        void AddIgnoreCollisionToObjects(GameObject activator)
        {
            CachedGOToIgnoreCollisions = activator;
            Collider[] activatorChildColliders = activator.GetComponentsInChildren<Collider>();
            Collider[] myChildColliders = this.gameObject.GetComponentsInChildren<Collider>();
            foreach (Collider c in activatorChildColliders)
            {
                foreach (Collider d in myChildColliders)
                {
                    Physics.IgnoreCollision(c, d);
                }
            }
        }
        
        /// <summary>
        /// Walks the same collider pairs as AddIgnoreCollisionToObjects and turns collision back on
        /// for each.
        /// </summary>
        void RemoveIgnoreCollisionFromObjects(GameObject activator)
        {
            Collider[] activatorChildColliders = activator.GetComponentsInChildren<Collider>();
            Collider[] myChildColliders = this.gameObject.GetComponentsInChildren<Collider>();
            foreach (Collider c in activatorChildColliders)
            {
                foreach (Collider d in myChildColliders)
                {
                    Physics.IgnoreCollision(c, d, false);
                }
            }
        }
        
        

        /// <summary>
        /// After disarmDelay, a car still ACTIVE explodes, and running wheels are stopped.
        /// DisarmTrap then runs in every case.
        /// </summary>
        private IEnumerator DisarmByTimer()
        {
            yield return new WaitForSeconds(disarmDelay);

            if (state == State.ACTIVE)
            {
                StopAudioAndExplode();
            }
            if (isActive)
            {
                if (useWheels)
                {
                    StopWheels();
                }
            }

            DisarmTrap();
        }

        /// <summary>
        /// While ACTIVE, each physics step adds speed × Time.deltaTime along the forward axis. For
        /// example, speed 5 and a 0.02 s step add 0.1 m/s per step, so the car keeps gaining speed
        /// until the state changes.
        /// </summary>
        private IEnumerator MoveCor()
        {
            while (state == State.ACTIVE)
            {
                rb.velocity += transform.forward * speed * Time.deltaTime;
                drawerList.ForEach(e => e.BeginLineDecal(DecalFXObj.DecalE.Tire));
                yield return new WaitForFixedUpdate();
            }

            // After leaving ACTIVE the body coasts and is made kinematic only once its speed is
            // 0.2 or below, checked every frame.
            while (rb.velocity.magnitude > 0.2f)
            {
                yield return null;
            }

            rb.isKinematic = true;
        }

        /// <summary>
        /// Turns off highlights, marks the car DESTROYED, removes the HUD of each child
        /// InteractableObject and flags it used, then restores collisions with the cached
        /// activator.
        /// </summary>
        public override void DisarmTrap()
        {
            base.DisarmTrap();
            foreach (var itemHighlight in GetComponentsInChildren<ItemHighlight>())
            {
                itemHighlight.Disable();
            }

            state        = State.DESTROYED;
            
            var destructables = GetComponentsInChildren<InteractableObject>();
            for (int i = 0; i < destructables.Length; i++)
            {
                destructables[i].DestroyHud();
                destructables[i].isUsed = true;
            }

            if (CachedGOToIgnoreCollisions != null)
            {
                RemoveIgnoreCollisionFromObjects(CachedGOToIgnoreCollisions);
            }
        }


        #region Wheels

        /// <summary>
        /// Runs while isActive. At each end of frame it starts tire decals and spins wheelMeshes[i]
        /// about X by wheelCols[i].rpm degrees. This spin is not scaled by frame time, and the two
        /// arrays must be index-aligned.
        /// </summary>
        public IEnumerator UpdateWheels()
        {
            while(isActive)
            {
                yield return new WaitForEndOfFrame();
                drawerList.ForEach(e => e.BeginLineDecal(DecalFXObj.DecalE.Tire));
                for (int i = 0; i < wheelMeshes.Length; i++)
                {
                    wheelMeshes[i].transform.Rotate(wheelCols[i].rpm,0.0f,0.0f);
                }
            }
        }

        private void AddMotorTorque(float value)
        {
            for (int i = 0; i < wheelCols.Length; i++)
            {
                wheelCols[i].motorTorque = value;
            }
        }
        
        private void AddBrakeTorque(float value)
        {
            for (int i = 0; i < wheelCols.Length; i++)
            {
                wheelCols[i].brakeTorque = value;
            }
        }

        /// <summary>
        /// On the wheel path, speed is used as each wheel's motor torque.
        /// </summary>
        void StartWheels()
        {
            AddMotorTorque(speed);
            isActive = true;
            StartCoroutine(UpdateWheels());
        }

        /// <summary>
        /// Clearing isActive ends UpdateWheels. The car then brakes with speed as torque, cuts the
        /// motor and parks the body as kinematic.
        /// </summary>
        void StopWheels()
        {
            isActive = false;
            AddBrakeTorque(speed);
            AddMotorTorque(0.0f);
            rb.isKinematic = true;
        }
        
        public WheelCollider[] wheelCols;
        public GameObject[] wheelMeshes;

        #endregion
        
        /// <summary>
        /// True only between StartWheels and StopWheels.
        /// </summary>
        private bool isActive;
        /// <summary>
        /// Handles hits only while ACTIVE and only on masked layers. The test holds when the
        /// layer's bit is already in the mask: if bit n is set, OR-ing 1 &lt;&lt; n leaves the
        /// value unchanged. A Destructable on the hit object or its children takes 1000 physical
        /// damage and the car keeps going. Any other hit ends the run.
        /// </summary>
        private void OnCollisionEnter(Collision other)
        {
            if (state != State.ACTIVE)
            {
                return;
            }

            if (collisionMask == (collisionMask | (1 << other.collider.gameObject.layer)))
            {
                Destructable trigger = other.gameObject.GetComponent<Destructable>();

                if (trigger == null)
                {
                    trigger = other.gameObject.GetComponentInChildren<Destructable>();
                }

                if (trigger != null)
                {
                    trigger.ReceiveDamage(1000f, DamageType.PHYSICAL, true, String.Empty);
                }
                else
                {
                    StopAudioAndExplode();
                    StopWheels();
                }
            }

            
        }
        
        
        /// <summary>
        /// Same rule as OnCollisionEnter, but the Destructable is looked up only on the entered
        /// object itself, not its children.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (state != State.ACTIVE)
            {
                return;
            }

            if (collisionMask == (collisionMask | (1 << other.gameObject.layer)))
            {
               Destructable trigger = other.gameObject.GetComponent<Destructable>();

               if (trigger != null)
               {
                   trigger.ReceiveDamage(1000f, DamageType.PHYSICAL, true, String.Empty);
               }
               else
               {
                   StopAudioAndExplode();
                   StopWheels();
               }
            }
        }

        /// <summary>
        /// Silences the engine loop, plays the strike sound, asks the Explodable to explode, and
        /// disarms. The object must carry an Explodable component.
        /// </summary>
        private void StopAudioAndExplode()
        {
            AppController.instance.audio.StopAllObjAudio(gameObject);
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Car_Strike, gameObject);
                
            GetComponent<Explodable>().ExplodeIfPossible();
            DisarmTrap();
        }
    }
}
