/*
 * A wheel that a character can aim and kick so it rolls away, knocking out characters it touches
 * while rolling. When upright (local X within 10 degrees of 270), it offers a kick and a 10-degree
 * turn and shows an aim arrow. Otherwise it offers only a reset. A kick pushes the Rigidbody along
 * its local right axis. Process then follows the roll, drawing a tire or burning-oil trail, and
 * clears _launchWheel when the wheel stops so the interactions return.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Ui;
using DG.Tweening;
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;

namespace Interactables.Traps
{
    public class WheelStuningTrapInteractable : TrapBase, InteractionSource
    {
        public float           speed;

        /// <summary>
        /// True from the kick until the wheel stops; it blocks interactions and arms the knockout
        /// trigger.
        /// </summary>
        private bool _launchWheel;
        private Collider _interactCollider;
        private Flamable flamable;
        public Drawer drawer;
        public string contextRotateHelp;
        public string contextResetHelp;

        private int timer = 500;
        
        private DynamicLocalizedString contextRotateDLString;
        private DynamicLocalizedString contextResetDLString;

        public GameObject arrow;

        /// <summary>
        /// arrow must be assigned and starts hidden; a Flamable component is needed by Process.
        /// </summary>
        private void Awake()
        {
            base.Awake();
            
            rb               = GetComponent<Rigidbody>();
            flamable         = GetComponent<Flamable>();
            _interactCollider = GetComponent<BoxCollider>();

            arrow.SetActive(false);
            
            
            contextRotateDLString = new DynamicLocalizedString(contextRotateHelp, LocalizationStrings.Category_Interactable);
            contextResetDLString = new DynamicLocalizedString(contextResetHelp, LocalizationStrings.Category_Interactable);
        }

        /// <summary>
        /// Mathf.DeltaAngle wraps around 360. For example, x = 275 gives 5, so kick and rotate are
        /// offered, while x = 0 gives -90, whose magnitude of 90 exceeds 10, so only reset is
        /// offered.
        /// </summary>
        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            var interactions = new List<Interaction>();
            if (_launchWheel == true)
            {
                return interactions;
            }

            //translate moved to Awake


            if (Mathf.Abs(Mathf.DeltaAngle(transform.localEulerAngles.x, 270)) > 10)
            {
                interactions.Add(new GenericInteraction(contextResetDLString.Value, InteractionType.USE_ITEM, io,
                    (activator, interaction) => ResetWheel(activator, interaction)));
            }
            else
            {
                interactions.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io,
                    (activator, interaction) => MoveWheel(activator, interaction)));
                interactions.Add(new GenericInteraction(contextRotateDLString.Value, InteractionType.USE_ITEM, io,
                    (activator, interaction) => RotateWheel(activator, interaction)));
                
                if (arrow.activeSelf == false)
                {
                    arrow.SetActive(true);
                }
            }

            return interactions;
        }

        /// <summary>
        /// Each use turns the wheel 10 degrees about local Z, which changes the direction of the
        /// later push along transform.right.
        /// </summary>
        private void RotateWheel(GameObject activator, Interaction interaction)
        {
            transform.Rotate(Vector3.forward * 10);
        }

        /// <summary>
        /// Only while rolling: any CharacterHealth touched takes 10000 non-lethal damage credited
        /// to TwitchUserID.
        /// </summary>
        public void OnTriggerEnter(Collider other)
        {
            if (_launchWheel == false)
            {
                return;
            }

            CharacterHealth health = other.gameObject.GetComponent<CharacterHealth>();
            if (health != null)
            {
                health.ReceiveNonLethalDamage(10000f, TwitchUserID);
            }
        }

        /// <summary>
        /// Sets local X back to 270 and keeps Y and Z, which makes kick and rotate available again.
        /// </summary>
        private void ResetWheel(GameObject activator, Interaction interaction)
        {
            transform.localEulerAngles = new Vector3(270, transform.localEulerAngles.y, transform.localEulerAngles.z);
        }

        /// <summary>
        /// The kick sound plays at the world origin. SetUsed keeps its default, so only a PLAYER
        /// activator publishes UseTrapMessage.
        /// </summary>
        private void MoveWheel(GameObject activator, Interaction interaction)
        {
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Tire_Kick, new Vector3());
            SetUsed(activator);
            
            
            arrow.SetActive(false);
            StartCoroutine(AddForce());
            StartCoroutine(Process());
            _launchWheel = true;
        }

        /// <summary>
        /// ForceMode.Acceleration ignores mass: a push of 1000 along local right, then 800 more
        /// after 0.1 s.
        /// </summary>
        IEnumerator AddForce()
        {
            rb.isKinematic = false;
            rb.AddForce(transform.right * 1000, ForceMode.Acceleration);
            yield return new WaitForSeconds(0.1f);
            rb.AddForce(transform.right * 800, ForceMode.Acceleration);
        }
        
        /// <summary>
        /// The first wait lets the initial push show up in the velocity before the stop test runs.
        /// The loop continues while speed exceeds 0.01, whose square is 0.0001. The body stays
        /// dynamic after stopping.
        /// </summary>
        IEnumerator Process()
        {
            yield return new WaitForFixedUpdate();

            while (rb.velocity.sqrMagnitude > 0.0001f)
            {
                if (flamable.GetBurning() && !flamable.isBurned)
                {
                    drawer.BeginLineDecal(DecalFXObj.DecalE.BurningOil);
                }
                else
                {
                    drawer.BeginLineDecal(DecalFXObj.DecalE.Tire);
                }
                yield return new WaitForEndOfFrame();
            }

            drawer.StopLineDecal();
            _launchWheel = false;
        }

        /// <summary>
        /// Hides the aim arrow whenever the InteractableObject reports itself inactive.
        /// </summary>
        public void Update()
        {
            if (arrow.activeSelf == true && io.isActive == false)
            {
                arrow.SetActive(false);
            }
        }


        /// <summary>
        /// Removes highlights and the HUD, then destroys the whole object ten seconds later.
        /// </summary>
        public override void DisarmTrap()
        {
            base.DisarmTrap();
            foreach (var itemHighlight in GetComponentsInChildren<ItemHighlight>())
            {
                itemHighlight.Disable();
            }

            if (io != null)
            {
                io.DestroyHud();
            }
            
            
            StartCoroutine(Disable());
        }

        private IEnumerator  Disable()
        {
            yield return new WaitForSeconds(10f);
            Destroy(gameObject);
        }
    }
}
