/*
 * Defines an item that, when dropped, moves one unit along world X, turns to 180 degrees of yaw
 * and scares the characters around it three times. It offers no use or aim interactions. The scare
 * radius comes from panicRadius.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Interactables.Items
{
    public class ScullItem : Interactables.Items.Base.Item
    {
        public string setTrapContextHelp;
        public float panicRadius;
        private bool use;
        private Ui.DynamicLocalizedString setTrapContextHelpDLString;

        public override void Awake()
        {
            base.Awake();
            setTrapContextHelpDLString = new Ui.DynamicLocalizedString(setTrapContextHelp, Ui.LocalizationStrings.Category_Interactable);
        }

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseInteraction()
        {
            return null;
        }

        protected override Interactables.Base.Interactions.Interaction GetWorldUseInteraction()
        {
            return null;
        }

        protected override Interactables.Base.Interactions.Interaction GetInventoryUseAim()
        {
            return null;
        }

        protected override void DropCallback(GameObject activator, Interactables.Base.Interactions.Interaction interaction)
        {
            base.DropCallback(activator, interaction);
            transform.position = transform.position + new Vector3(1, 0, 0);
            transform.eulerAngles = new Vector3(0f, 180f, 0f);
            // Each drop starts its own coroutine, so two drops within two seconds run overlapping
            // scare sequences.
            StartCoroutine(RepeatPanic());
        }

        private void Panic()
        {
            EpisodeController.instance.characters.ScareAllCharactersAroundPoint(transform, panicRadius, false);
        }

        private IEnumerator RepeatPanic()
        {
            // Scares fire at 0, 1 and 2 seconds after the drop.
            Panic();
            yield return new WaitForSeconds(1f);
            Panic();
            yield return new WaitForSeconds(1f);
            Panic();
        }
    }
}
