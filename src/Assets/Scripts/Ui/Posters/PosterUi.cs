/*
 * Poster overlay. Show sets the sprite, the caption and an optional prompt, arranges the layout
 * either centred or as a tutorial side panel, and marks the poster as shown. Update then fades the
 * CanvasGroup in or out and eases the image's rotation toward a small random tilt or back to
 * level. Tutorial mode also zooms the current camera in, and Hide always zooms it out. Awake
 * caches the prompt text and the CanvasGroup and blanks the overlay, so it must run before the
 * first call to Show.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.Posters
{
    public class PosterImageUi : MonoBehaviour
    {
        public Image posterImage;
        public GameObject prompt;
        public Text captionText;
        public RectTransform rtrans;
        public Image bg;

        private Text _promtpText;
        private CanvasGroup _cg;
        private bool _show;
        Vector3 rotation;
        private bool _isTutorial = true;

        public void Awake()
        {
            _promtpText = prompt.GetComponentInChildren<Text>();
            _cg = GetComponent<CanvasGroup>();

            _cg.blocksRaycasts = false;
            _cg.alpha = 0;

            posterImage.sprite = null;
            captionText.text = string.Empty;
        }

        public void Show(Sprite posterSprite, string caption, string actionCaption = "", bool tutorial = false)
        {
            _cg.alpha = 0;

            posterImage.sprite = posterSprite;
            // Regex.Unescape turns escape sequences stored in the caption, such as \n, into real
            // characters.
            captionText.text = Regex.Unescape(caption);

            if (tutorial)
            {
                RectTransform rt2 = bg.GetComponent<RectTransform>();
                EpisodeController.instance.cameras.currentCamera.StartZoom(6);
                // The anchor checks mean the layout is rewritten only when switching from the
                // other mode. The poster image's position, however, is set on every call.
                if (rt2.anchorMin != new Vector2(1, 0))
                {
                    rt2.localPosition = new Vector3(-360, 0, 1);
                    rt2.sizeDelta = new Vector3(800, 1, 1);
                    rt2.anchorMin = new Vector2(1, 0);
                    rt2.anchorMax = new Vector2(1, 1);
                }


                RectTransform rt4 = posterImage.GetComponent<RectTransform>();
                rt4.localPosition = new Vector3(600, 150, 1);

                // This checks only anchorMax against (1, 0), then sets both anchors to that
                // bottom-right corner.
                if (rtrans.anchorMax != new Vector2(1, 0))
                {

                    rtrans.localPosition = new Vector3(-380, 250, 0);
                    rtrans.anchorMin = new Vector2(1, 0);
                    rtrans.anchorMax = new Vector2(1, 0);

                }
            }
            else
            {
                RectTransform rt1 = bg.GetComponent<RectTransform>();
                if (rt1.anchorMin != new Vector2(0, 0))
                {
                    rt1.anchorMin = new Vector2(0, 0);
                    rt1.anchorMax = new Vector2(1, 1);
                    rt1.localPosition = new Vector3(0, 0, 0);

                    rt1.sizeDelta = new Vector3(0, 0, 0);
                }

                RectTransform rt3 = posterImage.GetComponent<RectTransform>();
                rt3.localPosition = new Vector3(0, 78, 0);

                // In normal mode the prompt area is anchored to the centre and moved 330 units
                // down.
                if (rtrans.anchorMax != new Vector2(0.5f, 0.5f))
                {
                    rtrans.anchorMin = new Vector2(0.5f, 0.5f);
                    rtrans.anchorMax = new Vector2(0.5f, 0.5f);

                    rtrans.localPosition = new Vector3(0, -330, 0);
                }
            }

            // An empty action caption hides the prompt; any other caption becomes the prompt text.
            if (actionCaption == string.Empty)
            {
                prompt.SetActive(false);
            }
            else
            {
                _promtpText.text = actionCaption;
                prompt.SetActive(true);
            }

            // In tutorial mode the prompt is always shown and shows the localized "Skip" followed
            // by "..", replacing any action caption.
            if (tutorial)
            {
                prompt.SetActive(true);
                _promtpText.text = new DynamicLocalizedString("Skip", LocalizationStrings.Category_Interactable).Value + "..";
            }

            // Each call picks a new target tilt of up to 5 degrees on x and y and up to 2 degrees
            // on z. The image is then reset to level, so it drifts toward the tilt at 1 degree per
            // second.
            rotation = new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), Random.Range(-2f, 2f));
            posterImage.transform.rotation = Quaternion.Euler(0, 0, 0);

            _show = true;

        }

        public void Hide()
        {
            _show = false;
            prompt.SetActive(false);
            _promtpText.text = string.Empty;
            EpisodeController.instance.cameras.currentCamera.UnZoom();
        }

        public void Reset()
        {
            _cg.alpha = 0;
            // Reset sets the alpha to zero at once rather than fading, and picks a new tilt for
            // the next time the poster is shown.
            rotation = new Vector3(Random.Range(-5f, 5f), Random.Range(-5f, 5f), Random.Range(-2f, 2f));
            _show = false;
        }

        private void Update()
        {
            if (_show)
            {
                // At 3 per second, the fade-in goes from zero to full in about a third of a
                // second. The fade-out at 4 per second takes about a quarter of a second.
                _cg.alpha += 3 * Time.deltaTime;
                posterImage.transform.rotation = Quaternion.RotateTowards(posterImage.transform.rotation, Quaternion.Euler(rotation), 1 * Time.deltaTime);
            }
            

            else
            {
                _cg.alpha -= 4 * Time.deltaTime;
                posterImage.transform.rotation = Quaternion.RotateTowards(posterImage.transform.rotation, Quaternion.identity, 1 * Time.deltaTime);
            }

        }
    }
}
