/*
 * Marks a point and direction for an explosion impulse. The force runs along the local forward
 * axis with magnitude force, and the parent Explodable applies it.
 */
using UnityEngine;

public class ExplosionForceVector : MonoBehaviour {

    public float force;


    private void OnDrawGizmos() {
        Gizmos.color = Color.cyan;

        Gizmos.DrawCube(transform.position, Vector3.one * 0.1f);
        Gizmos.DrawLine(transform.position, transform.position + GetForce());
    }

    public Vector3 GetForce() {
        return transform.forward * force;
    }
}
