/*
 * Runs a countdown on the object and calls `onTimerFinish` once when the countdown reaches zero.
 * Each `ActivateTimer` call adds `timerIncrement` seconds. The first call after a reset restarts
 * the count from zero. `Update` ticks the count down only while `isEnabled`, and `TimerAlarm` then
 * disables the timer and marks it used. `ResetOnPickUp` clears everything so the next activation
 * starts fresh. `Init` also creates a HUD anchor and registers a timer widget with the in-game UI.
 */
namespace Interactables.Items {
    using Assets.Scripts.Audio;
    using Interactables.Base;
    using Interactables.Base.Interactions;
    using Ui.Ingame;
    using Ui.Ingame.Interactions;
    using UnityEngine;

    public class TimerComponent : MonoBehaviour {
        public bool isEnabled;

        public Transform hudHook;

        //get/set
        private float timer;

        //get only
        private float maxTime;
        /// <summary>
        /// Set by the alarm and cleared only by `ResetOnPickUp`. While it is set, `ActivateTimer`
        /// cannot re-enable the countdown.
        /// </summary>
        private bool isUsed;

        //INIT
        [HideInInspector]
        public float timerIncrement = 10f;

        private InteractableObject io;

        public delegate void OnTimerFinish();

        public OnTimerFinish onTimerFinish;
        public TimerItemUi timerItemUi;

        private void Start() {
            Init();
        }

        public void Init() {
            io = GetComponent<InteractableObject>();

            // An empty child 2 units above the object becomes `hudHook`, replacing any value
            // assigned in the inspector.
            var obj = new GameObject();
            obj.transform.SetParent(gameObject.transform);
            obj.transform.localPosition = new Vector3(0, 2, 0);
            hudHook = obj.transform;

            timerItemUi = IngameUi.instance.AddTimerItemUi(io);
        }

        public void ActivateTimer() {
            Debug.Log("ActivateTimer");

            if (!isEnabled && !isUsed) {
                timer = 0f;
                maxTime = 0f;
                isEnabled = true;
            }

            // Example: the first call gives a timer of 10 and a `MaxTime` of 10. After 3 seconds
            // the timer is 7, and another call raises it to 17 with `MaxTime` 17. `Timer` divided
            // by `MaxTime` therefore runs from 1 down to 0 between activations.
            timer += timerIncrement;
            maxTime = timer;
        }

        private void Update() {
            if (!isEnabled)
                return;

            timer -= Time.deltaTime;

            // Because the check is `<= 0`, the alarm also fires on the next frame if `Timer` is
            // set to zero or below from outside.
            if (timer <= 0)
                TimerAlarm();
        }

        private void TimerAlarm() {
            isEnabled = false;
            isUsed = true;

            Debug.Log("Alarm! Time is over");

            if (onTimerFinish != null)
                onTimerFinish();
        }

        public void ResetOnPickUp() {
            isEnabled = false;
            isUsed = false;
            timer = 0;
            maxTime = 0;
        }

        public float Timer {
            get { return timer; }
            set { timer = value; }
        }

        public float MaxTime {
            get { return maxTime; }
        }
    }
}
