/*
 * Per-location registry of LocationNode components with filtered queries. The Where-based queries
 * are lazy, so they reflect lock state and tags at the time they are enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

public class LocationNodes:LocationBase
{
	/// <summary>
	/// Plain list: duplicate registrations are kept and show up more than once in queries.
	/// </summary>
	private List<LocationNode> locationNodes = new List<LocationNode>();

	public void RegisterNode(LocationNode node)
	{
		locationNodes.Add(node);
	}

	public void RegisterNodes(IEnumerable<LocationNode> nodes)
	{
		locationNodes.AddRange(nodes);
	}

	/// <summary>
	/// Removes a single occurrence only.
	/// </summary>
	public void UnRegisterNode(LocationNode node)
	{
		if (locationNodes.Contains(node))
		{
			locationNodes.Remove(node);
		}
	}

	public void UnRegisterNodes(IEnumerable<LocationNode> nodes)
	{
		foreach (LocationNode n in nodes)
		{
			UnRegisterNode(n);
		}
	}

	/// <summary>
	/// Returns the live list itself; registering or removing nodes while it is being enumerated
	/// throws.
	/// </summary>
	public IEnumerable<LocationNode> GetAllNodes()
	{
		return locationNodes;
	}

	public IEnumerable<LocationNode> GetAllFreeNodes()
	{
		return locationNodes.Where(ln => !ln.IsLocked());
	}

	/// <summary>
	/// Skips exit-related types and nodes tagged LOCKED. That tag is separate from IsLocked, so
	/// owned nodes can still be returned.
	/// </summary>
	public IEnumerable<LocationNode> GetNodesToFlee()
	{
		return locationNodes.Where(ln => ln.nodeType != LocationNodeType.COP_CHECK_ON_EXIT 
										 && ln.nodeType != LocationNodeType.EXIT_POINT
										 && !ln.gameObject.HasTag("LOCKED") );
	}
	
	public IEnumerable<LocationNode> GetAllNodesOfType(LocationNodeType nodeType)
	{
		return locationNodes.Where(ln => ln.nodeType == nodeType);
	}

	/// <summary>
	/// Returns the closest node strictly farther than treshold: with distances 1, 3 and 5 and
	/// treshold 2, the node at 3. Returns null if none qualifies.
	/// </summary>
	public LocationNode GetNearestNode(Vector3 origin, float treshold)
	{
		var res = locationNodes.OrderBy(n => (Vector3.Distance(origin, n.transform.position)));
		
		
		return res.FirstOrDefault(n => Vector3.Distance(origin, n.transform.position) > treshold);
	}

	public IEnumerable<LocationNode> GetAllFreeNodesOfType(LocationNodeType nodeType)
	{
		// ANY as the argument matches every node type.
		return locationNodes.Where(ln => (ln.nodeType == nodeType || nodeType == LocationNodeType.ANY) && !ln.IsLocked());
	}

	public IEnumerable<LocationNode> GetAllFreeNodesOfTypeAndFraction(LocationNodeType nodeType, ActorFraction fraction)
	{
		return locationNodes.Where(ln => (ln.nodeType == nodeType || nodeType == LocationNodeType.ANY) 
										 && ln.fraction == fraction && !ln.IsLocked());
	}
	
	/// <summary>
	/// Sorted nearest first; the radius is inclusive.
	/// </summary>
	public List<LocationNode> GetNodesInRadius(Vector3 origin, float radius)
	{
		var neares = locationNodes.OrderBy(n => (Vector3.Distance(origin, n.transform.position)));
		var res = neares.Where(d => Vector3.Distance(origin, d.transform.position) <= radius);

		return res.ToList();
	}
}
