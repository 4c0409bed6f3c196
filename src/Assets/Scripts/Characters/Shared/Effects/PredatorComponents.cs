/*
 * Drives a short spark flash. The light starts hidden at zero intensity. LaunchEffectPredator
 * shows the light, tweens its intensity with DOTween and plays the spark particles, then hides the
 * light when the tween completes.
 */
using UnityEngine;
using DG.Tweening;


namespace Assets.Scripts.Characters.Shared.Effects
{
    public class PredatorComponents : MonoBehaviour
    {
        public Light SparkLight;
        public ParticleSystem SparksEmmiter;

        public void Awake()
        {
            this.SparkLight.intensity = 0;
            this.SparkLight.gameObject.SetActive(false);
        }

        public void LaunchEffectPredator()
        {
            this.SparkLight.gameObject.SetActive(true);
            // Resetting to 0 here matters because the previous flash ends at full intensity.
            this.SparkLight.intensity = 0;


            // Each loop lasts 0.1 s, and Yoyo alternates 0→4 and 4→0, so the 7 loops take 0.7 s.
            // With an odd loop count the last loop runs upward and finishes at intensity 4, and
            // then the light is deactivated.
            this.SparkLight.DOIntensity(4, 0.1f).SetLoops(7, LoopType.Yoyo).SetEase(Ease.InOutElastic).OnComplete(() => this.SparkLight.gameObject.SetActive(false));
            this.SparksEmmiter.Play();
        }
    }
}
