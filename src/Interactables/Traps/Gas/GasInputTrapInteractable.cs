/*
 * An input point for gas. Poison passes a GasEffect to every linked GasOutput, and the input
 * accepts an item only while none of those outputs is working. When the user holds no item, or one
 * not usable on other objects, GetInteractions offers a use action whose only result is the
 * character saying a localized need-item line.
 */
using System.Collections.Generic;
using System.Linq;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using Ui;
using UnityEngine;
using Assets.Scripts.Audio;
using Assets.Scripts.Controllers.Game.AchievementController;
using static Assets.Scripts.Controllers.Game.AchievementController.StatsAndAchievements;

namespace Interactables.Traps.Gas
{
    public class GasInputTrapInteractable : MonoBehaviour, ItemTarget, InteractionSource
    {
        public List<GasOutput> outputs;

        public string useContextHelp;
        public InteractableObject interactableObject { get; private set; }
        private Ui.DynamicLocalizedString useContextHelpDLString;

        private string iNeedItem = "I need item";
        private Ui.DynamicLocalizedString iNeedItemDLString;
        private CharacterBase user;
        
        private void Awake()
        {
            interactableObject = GetComponent<InteractableObject>();
            // The localized string wrappers are built once here and read through Value whenever
            // the action is offered.
            useContextHelpDLString = new Ui.DynamicLocalizedString(useContextHelp, LocalizationStrings.Category_Interactable);
            iNeedItemDLString = new Ui.DynamicLocalizedString(iNeedItem, LocalizationStrings.Category_Interactable);
        }
        
        public void Poison(GasEffect effect)
        {
            // The achievement step is skipped when no AchievementController instance exists.
            if (AchievementController.Instance != null)
            {
                AchievementController.Instance.ProcessAchievement(EClientGameState.PoisonAir);
            }
            // new Vector3() is the world origin, so the sound plays there rather than at this
            // object.
            AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.ThrowingPills, new Vector3());
            foreach (var output in outputs)
            {
                output.AffectBy(effect);
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            // Editor gizmo lines link this input to each output for level layout.
            foreach (var output in outputs)
            {
                Gizmos.DrawLine(transform.position, output.transform.position);
            }
        }

        public bool CanBeAffectedBy(Item item)
        {
            // With an empty outputs list, All returns true, so items are accepted.
            return outputs.All(o => !o.working);
        }

        public IEnumerable<Interaction> GetInteractions(CharacterBase user)
        {
            // Stored so Use can make this same user speak.
            this.user = user;
            var item = user.inventory.GetCurrentItem();
            // Holding an item usable on other objects hides this action entirely.
            if (item == null || !item.usebleInOtherObj)
            {
                var list = new List<Interaction>();
                list.Add(new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE, interactableObject, Use));
                return list;
            }
            return new List<Interaction>();
        }

        private void Use(GameObject activator, Interaction interaction)
        {
            user.hud.Say(iNeedItemDLString.Value);
        }
    }
}
