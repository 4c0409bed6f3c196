/*
 * Keeps a character's emotion icon inside the area that holds the character HUDs. Awake caches the
 * icon image, the enclosing CharacterHudUi, the icons container and the HUD's parent, which serves
 * as the bounding rect. Whenever a caller invokes UpdateState with stayInScreen set, the icon's
 * combined position is tested against that rect, and the child image is shifted back inside once
 * it crosses the margin.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.Hud
{
    public class EmotionIcon : MonoBehaviour
    {

        public bool stayInScreen;

        private CanvasGroup _cg;
        private Image _icon;
        private RectTransform _rt;

        private RectTransform _emotionIconsContainer;
        private RectTransform _characterHud;
        private RectTransform _container;

        private float _iconWidth;
        private const float _padding = 20f;

        void Awake()
        {
            _cg = GetComponent<CanvasGroup>();
            _cg.alpha = 1f;


            _icon = GetComponentInChildren<Image>();
            _characterHud = GetComponentInParent<CharacterHudUi>().transform.GetComponent<RectTransform>();
            _emotionIconsContainer = transform.parent.GetComponent<RectTransform>();
            _container = _characterHud.parent.GetComponent<RectTransform>();
            _iconWidth = _icon.rectTransform.rect.width; //length from center to border

            _rt = transform.GetComponent<RectTransform>();
        }

        public void UpdateState()
        {
            if (this.stayInScreen) PositionInsideScreen();
        }

        private void PositionInsideScreen()
        {
            if(_container == null) return;
            // Example: a 1920 by 1080 container with a 100-wide icon gives limits of 960-50-20 =
            // 890 horizontally and 540-50-20 = 470 vertically.
            var maxxAnchoredX = (_container.rect.width * 0.5f) - (_iconWidth * 0.5f) - _padding; //center plus have width plus padding
            var maxAnchoredY = (_container.rect.height * 0.5f) - (_iconWidth * 0.5f) - _padding; //center plus have height plus padding

            var newIconPositionInCanvas = GetIconPositionInContainer();

            if (newIconPositionInCanvas.x > maxxAnchoredX || newIconPositionInCanvas.x < -maxxAnchoredX ||
                newIconPositionInCanvas.y > maxAnchoredY || newIconPositionInCanvas.y < -maxAnchoredY)
            {
                newIconPositionInCanvas.x = Mathf.Clamp(newIconPositionInCanvas.x, -maxxAnchoredX, maxxAnchoredX);
                newIconPositionInCanvas.y = Mathf.Clamp(newIconPositionInCanvas.y, -maxAnchoredY, maxAnchoredY);
                // Only the child image moves, offset by the clamped position minus the actual one.
                // An icon at x = 1000 with a limit of 890 gets an image offset of -110, while this
                // object stays where its parent placed it.
                _icon.rectTransform.anchoredPosition = newIconPositionInCanvas - GetIconPositionInContainer();
            }
            else
            {
                // Back inside the limits, the offset is cleared so the image sits centred on the
                // icon again.
                _icon.rectTransform.anchoredPosition = Vector2.zero;
            }
        }

        public void HideAndDestroy()
        {
            Destroy(gameObject);
        }


        private Vector2 GetIconPositionInContainer()
        {
            // Adds the three local positions directly, which equals the position in the container
            // only while those transforms are unscaled and unrotated; the z part is dropped in the
            // conversion to Vector2.
            return _characterHud.localPosition + _emotionIconsContainer.localPosition + _rt.localPosition;
        }
    }
}
