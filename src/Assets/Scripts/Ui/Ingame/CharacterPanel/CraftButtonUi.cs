/*
 * Shows a craft button whose radial fill runs from empty to full over one second while IsFilling
 * is set, and which is visible only while the inventory's craft controller reports ReadyForCraft.
 * Init must run first: it caches the canvas group and the "Fill" image and hides the panel, and
 * Update does nothing until then. Each frame Update advances the timer, mirrors readiness into
 * visibility, plays the craft sound once per cycle and resets when the cycle completes.
 */
using Assets.Scripts.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.CharacterPanel
{
    public class CraftButtonUi : MonoBehaviour
    {
        private CharacterInventory inventory;

        // Attributes
        private CanvasGroup cg;
        private Image foreground;
        private Image fill;

        private float fillTime;

        // State
        private bool isFilling = false;

        private bool _isShowing = true;

        private bool isInit = false;

        private bool _isSoundPlaying;

        public void Init(CharacterInventory inv)
        {
            inventory = inv;
            cg = GetComponent<CanvasGroup>();
            fill = transform.FindChild("Fill").GetComponent<Image>();
            Reset();
            isInit = true;
            // _isShowing starts true, so this call reaches the alpha and hides the panel.
            ShowPanel(false);
        }

        public void Reset()
        {
            fill.fillAmount = 0f;
            fillTime = 0f;

            isFilling = false;
            _isSoundPlaying = false;
        }

        public bool IsFilling
        {
            get { return isFilling; }
            set
            {
                isFilling = value;
            }
        }

        public void ShowPanel(bool isShowing)
        {
            if (_isShowing != isShowing)
            {
                _isShowing = isShowing;

                if (_isShowing)
                {
                    cg.alpha = 1f;
                }
                else
                {
                    cg.alpha = 0f;
                }
            }
        }

        public void Update()
        {
            if (!isInit) return;

            if (IsFilling)
            {
                fillTime += Time.deltaTime;
            }

            ShowPanel(inventory.inventoryCraftController.ReadyForCraft);

            fill.fillAmount = Mathf.Clamp(fillTime, 0f, 1f);

            // The 0.02 threshold keeps a very short press silent, and the flag limits the sound to
            // one play until Reset.
            if (fill.fillAmount > 0.02f && !_isSoundPlaying && inventory.inventoryCraftController.ReadyForCraft)
            {
                _isSoundPlaying = true;
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Craft, Vector3.zero);
            }

            // Reset also clears isFilling, so a new cycle needs IsFilling to be set again.
            if (fillTime >= 1f)
            {
                Reset();
            }
        }
    }
}
