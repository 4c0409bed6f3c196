/*
 * Shows an interactable's icon at its hud hook and decides each frame whether it is visible. Two
 * flags feed the visibility: outside callers set show, and Update sets priorityShow from the
 * camera visibility effect and the distance to the default player. The icon is drawn white when
 * either flag is true and fully transparent otherwise. Callers can also toggle a slider child and
 * set its fill.
 */
using Interactables.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.Interactions
{
    public class InteractableHudUi : MonoBehaviour
    {
        private Image image;
        private Slider slider;
        public bool show;
        public bool priorityShow;
        public bool sliderShow;
        private InteractableObject io;

        public void Init(InteractableObject newIo)
        {
            io = newIo;

            UiFollowWorldTransform uiFollow = GetComponent<UiFollowWorldTransform>();
            uiFollow.toFollow = newIo.hudHook;

            image = GetComponentInChildren<Image>();
            image.sprite = newIo.icon;
            // Starts transparent, with the slider hidden, until a caller or the per-frame check
            // turns it on.
            image.color = Color.clear;

            slider = GetComponentInChildren<Slider>();
            slider.gameObject.SetActive(false);

        }

        public void Update()
        {
            // Nothing runs until Init assigns the interactable.
            if (io == null) return;

            VisibilityCameraEffect cameraEffect = EpisodeController.instance.cameras.currentCamera.visibilityCameraEffect;
            if (cameraEffect == null)
            {
                PriorityHide();
                return;
            }

            if (!cameraEffect.isEnabled)
            {
                PriorityHide();
                return;
            }

            // The reveal radius scales with the effect's power, so a power of 0.5 gives 20 units.
            // Items in an inventory or already used stay hidden by this check.
            if (Vector3.Distance(
                    io.hudHook.transform.position,
                    EpisodeController.instance.characters.GetPlayerCharacterDefault().transform.position) <
                cameraEffect.power * 40f
                && io.inInventory == false
                && io.isUsed == false)
            {
                PriorityShow();
            }
            else
            {
                PriorityHide();
            }
        }

        public void Show()
        {
            show = true;
            UpdateVisibility();
        }

        public void Hide()
        {
            show = false;
            UpdateVisibility();
        }

        public void PriorityShow()
        {
            priorityShow = true;
            UpdateVisibility();
        }

        public void PriorityHide()
        {
            priorityShow = false;
            UpdateVisibility();
        }

        public void SetActiveSlider(bool value)
        {
            slider.gameObject.SetActive(value);
            sliderShow = value;
        }

        public void SetSliderValue(float value)
        {
            slider.value = value;
        }

        /// <summary>
        /// Because the flags are combined with OR, PriorityHide from Update cannot hide an icon
        /// that a caller has shown.
        /// </summary>
        private void UpdateVisibility()
        {
            if (show || priorityShow)
            {
                image.color = Color.white;
            }
            else
            {
                image.color = Color.clear;
            }
        }
    }
}
