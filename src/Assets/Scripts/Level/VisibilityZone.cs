using UnityEngine;

// A zone under "_ActiveZones": while a player is inside, its renderers (a roof, an upper floor) only cast shadows
// and the actors above it are hidden.
[RequireComponent(typeof(BoxCollider))]
public class VisibilityZone : MonoBehaviour
{
    public Renderer[] renderers = new Renderer[0];

    private LocationVisibilityZones zones;
    private BoxCollider box;
    /// <summary>
    /// Counts the players inside, so the zone stays active until the last one leaves.
    /// </summary>
    private int playersInside;

    /// <summary>
    /// Must be called before the triggers act: until then, events are ignored and IsActorAbove has
    /// no box.
    /// </summary>
    public void Init(LocationVisibilityZones owner)
    {
        zones = owner;
        box = GetComponent<BoxCollider>();
        box.isTrigger = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (zones == null || other.GetComponent<PlayerCharacter>() == null) return;

        playersInside++;
        if (!zones.IsZoneActive(this))
        {
            zones.ActivateZone(this);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (zones == null || other.GetComponent<PlayerCharacter>() == null) return;

        // Clamped at 0 so an exit without a counted enter cannot make the count negative.
        playersInside = Mathf.Max(0, playersInside - 1);
        if (playersInside == 0 && zones.IsZoneActive(this))
        {
            zones.DeactivateZone(this);
        }
    }

    /// <summary>
    /// Counts as above when inside the box footprint on XZ and at or over its top face.
    /// </summary>
    public bool IsActorAbove(Actor actor)
    {
        Bounds bounds = box.bounds;
        Vector3 p = actor.transform.position;
        return p.x >= bounds.min.x && p.x <= bounds.max.x && p.z >= bounds.min.z && p.z <= bounds.max.z && p.y >= bounds.max.y;
    }
}
