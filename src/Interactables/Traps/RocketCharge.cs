/*
 * Firework that fires as soon as it wakes. Awake runs the launch with no activator, which marks
 * the trap used, tweens the rocket to 5 units above the letters over 1 second and then hides it.
 * The letter material's _Dissolve value then tweens from 1.4 to 0.4 over half a second, the
 * particles play, and it tweens back to 1.4 over 2 seconds before the letters hide and the object
 * is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Game.AchievementController;
using Interactables.Base.Interactions;
using Interactables.Items;
using Interactables.Items.Base;
using Interactables.Traps;
using DG.Tweening;
using UnityEngine;

namespace Interactables.Traps
{
	public class RocketCharge : TrapBase, InteractionSource
	{
		public GameObject LettersGO;
		public GameObject RocketGO;
		public Material lettersMat;
		public ExplosionDamageDealerSlot explodable;
		public List<ParticleSystem> particles = new List<ParticleSystem>();
		public bool peacefullCharge = true;

		public IEnumerable<Interaction> GetInteractions (CharacterBase user)
		{
			// No interactions are ever offered; the charge runs only from Awake.
			return new List<Interaction>();
		}

		public override void Awake()
		{
			base.Awake();
			ActivateFirework(null,null);
		}

		void ActivateFirework(GameObject activator, Interaction interactio)
		{
			SetUsed(activator, true);
			RocketGO.SetActive(true);
			RocketGO.transform.DOLocalMoveY(LettersGO.transform.localPosition.y + 5 , 1).
				OnUpdate(CheckDeactivate).OnComplete(() => {
					RocketGO.SetActive(false);
					FinishCharge();
				});
		}

		void FinishCharge()
		{
			float minDis = 1.4f;
			float targetDis = 0.4f;
			float dis = minDis;
			DOTween.To(() => dis, x => dis = x, targetDis, 0.5f).OnUpdate(() => {
				lettersMat.SetFloat("_Dissolve", dis);
			}).OnComplete(() => {
				foreach(ParticleSystem ps in particles)
				{
					ps.Play();
				}
				DOTween.To(() => dis, x => dis = x, minDis, 2).OnUpdate(() => {
					lettersMat.SetFloat("_Dissolve", dis);
				}).OnComplete(() => {
					LettersGO.SetActive(false);
					Destroy(gameObject);
				});
			});
		}

		void CheckDeactivate()
		{
			if(!peacefullCharge)
			{
				LettersGO.SetActive(false);
				RocketGO.SetActive(false);
			}
		}
	}

}
