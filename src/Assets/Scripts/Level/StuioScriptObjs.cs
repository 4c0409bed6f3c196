/*
 * Holds scene references for a studio boss sequence and exposes parameterless methods that forward
 * to them. Two of the methods tween a hallucination skeleton between scale 1 and 2.
 */
using Assets.Scripts.Interactables.StudioBossObj;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Levels
{
    public class StuioScriptObjs : MonoBehaviour
    {
        public DamageCamera DamageCameraObject;
        public NpcDarkDariusController DarkDariusController;
        public VinylController VinylcControllerObj;
        public LegPunchStudio LegPunchRef;
        public GameObject HallucinationSkelet;
        public BossCustomScript BossCustomScriptComp;
        

        public void ActivatevinylDisks()
        {
            VinylcControllerObj.RunDiskAction();
        }
        
        public void SpawnDarkDarius()
        {
            DarkDariusController.SpawnClones();
        }

        public void TriggerLegExplode()
        {
            LegPunchRef.PreformExplode();
        }

        /// <summary>
        /// The guard reads the live scale, so a shrink tween caught at x = 1.5 is killed and
        /// replaced by growth to 2; at x = 2 or more nothing happens.
        /// </summary>
        public void ScaleSkeletonUp()
        {
            if (HallucinationSkelet.transform.localScale.x < 2)
            {
                // Kills running tweens on the transform so opposite scale tweens don't fight over
                // it.
                HallucinationSkelet.transform.DOKill();
                
                // InOutBack overshoots on the way; Z stays at 1.
                HallucinationSkelet.transform.DOScale(new Vector3(2f, 2f, 1f), 1f).SetEase(Ease.InOutBack);
            }
        }

        public void BossFinishLegBeh()
        {
            // Clears the boss's WantstoAttack flag.
            BossCustomScriptComp.WantstoAttack = false;
        }
        
        public void ScaleSkeletonDown()
        {
            if (HallucinationSkelet.transform.localScale.x > 1)
            {
                HallucinationSkelet.transform.DOKill();
                
                HallucinationSkelet.transform.DOScale(new Vector3(1f, 1f, 1f), 1f).SetEase(Ease.InOutBack);
            }
        }

    }
}
