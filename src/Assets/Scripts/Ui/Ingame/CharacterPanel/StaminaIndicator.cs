/*
 * Shows a character's stamina as a fill bar with an optional percentage label. Init caches the
 * canvas group, its own image, the "Fill" child and the optional "StaminaValTXT" child, and starts
 * the bar full and white. FixedUpdate then tints both images while stamina is restoring and sets
 * the fill to the stamina ratio.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.CharacterPanel
{
    public class StaminaIndicator : MonoBehaviour
    {
        public Color restoringColor;

        private PlayerCharacterMovement movement;

        // Attributes
        private CanvasGroup cg;
        private Image foreground;
        private Image fill;
        private Text fillText;

        private bool _isPredator;

        public void Init(PlayerCharacterMovement movement)
        {
            this.movement = movement;
            cg = GetComponent<CanvasGroup>();
            foreground = GetComponent<Image>();
            fill = transform.FindChild("Fill").GetComponent<Image>();

            Transform childTrans = transform.FindChild("StaminaValTXT");
            if (childTrans != null)
            {
                fillText = childTrans.GetComponent<Text>();
            }

            cg.alpha = 1f;
            fill.fillAmount = 1f;
            fill.color = Color.white;

            _isPredator = movement.CharacterType == EpisodeController.CharacterTypeE.Predator;
        }

        public void FixedUpdate()
        {
            if (movement == null)
            {
                return;
            }

            // For the Predator type the indicator is forced visible on every tick.
            if (_isPredator)
            {
                cg.alpha = 1f;
            }

            fill.color = movement.staminaRestoring ? restoringColor : Color.white;
            foreground.color = movement.staminaRestoring ? restoringColor : Color.white;

            fill.fillAmount = movement.stamina / movement.maxStamina;
            if (fillText != null)
            {
                // The percentage is truncated, e.g. a fill of 0.876 shows "87%".
                fillText.text = ((int)(100 * fill.fillAmount)) + "%";
            }
        }
    }
}
