/*
 * Keeps an objectives overlay hidden at start and records the time of the last key press.
 */
using DG.Tweening;
using Ui.GameCore;
using UnityEngine;

namespace Ui.Ingame.Objectives
{
    public class ObjectiveOverlayUi : MonoBehaviour
    {
        private CanvasGroup cg;
        public float activationDelay = 10f;
        private bool hidden;
        private float lastTimePressed;

        public void Awake()
        {
            cg = GetComponent<CanvasGroup>();
            cg.alpha = 0;

            // A value of -1000 places the initial press far in the past.
            lastTimePressed = -1000;
        }

        public void ProcessKeyPress()
        {
            lastTimePressed = Time.time;
        }
    }
}
