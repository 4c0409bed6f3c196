/*
 * Point in a location that registers itself with its parent Location's node list at Start and can
 * be owned by one actor of the same fraction at a time.
 */
using UnityEngine;
using System.Diagnostics;
using PigeonCoopToolkit.AllTheTags.Internal;

public class LocationNode : MonoBehaviour 
{
	public LocationNodeType nodeType;
	public ActorFraction fraction;

	public void Start()
	{
		Init();
	}

	[ReadOnly]
	public Actor currentOwner;

	/// <summary>
	/// Virtual so subclasses can extend registration. It assumes a Location with nodes is a parent.
	/// </summary>
	protected virtual void Init()
	{
		Location.GetParentLocation(transform).nodes.RegisterNode(this);
	}

	/// <summary>
	/// Null is ignored. A fraction mismatch is refused unless forceLock is set. A node that is
	/// already owned is never taken over, even by its current owner or with forceLock; only a
	/// warning is logged.
	/// </summary>
	public void LockBy(Actor actor, bool forceLock = false)
	{

		if (actor == null)
			return;
		
		if (actor.fraction != fraction && !forceLock)
		{
			// UnityEngine is written out because System.Diagnostics also defines Debug.
			UnityEngine.Debug.LogWarning("Actor " + actor.gameObject.name + " is trying to lock node " + gameObject.name + " but his Fraction differs from Node's fraction");
			return;
		}
		
		
		if (!IsLocked())
		{
			currentOwner = actor;
		}
		else
		{
			UnityEngine.Debug.LogWarning("Actor " + actor.gameObject.name + " is trying to lock node " + gameObject.name + " but it`s already owned by " + currentOwner.gameObject.name);
		}
	}

	/// <summary>
	/// Clears ownership whoever calls it.
	/// </summary>
	public void Unlock()
	{
		currentOwner = null;
	}

	public bool IsLocked()
	{
		return currentOwner != null;
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = new Color(1f, 1f, 1f, 0.5f);
		
		Gizmos.DrawSphere(transform.position, 0.5f);
		if (nodeType == LocationNodeType.TELEPHONE)
		{
			Gizmos.DrawSphere(transform.position, 1f);
		}
		
		// A COP node is always drawn blue, hiding the red locked colour.
		Gizmos.color = IsLocked() ? Color.red : Color.white;
		if (fraction == ActorFraction.COP)
			Gizmos.color = Color.blue;
		
		Gizmos.DrawWireSphere(transform.position, 0.5f);
		Gizmos.DrawLine(transform.position, transform.position + new Vector3(0, 2, 0));
		
		
		// The icon file name comes from the lowercased enum name.
		Gizmos.DrawIcon(transform.position + new Vector3(0, 2.5f, 0), "lnIcon_" + nodeType.ToString().ToLower() + ".png", true);
	}
}
