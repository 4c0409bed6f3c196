/*
 * Displays key prompts for the interactions currently available to one player and outlines their
 * target objects. Each UpdatePrompts call first switches off the outlines it turned on the
 * previous time. It then walks the configured prompt list, hiding or filling each prompt from the
 * matching interaction, and restacks the prompts when the panel sits over the player.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Interactables.Base.Interactions;
using Interactables.Base;
using Interactables.Base.Interactions;
using UnityEngine;
using Ui.Shared;
using CanvasGroup = UnityEngine.CanvasGroup;

namespace Ui.Ingame.Interactions
{
    public class InteractionUi : MonoBehaviour
    {
        [System.Serializable]
        public class InteractionKeyPromptConfig
        {
            public InteractionType interactionType;
            public KeyPrompt prompt;
        }

        public List<InteractionKeyPromptConfig> promptsConfig;
        
        /// <summary>
        /// Objects outlined by the previous UpdatePrompts call, kept so that call's outlines can be
        /// switched off first.
        /// </summary>
        private readonly List<InteractableObject> enabledOutlines = new List<InteractableObject>();

        public bool isOverPlayerUI;
        private InteractableObject interactable;

        public void UpdatePrompts(Dictionary<InteractionType, Interaction> activeInteractions)
        {
            foreach (var interactableObject in enabledOutlines)
            {
                interactableObject.SetOutlinesEnabled(false);
            }

            enabledOutlines.Clear();

            foreach (var promptConfig in promptsConfig)
            {
                // The indexer throws when a type is missing, so the dictionary must hold a key,
                // possibly with a null value, for every configured type.
                var interaction = activeInteractions[promptConfig.interactionType];
                if (interaction == null)
                {
                    promptConfig.prompt.SetActive(false);
                    continue;
                }

                if (interaction.hideOverPlayerUI && isOverPlayerUI)
                {
                    promptConfig.prompt.SetActive(false);
                    continue;
                }

                promptConfig.prompt.SetActive(true);
                promptConfig.prompt.Setup(interaction.GetContextHelp());

                if (isOverPlayerUI) AlignVertical();

                var target = interaction.GetOutlinedTarget();
                if (target == null) continue;
                if (target.inInventory == false)
                {
                    target.SetOutlinesEnabled(true);
                }
                // Recorded even when the target sits in an inventory and was not outlined, and
                // recorded only once even if several prompts share it.
                if (enabledOutlines.Contains(target) == false)
                {
                    enabledOutlines.Add(target);
                }
            }


        }

        private void AlignVertical()
        {
            var PromptsConfigList = promptsConfig.Where(e => e.prompt.gameObject.activeSelf).ToList();
            // Example: active prompts with type values 2, 1 and 0 get y = 30, 60 and 90 in that
            // order, so the highest value ends up lowest.
            PromptsConfigList = PromptsConfigList.OrderByDescending(e => (int)e.interactionType).ToList();
            for (int i = 0; i < PromptsConfigList.Count; i++)
            {
                Vector3 position = PromptsConfigList[i].prompt.cashedTransform.localPosition;
                position.y = (i + 1) * 30;
                PromptsConfigList[i].prompt.cashedTransform.localPosition = position;
            }
        }

        private KeyPrompt GetPrompt(InteractionType interactionType)
        {
            var config = promptsConfig.FirstOrDefault(pc => pc.interactionType == interactionType);
            return config == null ? null : config.prompt;
        }

        public void Show(bool value)
        {
            // Only the alpha changes; the object stays active.
            GetComponent<CanvasGroup>().alpha = value ? 1 : 0;
        }
    }
}
