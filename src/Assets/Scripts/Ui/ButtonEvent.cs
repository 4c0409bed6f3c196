/*
 * Swaps a button between its normal and highlighted sprite when the pointer enters or leaves it,
 * showing the shadow only while hovered.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Ui
{
    public class ButtonEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public Image ButtonImage;

        public Sprite ImageNormal;
        public Sprite ImageHighlighted;

        public Shadow Shadow;

        public void OnPointerEnter(PointerEventData eventData)
        {
            Shadow.enabled = true;
            ButtonImage.overrideSprite = ImageHighlighted;
            // Resizes the image to the new sprite's own dimensions, so the two sprites may differ
            // in size.
            ButtonImage.SetNativeSize();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            Shadow.enabled = false;
            ButtonImage.overrideSprite = ImageNormal;
            ButtonImage.SetNativeSize();
        }
    }
}
