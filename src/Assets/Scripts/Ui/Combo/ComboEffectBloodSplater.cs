/*
 * Pops a combo blood splatter in from zero scale and full transparency after a random delay of up
 * to 0.2 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Ui.Combo
{
    public class ComboEffectBloodSplater : MonoBehaviour
    {
        public Image Image;

        void Awake()
        {
            Image.transform.localScale = Vector3.zero;
            Image.color = new Color(1f, 1f, 1f, 0f);

            // The scale tween lasts longer by the same delay: with a delay of 0.1, both tweens
            // start at 0.1 s, the fade takes 0.2 s and the scale takes 0.4 s.
            var delay = Random.Range(0f, 0.2f);
            Image.transform.DOScale(Vector3.one, 0.3f + delay).SetEase(Ease.InQuint).SetDelay(delay);
            Image.DOColor(Color.white, 0.2f).SetEase(Ease.InQuint).SetDelay(delay);
        }
    }
}
