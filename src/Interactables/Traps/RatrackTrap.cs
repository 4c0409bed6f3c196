/*
 * Truck trap that drives sideways until it hits something or times out. Launching starts the
 * engine shudder and smoke, then after two seconds turns on the headlights and the damage trigger,
 * moves the rigidbody each LateUpdate, scrolls the track textures and lays tire decals. Anything
 * touching the trigger is damaged, and touching Environment or StaticObjects geometry disarms the
 * trap; otherwise it shuts down 15 seconds after it starts moving. Disarming stops motion, lights,
 * audio, smoke and every coroutine, and marks the trap used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Interactables.Base.Interactions;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;
using UnityEngine.Events;


namespace Interactables.Traps
{
    public class RatrackIteractable : TrapBase, InteractionSource, InteractableTriggerCollisionListener
    {
        public float speed = 5f;
        public BoxCollider trigger;
        public Renderer leftTruck;
        public Renderer rightTruck;
        public GameObject cabine;
        public ParticleSystem smokePs;
        public Drawer LeftDrawer;
        public Drawer RightDrawer;
        private BoxCollider col;


        private Vector3 moveDir;
        private bool enable;
        private float shift = 1;
        private float offsetTruck;
        private bool workEngine;
        private Light[] headLights;
        private Bounds prevBounds;
        private LayerMask collisionMask;
        
        private void Awake()
        {
            base.Awake();
            col = GetComponent<BoxCollider>();
            // The travel direction is fixed at Awake from the rotation at that time:
            // Cross(forward, up) points along the object's local left.
            moveDir = Vector3.Cross(rb.transform.forward, rb.transform.up);
            headLights = GetComponentsInChildren<Light>();
            ChageHeadlightsState(false);
            trigger.enabled = false;
            // Layers named Environment and StaticObjects form the mask that stops the truck.
            collisionMask = LayerMask.GetMask("Environment", "StaticObjects");
            smokePs.Stop();
        }

        public void NotifiOnTriggerEnter(Collider other)
        {
            // Tests whether the collider's layer bit is in the mask; for example, layer 9 gives
            // bit 512, and the AND equals 512 only if that layer is included.
            if ((collisionMask & 1 << other.gameObject.layer) == 1 << other.gameObject.layer)
            {
                DisarmTrap();
            }
            Destructable destructableComponent = other.GetComponent<Destructable>();
            if (destructableComponent != null)
            {
                destructableComponent.ReceiveDamage(100, DamageType.PHYSICAL, true);
                AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.Car_Strike);
            }
            CharacterHealth health = other.gameObject.GetComponent<CharacterHealth>();
            if (health != null)
            {
                health.ReceiveDamage(10000, DamageType.PHYSICAL);
                AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.Car_Hit);
            }
        }

        public void NotifiOnTriggerExit(Collider other)
        {
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (isUsed)
            {
                return new List<Interaction>();
            }
            var listInteraction = new List<Interaction>();

            listInteraction.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, Launch));
            return listInteraction;
        }

        void Launch(GameObject activator, Interaction interaction)
        {
            StartCoroutine(DelayStart());
            StartCoroutine(MoveY());
        }

        IEnumerator MoveY()
        {
            while (workEngine)
            {
                yield return new WaitForSeconds(0.05f);
                // Flipping shift every 0.05 s applies -0.02 and then +0.02 to the cabin's Y scale,
                // so the scale toggles between its start value and 0.02 below it.
                shift *= -1;
                cabine.transform.localScale += new Vector3(0, shift * 0.02f, 0);
            }
        }

        IEnumerator DelayStart()
        {
            workEngine = true;
            smokePs.Play();
            // The emission module is a handle onto the particle system, so setting rateOverTime
            // here changes the live system: 20 for the first second, then 5.
            ParticleSystem.EmissionModule emmision = smokePs.emission;
            emmision.rateOverTime = 20;
			AppController.instance.audio.Play(gameObject, AudioBank.AudioSample.Car_Engine, true);
            yield return new WaitForSeconds(1);
            emmision.rateOverTime = 5;
            yield return new WaitForSeconds(1);
            enable = true;
            ChageHeadlightsState(true);
            trigger.enabled = true;
            // The timeout and obstacle update start only once the truck moves, so the 15 seconds
            // count from motion, not from launch.
            StartCoroutine(DisableTrapCor());
            StartCoroutine(UpdateNavigationObstacle());
        }

        void AnimateTruck(float offset_X)
        {
            if (leftTruck == null || rightTruck == null) return;
            leftTruck.materials[0].SetTextureOffset("_MainTex", new Vector2(offset_X, 0));
            rightTruck.materials[0].SetTextureOffset("_MainTex", new Vector2(offset_X, 0));
        }

        void LateUpdate()
        {
            if (enable)
            {
                rb.MovePosition(rb.position + moveDir * Time.deltaTime * speed);
                LeftDrawer.BeginLineDecal(DecalFXObj.DecalE.Tire);
                RightDrawer.BeginLineDecal(DecalFXObj.DecalE.Tire);
                offsetTruck -= 0.05f;
                AnimateTruck(offsetTruck);
            }
        }

        void ChageHeadlightsState(bool state)
        {
            foreach (Light light in headLights)
                light.enabled = state;
        }

        public override void DisarmTrap()
        {
            DisableTrap();
            foreach (ItemHighlight highlight in GetComponentsInChildren<ItemHighlight>())
                highlight.Disable();
            io.DestroyHud();
        }

        private void DisableTrap()
        {
            // Both DisarmTrap and the timeout route through here; SetUsed(null, true) blocks a
            // relaunch, since GetInteractions offers nothing once the trap is used.
            base.DisarmTrap();
            workEngine = false;
            enable = false;
            ChageHeadlightsState(false);
            trigger.enabled = false;
            SetUsed(null, true);
  
			AppController.instance.audio.StopAllObjAudio(gameObject, false, FMOD.Studio.STOP_MODE.IMMEDIATE);
			smokePs.Stop();
            // StopAllCoroutines also ends MoveY, DisableTrapCor and UpdateNavigationObstacle if
            // they are still pending.
            StopAllCoroutines();

        }

        IEnumerator DisableTrapCor()
        {
            yield return new WaitForSeconds(15);
            if (!isUsed)
            {

                DisableTrap();
            }
        }

        IEnumerator UpdateNavigationObstacle()
        {
            yield return new WaitForSeconds(0.3f);
            // Runs once, 0.3 s after motion starts: it refreshes the pathfinding graph over the
            // previous bounds, which are default bounds on the first run, then over the collider
            // bounds grown by 0.5 in total size, and keeps those bounds for the next run.
            AstarPath.active.UpdateGraphs(prevBounds);
            Bounds newBounds = col.bounds;
            newBounds.Expand(0.5f);
            AstarPath.active.UpdateGraphs(newBounds);
            prevBounds = newBounds;
        }
    }


}
