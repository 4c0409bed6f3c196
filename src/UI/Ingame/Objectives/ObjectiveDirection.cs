/*
 * Labels an objective's world target with its context help, and fades in only while both activated
 * and visible are true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.Objectives
{
    public class ObjectiveDirection : MonoBehaviour
    {
        private CanvasGroup cg;

        public bool activated;
        public bool visible = true;
        public Text text;

        public void Awake()
        {
            cg = GetComponent<CanvasGroup>();
        }

        public void Init(Transform target, ObjectiveBase objective)
        {
            GetComponent<UiFollowWorldTransform>().toFollow = target;
            text.text = objective.contextHelp;
        }

        public void Update()
        {
            // Moves 30% of the remaining way toward the target alpha each frame.
            cg.alpha = Mathf.Lerp(cg.alpha, (!activated || !visible) ? 0 : 1, 0.3f);
        }
    }
}
