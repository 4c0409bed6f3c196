/*
 * Lets one player character hide inside a container and come back out. GetInteractions offers a
 * hide action while the container is empty and an exclusive exit action while it is occupied. The
 * hide and exit callbacks set or clear the owner, toggle the character's hidden state and play the
 * open/close animation. Any damage, lethal or not, pushes the hider out, and the container reports
 * itself as never dead or unconscious. The static helpers find hideouts near a point with a
 * physics sphere query filtered by the tag that Awake assigns.
 */
using System.Collections.Generic;
using System.Linq;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Traps;
using UnityEngine;
using Ui;

namespace Interactables.Hideouts
{
    public class HideoutInteractable : TrapBase, InteractionSource, DamageTarget
    {
        public string exitContextHelp;

        private PlayerCharacter _currentOwner;
        private const string TAG = "Hideout";

        private Animation anim;
        private DynamicLocalizedString exitDLString;

        /// <summary>
        /// Occupancy comes only from the owner reference, so clearing _currentOwner is what frees
        /// the hideout.
        /// </summary>
        public bool occupied
        {
            get { return _currentOwner != null; }
        }

        /// <summary>
        /// Declared with new rather than override, so base.Awake is called explicitly to keep the
        /// base setup.
        /// </summary>
        public new void Awake()
        {
            base.Awake();

            anim = GetComponent<Animation>();

            // GetInteractablesInRange filters on this tag, so a hideout is not found by the
            // helpers until its Awake has run.
            this.gameObject.tag = TAG;

            exitDLString = new DynamicLocalizedString(exitContextHelp, LocalizationStrings.Category_Interactable);
        }

        /// <summary>
        /// Makes the character visible again before dropping the owner reference, since the
        /// character can't be reached once it is cleared.
        /// </summary>
        private void Eject()
        {
            if(!occupied)
                return;

            _currentOwner.animations.SetHidden(false);
            _currentOwner = null;
            anim.Play("anim_garbageContainerOpenClose");
        }

        private void ForceEject()
        {
            if(!occupied)
                return;
            
            _currentOwner.animations.SetHidden(false);
            _currentOwner = null;
            anim.Play("anim_garbageContainerOpenClose");
        }

        /// <summary>
        /// A second character can't enter an occupied hideout; the call just returns.
        /// </summary>
        private void Hide(PlayerCharacter newOwner)
        {
            if(occupied)
                return;

            _currentOwner = newOwner;
            _currentOwner.animations.SetHidden(true);
            anim.Play("anim_garbageContainerOpenClose");
        }
        
        /// <summary>
        /// The choice is made at query time. When occupied, only the exit text with an exclusive
        /// interaction is returned; otherwise the base context help with the hide callback is
        /// returned.
        /// </summary>
        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            if (occupied)
                return new List<Interaction> {new ExclusiveGenericInteraction(exitDLString.Value, InteractionType.PICK_UP, io, ExitCallback, 6)};
            return new List<Interaction> {new GenericInteraction(contextHelpDLString.Value, InteractionType.PICK_UP, io, HideCallback, 6)};
        }
        

        private void HideCallback(GameObject activator, Interaction interaction)
        {
            Hide(activator.GetComponent<PlayerCharacter>());
        }

        private void ExitCallback(GameObject activator, Interaction interaction)
        {
            Eject();
        }

        /// <summary>
        /// Amount, type and the other arguments are ignored; any hit only ejects the hider.
        /// </summary>
        public void ReceiveDamage(float amount, DamageType damageType, bool isSuspicious = true, string twitchID = "")
        {
            ForceEject();
        }

        public void ReceiveNonLethalDamage(float amount, string twitchID = "")
        {
            ForceEject();
        }

        public bool IsUnconcious()
        {
            return false;
        }

        public bool IsDead()
        {
            return false;
        }

        // static helpers, to abstract away tags, etc.
        public static List<HideoutInteractable> GetInteractablesInRange(Vector3 origin, float radius)
        {
            // Yields one entry per tagged collider, so an object with several tagged colliders
            // appears more than once.
            return Physics.OverlapSphere(origin, radius).Where(c => c.CompareTag(TAG)).Select(c => c.GetComponent<HideoutInteractable>()).ToList();
        }

        public static HideoutInteractable GetNearestHideout(Vector3 origin, float radius)
        {
            // Returns the hideout closest to origin by straight-line distance, or null when none
            // is in range.
            return GetInteractablesInRange(origin, radius).OrderBy(h => Vector3.Distance(origin, h.transform.position)).FirstOrDefault();
        }
    }
}
