/*
 * An item whose world use starts or extends a countdown, with the same arithmetic as
 * `TimerComponent` but without a finish callback. Using it in the world calls `ActivateTimer`.
 * Each call adds `timerIncrement`, and the first call after an alarm or a pickup resets the count.
 * `Update` counts down while enabled, and `TimerAlarm` stops the timer and marks it used. Picking
 * the item up clears only the used flag, so the next world use can start a new countdown.
 */
namespace Interactables.Items {
    using Assets.Scripts.Audio;
    using Interactables.Base;
    using Interactables.Base.Interactions;
    using Interactables.Items.Base;
    using Ui.Ingame;
    using UnityEngine;

    [RequireComponent(typeof(BoxCollider))]
    public class TimerItem : Item {
        public bool isEnabled;

        public Transform hudHook;

        //get/set
        private float timer;

        //get only
        private float maxTime;
        private bool isUsed;

        //INIT
        [HideInInspector]
        public float timerIncrement = 10f;
        private void Start() {
            // Registers the item's UI widget at startup. The returned widget is not kept here.
            IngameUi.instance.AddTimerItemUi(io);
        }

        protected override Interaction GetInventoryUseInteraction() {
            return null;
        }

        protected override Interaction GetInventoryUseAim() {
            return null;
        }

        protected override Interaction GetWorldUseInteraction() {
            // This is the only use path. Inventory use and aiming both return null.
            return new GenericInteraction(useContextHelpDLString.Value, InteractionType.USE, io, ActivateTimer);
        }

        private void ActivateTimer(GameObject activator, Interaction interaction) {
            // The reset happens only when the timer is neither running nor used. Activating a
            // running timer just adds time to it.
            if (!isEnabled && !isUsed) {
                timer = 0f;
                maxTime = 0f;
                isEnabled = true;
            }

            // For example, with the default increment of 10, two uses 4 seconds apart leave 16
            // seconds, and `MaxTime` becomes 16.
            timer += timerIncrement;
            maxTime = timer;
        }

        private void Update() {
            if (!isEnabled)
                return;

            timer -= Time.deltaTime;

            if (timer <= 0)
                TimerAlarm();
        }

        private void TimerAlarm() {
            isEnabled = false;
            isUsed = true;

            // Unlike `TimerComponent`, the alarm only logs and notifies no one.
            Debug.Log("Alarm! Time is over");
        }

        protected override void PickupCallBack(GameObject activator, Interaction interaction) {
            base.PickupCallBack(activator, interaction);
            // The base pickup runs first. Only `isUsed` is then cleared, so a countdown still
            // running keeps `isEnabled` and its remaining time.
            ResetOnPick();
        }

        private void ResetOnPick() {
            isUsed = false;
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
