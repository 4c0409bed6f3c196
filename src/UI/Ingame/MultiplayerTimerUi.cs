/*
 * Runs a multiplayer survival countdown with a kill quota. StartTimer sets the quota to
 * VICTUM_NEED, pops the label in and starts the countdown. Update counts down and refreshes the
 * localized two-line text about once a second, while each UpdateVictumCount call lowers the quota.
 * Meeting the quota before time runs out returns the player through Finish(true); reaching zero
 * first arrests the player character through Finish(false). Both outcomes stop the timer and fade
 * the label out.
 */
using DG.Tweening;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame
{
    public class MultiplayerTimerUi : MonoBehaviour
    {
        public const int VICTUM_NEED = 5;
        private float timer;
        private int victumNeed;
        private Text contextText;
        private CanvasGroup canvasGroup;
        private bool processTimer = false;
        private DynamicLocalizedString multiplayerTimerContextDLString1;
        private DynamicLocalizedString multiplayerTimerContextDLString2;
        /// <summary>
        /// Seconds until the next text refresh; the countdown text is rebuilt only when this drops
        /// below zero, not every frame.
        /// </summary>
        private float updater = 1.0f;

        public void Awake()
        {
            contextText = GetComponent<Text>();
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0;
            multiplayerTimerContextDLString1 = new DynamicLocalizedString("InGameUi/YouLoseIn", LocalizationStrings.Category_UI);
            multiplayerTimerContextDLString2 = new DynamicLocalizedString("InGameUi/KillToSurvive", LocalizationStrings.Category_UI);
        }

        /// <summary>
        /// Hides instantly, unlike the fade in StopTimer, and resets the quota and timer without
        /// starting a run.
        /// </summary>
        public void Reset()
        {
            victumNeed = VICTUM_NEED;
            UpdateText();
            canvasGroup.alpha = 0;
            processTimer = false;
            timer = 0;
        }

        private void UpdateText()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(multiplayerTimerContextDLString1.Value);
            sb.Append(" ");
            // Rounds to the nearest second, so 4.6 seconds shows 5.
            sb.Append(Mathf.RoundToInt(timer).ToString());
            sb.Append("\n");
            sb.Append(multiplayerTimerContextDLString2.Value);
            sb.Append(" ");
            sb.Append((victumNeed).ToString());
            contextText.text = sb.ToString();
        }


        public void UpdateVictumCount()
        {
            // Kills outside an active run are ignored.
            if (!processTimer) return;
            // Example: with a quota of 5, the first four calls count down to 1 and the fifth call
            // ends the run as a win.
            if (victumNeed > 1)
            {
                victumNeed--;
                UpdateText();
            } 
            else
            {
                StopTimer();
                Finish(true);
            }
        }

        public void StartTimer(int timeSec)
        {
            victumNeed = VICTUM_NEED;
            UpdateText();
            Show();
            timer = timeSec;
            processTimer = true;
        }

        public void StopTimer()
        {
            Hide();
            processTimer = false;
        }

        public void Finish(bool value)
        {
            if (value) 
            {
                EpisodeController.instance.characters.RetunPlayer();
            } 
            else 
            {
                EpisodeController.instance.ProcessPlayerCharacterArrest();
            }
        }

        private void Show()
        {
            // Scales up to 2 in 0.2 seconds and, once done, back to 1 in another 0.2 seconds,
            // while the alpha fades in over 0.3 seconds at the same time.
            DOTween.To(
                        () => transform.localScale,
                        scale => transform.localScale = scale,
                        new Vector3(2f, 2f, 2f),
                        .2f
                        ).onComplete = delegate ()
                        {
                            DOTween.To(
                                () => transform.localScale,
                                scale => transform.localScale = scale,
                                new Vector3(1f, 1f, 1f),
                                .2f
                                );
                        };

            DOTween
                .To(() => canvasGroup.alpha, color => canvasGroup.alpha = color, 1f, 0.3f)
                .SetEase(Ease.InBack);
        }

        private void Hide()
        {
            DOTween
                .To(() => canvasGroup.alpha, color => canvasGroup.alpha = color, 0f, 0.3f)
                .SetEase(Ease.InBack);
        }


        public void Update()
        {
            if (processTimer)
            {
                if (timer > 0)
                {
                    if (updater < 0.0f) 
                    { 
                        UpdateText();                        
                        updater = 1.0f;
                    }
                    updater -= Time.deltaTime;
                    timer -= Time.deltaTime;
                }
                else
                {
                    // Clamped at zero so the text never shows negative time. StopTimer clears
                    // processTimer before Finish, so Update does not enter this branch again.
                    timer = 0;
                    StopTimer();
                    Finish(false);
                }
            }
        }
    }
}
