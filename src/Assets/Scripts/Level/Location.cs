/*
 * Root component of a level location. It knows the names of its conventional child roots,
 * initialises its visibility zones and nodes root, and resolves player spawn entrances from the
 * direct children of _Entrances.
 */
using UnityEngine;
using System.Collections.Generic;

public class Location : LocationBase
{
	public const string CUTSCENES_ROOT = "_Cutscenes";
	public const string CAMERA_HANDLERS_ROOT = "_CameraHandlers";
	public const string ACTIVE_ZONES_ROOT = "_ActiveZones"; 
	public const string ENTRANCES_ROOT = "_Entrances";
	public const string MOVEMENT_POINTS_ROOT = "_MovementPoints";

	public const string ACTORS_ROOT = "_Actors";
	public const string INTERACTABLE_OBJECTS_ROOT = "_InteractableObjects";

	public const string NODES_ROOT = "_Nodes";
	
	public GameObject nodesRootGO;


	[HideInInspector]
	public bool editorShow = false;

	/// <summary>
	/// Delegates to EpisodeController, so it is only valid once the controller instance and its
	/// current location exist.
	/// </summary>
	public static Location current 
	{ 
		get 
		{
			return EpisodeController.instance.locations.currentLocation;
		} 
	}

	public static Location GetParentLocation(Transform t)
	{
		return t.GetComponentInParent<Location>();
	}
	
	public GameCamera locationCamera;
	public LocationBorders locationBorders;

	/// <summary>
	/// Must run after Awake, because visibilityZones is set in LocationBase.Awake. A missing _Nodes
	/// child makes Find return null and throws here.
	/// </summary>
	public void Init()
	{
		Debug.Log("LOCATION INITALIZED : " + name);

		visibilityZones.Init();

		nodesRootGO = transform.Find(NODES_ROOT).gameObject;
	}

	public void Launch()
	{
	}

	public LocationEntrance GetDefaultEntrance()
	{
		// Takes the first child under _Entrances; this throws if there are none.
		return GetEntrances()[0];
	}

	/// <summary>
	/// Returns the first entrance whose playerSpawnType matches, otherwise the default entrance.
	/// </summary>
	public LocationEntrance GetSpawnEnterance(EpisodeController.CharacterTypeE type)
	{
		var entrances = GetEntrances();
		var found = entrances.Find((e) => { return e.playerSpawnType == type; });

		if (found != null)
		{
			return found;
		}
		else
		{
			return GetDefaultEntrance();
		}
	}

    public List<LocationEntrance> GetEntrances()
    {
		var result = new List<LocationEntrance>();

		// Children without a LocationEntrance add a null entry to the result.
		foreach (Transform t in transform.Find(ENTRANCES_ROOT).transform)
		{
			result.Add(t.GetComponent<LocationEntrance>());
		}

		return result;
	}
}
