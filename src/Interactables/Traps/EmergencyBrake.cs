/*
 * A one-time switch that, once the train is in the tunnel, sets the tunnel animator's
 * EmergencyBrake flag, swaps to the switched-on mesh, runs the particle systems for three seconds
 * and then starts the final dialog. SetInTunnel must be called before GetInteractions offers
 * anything, and no action is offered after use. ChangeItemOutline blinks the outline until the
 * action is offered or used.
 */
using Interactables.Base;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Interactables.Base.Interactions;
using cakeslice;

namespace Interactables.Traps
{
    public class EmergencyBrake : TrapBase, InteractionSource
    {
        public List<ParticleSystem> ps;
        public Animator tunnelAnim;
        public Animator trainlAnim;
        public GameObject switchOn;

        private bool inTunnel;
        private CharacterBase user;
        private bool changeOutline;
        
        private void Awake()
        {
            base.Awake();
            // Particle systems start stopped so they show only when the brake is pulled.
            ps.ForEach(a => a.Stop());
        }

        public void SetInTunnel()
        {
            inTunnel = true;
        }
        
        public IEnumerator ChangeItemOutline()
        {
            // Toggles the outline on and off every 0.3 seconds; the loop ends once GetInteractions
            // sets changeOutline or the switch is used.
            while (!isUsed && !changeOutline)
            {
                yield return new WaitForSeconds(0.3f);
                gameObject.GetComponent<Outline>().SetEnabled();
                yield return new WaitForSeconds(0.3f);
                gameObject.GetComponent<Outline>().SetDisabled();
            }
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            // Reset first so the flag reflects only whether this call offered the action.
            changeOutline = false;
            if (isUsed || !inTunnel)
                return new List<Interaction>();

            changeOutline = true;
            var list = new List<Interaction>();
            list.Add(new GenericInteraction(contextHelpDLString.Value, InteractionType.USE, io, ActivateEmergencyBrake));
            return list;
        }

        private void ActivateEmergencyBrake(GameObject activator, Interaction interactio)
        {
            ActivateBrake(activator);
        }

        private void ActivateBrake(GameObject activator)
        {
            // Copies the mesh from the switchOn object so the switch shows its pulled state.
            gameObject.GetComponent<MeshFilter>().mesh = switchOn.GetComponent<MeshFilter>().mesh;
            SetUsed(activator, true);
            tunnelAnim.SetBool("EmergencyBrake", true);
            StartCoroutine(ParticlesOnOff());
        }

        private IEnumerator ParticlesOnOff()
        {
            ps.ForEach(a =>
            {
                a.gameObject.SetActive(true);
                a.Play();
            });
            yield return new WaitForSeconds(3f);
            ps.ForEach(a => a.Stop());
            // Runs after the particles have been stopped, three seconds after the brake is pulled.
            SubwayController.Instance.StartFinalDialog();
        }

        public bool GetEmergencyBreak()
        {
            // Reads back the flag set by ActivateBrake, so it is true once the brake has been
            // used.
            return tunnelAnim.GetBool("EmergencyBrake");
        }
    }
}
