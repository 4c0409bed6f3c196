/*
 * HUD panel for a police event with three phases (search, danger and retreat). Each phase swaps
 * the state icon, starts or stops two UiFlasher strips and restarts the timer of one
 * ProgressVisualizer. Init must run before any Show call, because it caches the Animator and
 * resets all three children. ProgressVisualizer fills both bars from elapsed time in a per-frame
 * coroutine, while its Update cross-fades the normal and danger backgrounds. UiFlasher switches a
 * set of CanvasGroups fully on and off every 0.2 seconds until it is stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Ui.Ingame.PoliceEventUi
{
    public class PoliceEventUi : MonoBehaviour
    {
        public UiFlasher leftFlasher;
        public UiFlasher rightFlasher;

        public ProgressVisualizer progressVisualizer;

        public Image stateIcon;
        public Sprite normalStateIcon;
        public Sprite dangerStateIcon;
        public Sprite retreatStateIcon;

        private Animator _anim;

        public void Init()
        {
            _anim = GetComponent<Animator>();

            leftFlasher.Init();
            rightFlasher.Init();
            progressVisualizer.Init();
        }

        public void ShowSearch(float eventCooldown)
        {
            stateIcon.sprite = normalStateIcon;

            leftFlasher.StopFlashing();
            rightFlasher.StopFlashing();

            progressVisualizer.StartTimer(eventCooldown);

            // Only ShowSearch sets the Animator's "Show" bool to true. ShowDanger and ShowRetreat
            // leave the panel's visibility as it is.
            _anim.SetBool("Show", true);

            EpisodeController.instance.cameras.currentCamera.policePresenceCameraEffect.ShowEffect(true);

        }

        public void ShowDanger(float eventCooldown)
        {
            stateIcon.sprite = dangerStateIcon;

            // The left strip lights at once and the right one only after one 0.2 s pause, so the
            // two sides blink in turn.
            leftFlasher.StartFlashing(true);
            rightFlasher.StartFlashing(false);

            progressVisualizer.StartDangerTimer(eventCooldown);
        }

        public void ShowRetreat()
        {          
            stateIcon.sprite = retreatStateIcon;
            leftFlasher.StopFlashing();
            rightFlasher.StopFlashing();

            // With a zero duration, ShowProgress sets its target to full, so the bar eases up to
            // full straight away.
            progressVisualizer.StartTimer(0);

            EpisodeController.instance.cameras.currentCamera.policePresenceCameraEffect.ShowEffect(false);

        }

        public void Hide()
        {
            progressVisualizer.Reset();

            leftFlasher.StopFlashing();
            rightFlasher.StopFlashing();
            _anim.SetBool("Show", false);
        }

        public void Reset()
        {
            // Besides hiding the panel, Reset fires the "Reset" trigger. Unlike Hide, it leaves
            // the flashers running.
            _anim.SetTrigger("Reset");
            _anim.SetBool("Show", false);
            progressVisualizer.Reset();
        }
    }


    public class ProgressVisualizer : MonoBehaviour
    {

        public CanvasGroup normalBackground;
        public CanvasGroup dangerBackground;
        public Image normalProgresBar;
        public Image dangerProgresBar;

        /// <summary>
        /// The start time and the duration define the countdown window that TimerCor reads every
        /// frame. _isDangerMode selects which background Update fades toward.
        /// </summary>
        private float _timerStartTime;
        private float _currentDuration;
        private bool _isDangerMode;


        public void Init()
        {
            normalBackground.alpha = 1;
            dangerBackground.alpha = 0;

            normalProgresBar.fillAmount = 0;
            dangerProgresBar.fillAmount = 0;

            _isDangerMode = false;
        }

        public void StartTimer(float duration)
        {
            _isDangerMode = false;

            _timerStartTime = Time.time;
            _currentDuration = duration;

            normalProgresBar.fillAmount = 0;
            dangerProgresBar.fillAmount = 0;

            // Stopping earlier coroutines first means only one countdown writes to the bars. A new
            // countdown is started only while this component is enabled; otherwise the bars stay
            // at zero.
            StopAllCoroutines();

            if(enabled)
                StartCoroutine(TimerCor());
        }

        public void StartDangerTimer(float duration)
        {
            _isDangerMode = true;

            _timerStartTime = Time.time;
            _currentDuration = duration;

            normalProgresBar.fillAmount = 0;
            dangerProgresBar.fillAmount = 0;

            StopAllCoroutines();

            if(enabled)
                StartCoroutine(TimerCor());
        }

        public void Update()
        {
            // Each frame closes half of the remaining gap: going from 1 toward 0, the alpha reads
            // 0.5, 0.25, 0.125, and so on. The danger alpha is always the complement, so the two
            // backgrounds add up to 1.
            normalBackground.alpha = Mathf.Lerp(normalBackground.alpha, _isDangerMode? 0 : 1,0.5f);
            dangerBackground.alpha = 1 - normalBackground.alpha;
        }

        IEnumerator TimerCor()
        {
            // The loop has no exit and keeps running past the end of the window until
            // StopAllCoroutines is called.
            while (true)
            {
                var timeRemaining = (_timerStartTime + _currentDuration) - Time.time;
                ShowProgress(timeRemaining);
                yield return null;
            }
        }

        private void ShowProgress(float timeRemaining)
        {
            // The target is the fraction of time elapsed. With a duration of 10 and 4 seconds
            // remaining, the target is 1 - 0.4 = 0.6. A duration of zero or less gives 1 and
            // avoids dividing by zero.
            var target = _currentDuration > 0f ? 1 - (timeRemaining / _currentDuration) : 1f;
            normalProgresBar.fillAmount = Mathf.Lerp(normalProgresBar.fillAmount, target,0.5f);
            // The danger bar copies the normal bar, so the same progress shows whichever
            // background is visible.
            dangerProgresBar.fillAmount = normalProgresBar.fillAmount;

        }

        public void Reset()
        {
            StopAllCoroutines();

            normalProgresBar.fillAmount = 0;
            dangerProgresBar.fillAmount = 0;
        }
    }

    public class UiFlasher : MonoBehaviour
    {
        /// <summary>
        /// Length of each on phase and each off phase, so one full blink cycle lasts 0.4 s.
        /// </summary>
        private const float delay = 0.2f;

        public List<CanvasGroup> highlights;


        public void Init()
        {
            SetAlpha(0f);
        }

        public void StartFlashing(bool pauseBefore)
        {
            StartCoroutine(FlashingCor(pauseBefore));
        }

        public void StopFlashing()
        {
            StopAllCoroutines();
            SetAlpha(0f);
        }


        private IEnumerator FlashingCor(bool pauseBefore)
        {
            // Starting dark means pauseBefore delays the first flash by one full delay.
            SetAlpha(0f);

            if (pauseBefore)
            {
                yield return new WaitForSeconds(delay);
            }

            while (true)
            {

                SetAlpha(1f);
                yield return new WaitForSeconds(delay);
                SetAlpha(0f);
                yield return new WaitForSeconds(delay);
            }
        }

        private void SetAlpha(float newValue)
        {
            foreach (var highlight in highlights)
            {
                highlight.alpha = newValue;
            }
        }
    }
}
