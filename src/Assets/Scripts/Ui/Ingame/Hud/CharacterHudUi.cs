/*
 * Runs the world-anchored HUD above one character: emotion icons, alert icons, a caption, a
 * noticing meter, a wanted-level slider and several floating icons. Init must run first; it
 * follows the hud's hook transform, finds or creates the EmotionsRoot child and caches the canvas
 * group and slider. UpdateState does the per-frame work: it toggles roots by content, fades
 * alerts, times the caption, repositions only when something is visible and hides the HUD when the
 * default player is far away vertically. The other public methods only set state that UpdateState
 * or the icon components then present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.Hud
{
    public class CharacterHudUi : UiFollowWorldTransformBase
    {
        /// <summary>
        /// Seconds a caption stays before UpdateState replaces or clears it.
        /// </summary>
        private const float TEXT_RESET_TIME = 5f;

        public Transform emotionsRoot;
        public List<AlertIconConfig> alertsConfig;
        public Transform alertsRoot;
        public Text captionText;
        public CanvasGroup textCanvasGroup;
        public CanvasGroup wantedLevelCG;

        private float _textResetTime;
        private bool _textEnabled;
        private Actor _actor;

        private List<EmotionIcon> _emotionIcons = new List<EmotionIcon>();

        private CanvasGroup cg;

        [Serializable]
        public class AlertIconConfig
        {
            public CharacterHud.AlertEmotionId emotionId;
            public CanvasGroup canvasGroup;
            /// <summary>
            /// Set by ShowAlertEmotion and read by UpdateState to fade the group in or out.
            /// </summary>
            [HideInInspector]
            public bool activated;
        }

        private Slider wantedLevelSlider;

        public Image trackingBack;
        public Image trackingRed;
        public Image trackingYellow;

        public HudFloatingIcon dollarFloatingIcon;
        public HudFloatingIcon drunkFloatingIcon;
        public HudFloatingIcon drugsFloatingIcon;
        public HudAnimationIcon sleepAnimationIcon;

        public void Init(CharacterHud hud)
        {
            Init();

            _actor = hud.GetComponent<Actor>();

            toFollow = hud.hudHook;

            gameObject.FindOrCreateChildTransform("EmotionsRoot", ref emotionsRoot);

            cg = GetComponent<CanvasGroup>();

            wantedLevelSlider = wantedLevelCG.GetComponentInChildren<Slider>();

            trackingBack.enabled = false;
            trackingRed.enabled = false;
            trackingYellow.enabled = false;
        }

        public void UpdateState()
        {
            // Control emotions root active state
            if (emotionsRoot.childCount != 0 &&  !emotionsRoot.gameObject.activeSelf)
            {
                // SetActive is called only on a change, which keeps the root active exactly while
                // it has child icons.
                emotionsRoot.gameObject.SetActive(true);
            }
            else if (emotionsRoot.childCount == 0 && emotionsRoot.gameObject.activeSelf)
            {
                emotionsRoot.gameObject.SetActive(false);
            }
            
            // Control alert alphas
            bool shouldBeVisible = false;
            foreach (AlertIconConfig config in alertsConfig)
            {
                // A 0.5 factor halves the distance on each call, and the 0.05 threshold keeps the
                // alerts root active until a fading icon is nearly gone.
                config.canvasGroup.alpha = Mathf.Lerp(config.canvasGroup.alpha, config.activated ? 1f : 0f, 0.5f);
                shouldBeVisible |= config.canvasGroup.alpha >= 0.05f;
            }

            // Control alerts root active state based on it's children activation
            if (shouldBeVisible && !alertsRoot.gameObject.activeSelf)
            {
                alertsRoot.gameObject.SetActive(true);
            }
            else if (!shouldBeVisible && alertsRoot.gameObject.activeSelf)
            {
                alertsRoot.gameObject.SetActive(false);
            }

            // Caption text
            bool isTextShowing = captionText.text != String.Empty;
            if (captionText.text != String.Empty)
            {
                textCanvasGroup.gameObject.SetActive(true);
                textCanvasGroup.alpha = 1f;

                // When the timer runs out, a usable TwitchUserID replaces the caption and restarts
                // the timer, so such actors keep a caption showing; other actors lose it.
                if (Time.time > _textResetTime)
                {
                    if (_actor != null && _actor.TwitchUserID != String.Empty && _actor.TwitchUserID != "OfflineChar")
                    {
                        ShowText(_actor.TwitchUserID);
                    }
                    else
                    {
                        HideText();
                    }
                }
            }
            else
            {
                textCanvasGroup.gameObject.SetActive(false);
                textCanvasGroup.alpha = 0f;
            }

            // Update world transform
            if (emotionsRoot.gameObject.activeInHierarchy ||
                trackingBack.gameObject.activeInHierarchy ||
                alertsRoot.gameObject.activeInHierarchy ||
                isTextShowing)
            {
                // isTextShowing was read before the timeout check, so the frame that clears the
                // caption still repositions.
                UpdateWorldTransform();
            }

            foreach (var i in _emotionIcons)
            {
                // Null entries, such as destroyed icons, are skipped.
                if (i != null)
                    i.UpdateState();
            }

            Transform t = EpisodeController.instance.characters.GetPlayerCharacterDefault().transform;

            if (t != null && _actor != null)
            {
                Vector3 pos = t.position;
                // A height difference over 20 units from the default player hides the HUD, e.g.
                // player at y 0 and actor at y 25 gives alpha 0; without a transform or actor the
                // HUD stays visible.
                if (Mathf.Abs(pos.y - _actor.transform.position.y) <= 20f)
                    cg.alpha = 1f;
                else
                    cg.alpha = 0f;
            }
            else
                cg.alpha = 1f;
        }

        public void ShowAlertEmotion(CharacterHud.AlertEmotionId emotionId)
        {
            // Only one alert is active at a time; First throws InvalidOperationException when no
            // config has the id.
            ResetAlertEmotion();
            alertsConfig.First(ac => ac.emotionId == emotionId).activated = true;
        }

        public void ResetAlertEmotion()
        {
            foreach (AlertIconConfig config in alertsConfig)
            {
                config.activated = false;
            }
        }

        public void ShowText(string newText)
        {
            captionText.text = newText;
            // Each call restarts the five-second timer.
            _textResetTime = Time.time + TEXT_RESET_TIME;
        }

        public void HideText()
        {
            captionText.text = String.Empty;
        }

        public EmotionIcon ShowEmotion(string emotionName)
        {
            emotionsRoot.gameObject.SetActive(true);

            // The name is upper-cased into the resource path, e.g. "angry" loads
            // "Ui/EmotionIcons/EmotionIcon_ANGRY".
            UnityEngine.Object prefabResource = Resources.Load("Ui/EmotionIcons/EmotionIcon_" + emotionName.ToUpper(), typeof(GameObject));
            if (prefabResource == null)
            {
                Debug.LogError("No emotion icon with id " + emotionName);
            }

            var item = Instantiate(prefabResource, emotionsRoot) as GameObject;
            item.transform.localScale = Vector3.one;
            EmotionIcon icon = item.GetComponent<EmotionIcon>();
            // Tracking the icon lets UpdateState drive it; HideEmotion removes it from that list.
            _emotionIcons.Add(icon);
            return icon;
        }

        public void HideEmotion(EmotionIcon emotionIcon)
        {
            _emotionIcons.Remove(emotionIcon);
            emotionIcon.HideAndDestroy();
        }

        public void NoticingProgressOnStart(CharacterHud otherHud)
        {
            trackingBack.enabled = true;

            // Red when the watched character is a player, yellow otherwise; the back image shows
            // in both cases.
            if (otherHud.GetComponent<PlayerCharacter>() != null)
            {
                trackingRed.enabled = true;
            }
            else
            {
                trackingYellow.enabled = true;
            }

            // Starts the fill at zero for a new noticing run.
            UpdateNotice(0f);
        }

        public void NoticingProgressOnUpdate(float progress)
        {
            UpdateNotice(progress);
        }

        public void NoticingProgressOnEnd(bool noticed)
        {
            trackingBack.enabled = false;
            trackingRed.enabled = false;
            trackingYellow.enabled = false;
        }

        private void UpdateNotice(float progress)
        {
            trackingRed.fillAmount = progress;
            // Both fills take the value, but only the one enabled at the start is drawn.
            trackingYellow.fillAmount = progress;
        }

        public void ShowDollarSign()
        {
            dollarFloatingIcon.Run();
        }

        public void ShowDrunkSign(bool loop = false)
        {
            drunkFloatingIcon.Run(loop);
        }

        public void StopShowDrunkSign()
        {
            drunkFloatingIcon.StopLoop();
        }

        public void ShowDrugsSign()
        {
            drugsFloatingIcon.Run();
        }

        public void ResetFloatingIcon()
        {
            dollarFloatingIcon.Reset();
            drunkFloatingIcon.Reset();
            drugsFloatingIcon.Reset();
        }
        
        public void ShowSleepIcon()
        {
            sleepAnimationIcon.Run();
        }
        
        public void HideSleepIcon()
        {
            sleepAnimationIcon.Stop();
        }

        public void UpdateWantedLevel(float progress)
        {
            progress = Mathf.Clamp(progress, 0f, 1f);
            // The slider is inverted, so a progress of 0.25 shows 0.75; values outside 0 to 1 are
            // clamped first.
            wantedLevelSlider.value = 1f - progress;
        }

    }
}
