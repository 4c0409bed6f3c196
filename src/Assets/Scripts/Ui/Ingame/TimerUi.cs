/*
 * Shows the elapsed level time as minutes and seconds every frame. The time is measured from the
 * levelStartTime of the EpisodeController's timeMachine and does nothing while no
 * EpisodeController instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame
{
	public class TimerUi : MonoBehaviour
	{
        private Text text;

        public void Awake()
        {
            text = GetComponent<Text>();
        }


        public void Update()
        {
            var ec = EpisodeController.instance;
            if (ec == null)
                return;

            float time = Time.time - EpisodeController.instance.timeMachine.levelStartTime;

            text.text = Format(time);
        }

        string Format(float time)
        {
            // Example: 125.7 s gives minutes = 2 and seconds = floor(5.7) = 5, shown as "02:05".
            // Values of 100 minutes or more print with more than two digits.
            int minutes = Mathf.FloorToInt(time / 60f);
            int seconds = Mathf.FloorToInt(time - minutes * 60);

            string niceTime = string.Format("{0:00}:{1:00}", minutes, seconds);
            return niceTime;
        }
    }
}
