/*
 * A motorized chair that, when used, drives on its WheelColliders for driveTime seconds and hurts
 * the characters it meets. It then brakes, parks and refreshes the A* pathfinding graph around
 * where it stopped. The isActive flag ties the parts together: ActivateTrap sets it, UpdateWheels
 * and OnTriggerEnter act only while it holds, and DriveTimeCheck clears it. Use is one-shot
 * through TrapBase.isUsed.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;

namespace Interactables.Traps
{
    public class WheelchairInteractable : TrapBase, InteractionSource
    {
        public   BoxCollider trigger;
        public   float       driveTime = 5f;
        public   float       force     = 10f;
        public   int         damage    = 3;

        #region CarSettings
        public WheelCollider[] wheelCols = new WheelCollider[4];

        public GameObject[] wheelMeshes = new GameObject[4];

        /// <summary>
        /// True only while the chair is driving.
        /// </summary>
        private bool isActive;

        private Collider col;

        /// <summary>
        /// The area last refreshed in the pathfinding graph, so the next refresh also covers where
        /// the chair stood before.
        /// </summary>
        private Bounds prevBounds;

        public Transform centerMass;
        #endregion

        private Vector3         startPos;
        private BoxCollider     collider;
        
        /// <summary>
        /// trigger and centerMass must be assigned. The body stays kinematic until activation.
        /// </summary>
        public void Awake()
        {
            base.Awake();
            
            if (trigger == null)
            {
                Debug.LogWarning("No trigger is attached to this Trap " + gameObject.name);
            }

            trigger.isTrigger        = true;
            col  = GetComponent<Collider>();
            collider = GetComponent<BoxCollider>();
            
            rb.centerOfMass = centerMass.localPosition;
            rb.isKinematic  = true;
            startPos        = this.transform.position;
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            //translate moved to Awake
            
            if (isUsed)
            {
                return new List<Interaction>();
            }

            var interactions = new List<Interaction>();
            interactions.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io,
                (activator, interaction) => ActivateTrap(activator, interaction)));
          
            return interactions;
        }

        /// <summary>
        /// Every wheel gets motor torque -force, so the chair drives in the wheels' reverse
        /// direction. The wheel spin and drive timer coroutines start together.
        /// </summary>
        private void ActivateTrap(GameObject activator, Interaction interaction)
        {
            if (isUsed == true)
            {
                return;
            }
            SetUsed(activator);
            foreach (var itemHighlight in GetComponentsInChildren<ItemHighlight>())
            {
                itemHighlight.Disable();
            }

            io.DestroyHud();
            rb.isKinematic = false;
            isActive       = true;                
            AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.ElectroMotor, true);
            AddMotorTorque(-force);
            StartCoroutine(UpdateWheels());
            StartCoroutine(DriveTimeCheck());
        }
        
         /// <summary>
         /// At each end of frame while isActive, wheelMeshes[i] spins about X by wheelCols[i].rpm
         /// degrees. The arrays must be index-aligned and hold four entries each by default.
         /// </summary>
         public IEnumerator UpdateWheels()
        {
            while(isActive)
            {
                yield return new WaitForEndOfFrame();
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
        /// Clearing isActive ends UpdateWheels and the damage in OnTriggerEnter. The 1000 brake
        /// torque, zero motor torque and kinematic body freeze the chair before the graph update.
        /// </summary>
        public IEnumerator DriveTimeCheck()
        {
            yield return new WaitForSeconds(driveTime);
            isActive = false;
            AddBrakeTorque(1000);
            AddMotorTorque(0f);
            rb.isKinematic = true;
            
            UpdateGraph();
          
            AppController.instance.audio.StopAllObjAudio(gameObject);
            
            StopCoroutine(UpdateWheels());
        }
        
        /// <summary>
        /// Refreshes the old area first, then the collider's current bounds grown in size by 0.5 on
        /// each axis, and stores those bounds. On the first call, prevBounds is still the default
        /// zero-size box at the origin.
        /// </summary>
        public void UpdateGraph()
        {
            if (this.col == null)
            {
                return;
            }

            AstarPath.active.UpdateGraphs(prevBounds);
            Bounds newBounds = this.col.bounds;
            newBounds.Expand(0.5f);
            AstarPath.active.UpdateGraphs(newBounds);
            prevBounds = newBounds;
        }

        /// <summary>
        /// A player, found by tag, takes 10 non-lethal damage, and the chair's own BoxCollider is
        /// turned off for one second. Any other character with CharacterHealth takes physical
        /// damage, 3 by default.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (!isActive)
            {
                return;
            }

            CharacterHealth health = other.gameObject.GetComponent<CharacterHealth>();

            if (health == null)
            {
                return;
            }

            if (other.gameObject.CompareTag("PlayerCharacter"))
            {
                collider.enabled = false;
                health.ReceiveNonLethalDamage(10f, string.Empty);
                StartCoroutine(EnableCollider());
            }
            else
            {
                health.ReceiveDamage(damage, DamageType.PHYSICAL);
            }
        }

        private IEnumerator EnableCollider()
        {
            yield return new WaitForSeconds(1f);
            
            collider.enabled = true;
        }
        
        /// <summary>
        /// Does not call the base hook. It removes highlights and the HUD, then destroys the object
        /// at once.
        /// </summary>
        public override void DisarmTrap()
        {
            foreach (var itemHighlight in GetComponentsInChildren<ItemHighlight>())
            {
                itemHighlight.Disable();
            }

            io.DestroyHud();

            Destroy(gameObject);
        }
    }
}
