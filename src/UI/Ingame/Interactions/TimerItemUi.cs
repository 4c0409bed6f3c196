/*
 * Shows a countdown fill and label above an interactable that has a TimerComponent, and hides them
 * while the timer is not positive.
 */
using Interactables.Base;
using Interactables.Items;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.Interactions
{
    public class TimerItemUi : MonoBehaviour
    {
        public Image fill;
        public Text timeLabel;
        public CanvasGroup cg;
        public UiFollowWorldTransform uiFollow;
        private TimerComponent item;

        public void Init(InteractableObject io)
        {
            Debug.Log("timer ui=" + gameObject.name);
            // The interactable's object must carry a TimerComponent, whose hudHook becomes the
            // follow target.
            item = io.gameObject.GetComponent<TimerComponent>();
            uiFollow.toFollow = item.hudHook;
        }

        void Update()
        {
            cg.alpha = 0;
            if (item == null) return;
            if (item.Timer > 0)
            {
                cg.alpha = 1;
            }
            // Example: a Timer of 2.3 with a MaxTime of 10 shows 3 and sets the fill to 0.23.
            timeLabel.text = Mathf.CeilToInt(item.Timer).ToString();
            fill.fillAmount = item.Timer / item.MaxTime;
        }

        void OnDestroy()
        {
            Debug.Log("on destroy timer item ui" + gameObject.name);
        }
    }
}
