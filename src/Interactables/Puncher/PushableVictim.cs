/*
 * Eases an actor toward a fixed target point on each UpdateThis call, then hands it to physics
 * with gravity, mass 400 and X/Z frozen, and clears enabled.
 */
using UnityEngine;

public class PushableVictim : MonoBehaviour
{
    public Actor actor;
    private Vector3 targetPos;
    private float time;
    public bool enabled;
    public PushableVictim(Actor a, Vector3 pos)
    {
        actor = a;
        targetPos = pos;
        enabled = true;
    }

    public void UpdateThis()
    {
        // The Lerp factor grows by 0.5 per second and Lerp clamps it at 1, so the actor lands
        // within about two seconds of updates.
        time += Time.deltaTime * 0.5f;
        actor.transform.position = Vector3.Lerp(actor.transform.position, targetPos, time);
        if (Vector3.Distance(actor.transform.position, targetPos) < 0.2f)
        {
            time = 0;
            Rigidbody actorRb = actor.GetComponent<Rigidbody>();
            actorRb.isKinematic = false;
            actorRb.useGravity = true;
            actorRb.mass = 400;
            actorRb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
            enabled = false;
        }
        if (!actor.health.IsDead() && time > 10)
            actor.health.ReceiveDamage(200, DamageType.PHYSICAL);
    }
}
