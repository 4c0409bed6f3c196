/*
 * Pulls one attached actor toward this object on each physics step and draws a line from the rope
 * to that actor. AttachToObj fixes the line start and claims the rope; ResetPosition drops the
 * actor and collapses the line end onto the rope while IsFree stays false.
 */
using UnityEngine;
using Assets.Scripts.Misc.EmmiterPool;
using System.Linq.Expressions;
using Rewired;

public class PullRopeUlt : MonoBehaviour
{
	public LineRenderer LindeRenderComp;
	public Actor AttachedChar;
	public GameObject AttachedUOBJ;
	
	public bool IsFree = true;

	public void AttachToObj(Actor obj)
	{
		if (obj == null) return;
		
		AttachedChar = obj;
		IsFree = false;
		LindeRenderComp.SetPosition(0, this.gameObject.transform.position);
	}
	
	public void ResetPosition()
	{
		AttachedChar = null;
		LindeRenderComp.SetPosition(1, this.gameObject.transform.position);
	}
	
	public void FixedUpdate()
	{
		if (AttachedChar == null || IsFree) return;
		
		// The move vector points at the rope with a length twice the distance, e.g. 3 units away
		// gives length 6, so the pull weakens as the actor gets closer.
		AttachedChar.movement.GetController()
			.SimpleMove((this.gameObject.transform.position - AttachedChar.movement.GetPosition()).normalized * 
						(Vector3.Distance(this.gameObject.transform.position, AttachedChar.movement.GetPosition()) * 2f));
		LindeRenderComp.SetPosition(1, AttachedChar.transform.position);
	}
}
