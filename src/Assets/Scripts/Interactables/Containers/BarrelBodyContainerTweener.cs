/*
 * Gives the object a short bump. DOTween scales it up to 1.05 over 0.2 seconds, and on completion
 * scales it to exactly 1 over 0.1 seconds, not back to whatever scale it had before.
 */
using UnityEngine;
using DG.Tweening;

namespace Interactables.Containers
{
    public class BarrelBodyContainerTweener : MonoBehaviour
    {
        public void StartTween()
        {
            DOTween.To(() => transform.localScale, x => transform.localScale = x, new Vector3(1.05f, 1.05f, 1.05f), 0.2f).OnComplete(
                () => {
                    DOTween.To(() => transform.localScale, x => transform.localScale = x, new Vector3(1.0f, 1.0f, 1.0f), 0.1f);
                }
            );
        }
    }
}
