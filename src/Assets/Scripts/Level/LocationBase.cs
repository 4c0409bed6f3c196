/*
 * Base shared by Location, LocationActors, LocationVisibilityZones and LocationNodes.
 * RequireComponent keeps all four on one GameObject, and Awake caches each of them, so every one
 * of these components can reach its siblings.
 */
using UnityEngine;

[RequireComponent(typeof(Location))]
[RequireComponent(typeof(LocationActors))]
[RequireComponent(typeof(LocationVisibilityZones))]
[RequireComponent(typeof(LocationNodes))]
public class LocationBase : MonoBehaviour
{
	[HideInInspector]
	public Location location;
	[HideInInspector]
	public LocationActors actors;
	[HideInInspector]
	public LocationVisibilityZones visibilityZones;
	[HideInInspector]
	public LocationNodes nodes;

	public void Awake()
	{
		location = GetComponent<Location>();
		actors = GetComponent<LocationActors>();
		visibilityZones = GetComponent<LocationVisibilityZones>();
		nodes = GetComponent<LocationNodes>();
	}
}
