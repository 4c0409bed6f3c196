/*
 * Handles a location's visibility zones. Renderers of active zones are switched to shadow-only,
 * and actors above an active zone are hidden. Init must run first, because only renderers gathered
 * there are ever updated.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class LocationVisibilityZones : LocationBase
{
	/// <summary>
	/// List, so a zone activated twice stays active until it has been deactivated twice.
	/// </summary>
	private List<VisibilityZone> activeZones = new List<VisibilityZone>();

	public LayerMask layerMask;

    private HashSet<Renderer> renderers = new HashSet<Renderer>();
    private HashSet<Renderer> currentlyDisabledRenderers = new HashSet<Renderer>();

    public void Init()
    {
        // Finds zones anywhere under _ActiveZones, registers this manager with each zone, and
        // unions their renderers.
        var zones = transform.Find(Location.ACTIVE_ZONES_ROOT).GetComponentsInChildren<VisibilityZone>();
        if (zones == null)
        { return; }
        foreach(var zone in zones)
        {
            zone.Init(this);
            foreach (var r in zone.renderers)
            {
                if(!renderers.Contains(r))
                {
                    renderers.Add(r);
                }
            }
        }
    }

	public void ActivateZone(VisibilityZone zone)
	{
		activeZones.Add(zone);

	    UpdateRenderers();
		UpdateActors();
	}

	public void DeactivateZone(VisibilityZone zone)
	{
		activeZones.Remove(zone);
		UpdateRenderers();
		UpdateActors();
	}

	public bool IsZoneActive(VisibilityZone zone)
	{
		return activeZones.Contains(zone);
	}

	/// <summary>
	/// Any active zone above an actor hides the actor's visuals; otherwise they are shown.
	/// </summary>
	public void UpdateActors()
	{
		foreach (var actor in EpisodeController.instance.characters.GetAllActors())
		{
			if (activeZones.Any(az => az.IsActorAbove(actor)))
			{
                actor.animations.HideVisualPart();
            }
            else
            {
                actor.animations.ShowVisualPart();
            }
		}
	}

    /// <summary>
    /// Rebuilds the hidden set from scratch every time. Hidden renderers still cast shadows, and
    /// every other known renderer is set back to On.
    /// </summary>
    private void UpdateRenderers()
    {
        currentlyDisabledRenderers.Clear();
        foreach(var zone in activeZones)
        {
            foreach(var r in zone.renderers)
            {
                currentlyDisabledRenderers.Add(r);
            }
        }

        foreach (var r in renderers)
        {
            if (currentlyDisabledRenderers.Contains(r))
            {
                r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.ShadowsOnly;
            }
            else
            {
                r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
        }
    }
}
