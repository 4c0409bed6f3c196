/*
 * Runs a timed pull effect: while active, each physics step finds actors inside a sphere, hands
 * each one to a free PullRopeUlt and sends it a panic event. After TimeActiveMax seconds it resets
 * every rope, clears the busy list, emits sparks, zeroes the linked skill's scan distance and
 * destroys itself. Init must be called once to activate it.
 */
using UnityEngine;
using Assets.Scripts.Misc.EmmiterPool;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Rewired;
using PigeonCoopToolkit.AllTheTags.Internal;

public class PullerItemUlt : MonoBehaviour
{
	bool _isInited;
	bool _isActive;
	float _timeCnt;
	
	public LayerMask LayerMaskInteract;
	public PredatorBuffSkill SkillLink;
	public float TimeActiveMax = 5f;
	public float Radius = 10f;
	
	public List<PullRopeUlt> PullRopeList = new List<PullRopeUlt>();
	
	public List<Actor> BusyActorRopeList = new List<Actor>();

	public void Init(PredatorBuffSkill skillLink)
	{
		// Repeat calls are ignored, so the opening effect plays only once.
		if (_isInited) return;
		
		_isInited = true;
		_isActive = true;
		SkillLink = skillLink;
		EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.ChestOpen, this.gameObject.transform, false, 15f);
	}

	public void FixedUpdate()
	{
		if (!_isActive) return;
		
		var find = Physics.OverlapSphere(this.gameObject.transform.position, Radius, LayerMaskInteract);
		
		foreach (var item in find)
		{
			foreach (var rope in PullRopeList)
			{
				if (rope.IsFree)
				{
					var actor = item.GetComponent<Actor>();
					
					// Skips SPECIAL-tagged actors and any actor already held, so each actor gets
					// at most one rope.
					if (actor != null && !AllTheTags.HasTag(actor.gameObject, "SPECIAL") && !BusyActorRopeList.Contains(actor))
					{
						rope.AttachToObj(actor);
						actor.ai.SendPanicEvent(true, gameObject.transform.position);
						
						BusyActorRopeList.Add(actor);
						
						// Stops after one attachment so that a single collider never claims
						// several ropes.
						break;
					}
				}
			}
		}
		
		//----------- отключение
		_timeCnt += Time.deltaTime;
		// Inside FixedUpdate, Time.deltaTime equals the fixed step, so the default 5 seconds
		// counts physics time.
		if (_timeCnt >= TimeActiveMax)
		{
			_isActive = false;
			
			BusyActorRopeList.Clear();
			PullRopeList.ForEach(e => 
			{
				e.ResetPosition();
			});
			
			EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.ShokerSparks, this.gameObject.transform, false, 3f);
			
			if (SkillLink != null)
			{
				SkillLink.effect.ScanDistance = 0;
			}
			
			Destroy(this.gameObject);
		}
	}
}
