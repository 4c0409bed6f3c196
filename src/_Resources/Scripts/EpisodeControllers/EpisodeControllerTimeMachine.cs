/*
 * Drives Time.timeScale from flags: each frame Update moves it toward 0 when paused, 0.1 when
 * slowed, or 1 otherwise, with pause taking priority. A smooth unslow tween or a micro-slow window
 * holds off the return to 1 while they control the scale.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class EpisodeControllerTimeMachine : EpisodeControllerBase
{
    bool isPaused;
    bool isSlowed;
    float microSlowEndTime;

    public float levelStartTime;
    public bool smoothUnslow;
    public float smoothTimeScale;

    public void Launch() {
        levelStartTime = Time.time;
    }

    public void Update()
    {
        if (isPaused)
        {
            // Steps are per frame: from 1, a pause reaches 0 in two frames and a slow reaches 0.1
            // in five.
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, 0.0f, 0.5f);
        }
        else if (isSlowed)
        {
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, 0.1f, 0.2f);
        }
        else
        {
            // Yields to SmoothUnslowTime's tween, or to the micro-slow until its real-time end.
            if (smoothUnslow || Time.realtimeSinceStartup < microSlowEndTime)
            {
                return;
            }

            Time.timeScale = Mathf.MoveTowards(Time.timeScale, 1.0f, 0.8f);
        }
    }

    public void StopTime() {
        isPaused = true;
    }

    public void StartTime() {
        isPaused = false;
    }

    public void SlowTime() {
        isSlowed = true;
    }

    public void UnslowTime() {
        isSlowed = false;
    }

    public void SmoothUnslowTime(System.Action act)
    {
        isSlowed = false;
        smoothUnslow = true;
        // SetUpdate(true) runs the 1-second tween on unscaled time, so it progresses even at a
        // scale near 0.
        DOTween.To(() => Time.timeScale, x => Time.timeScale = x, 1.0f, 1.0f).SetUpdate(true).OnComplete(() =>
        {
            if (act != null)
            {
                act();
            }
            smoothUnslow = false;
        });
    }

    public bool IsPaused() {
        return isPaused;
    }

    public void MicroSlowTime(float slowPower, float slowTime) {
        if(isPaused) {
            return;
        }
        if(isSlowed) {
            return;
        }

        // Restarting cancels any earlier micro-slow coroutine; a slowPower of 0.7 sets the scale
        // to 0.3 for slowTime real seconds.
        StopAllCoroutines();

        Time.timeScale = (1.0f - slowPower);
        microSlowEndTime = Time.realtimeSinceStartup + slowTime;
        StartCoroutine(MicroSlowTimeCor(slowTime));
    }

    IEnumerator MicroSlowTimeCor(float slowTime) {
        yield return new WaitForSecondsRealtime(slowTime);
        Time.timeScale = 1.0f;
    }
}
