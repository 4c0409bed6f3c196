/*
 * Logs the name of every object this body collides with, and defines a coroutine that reads the
 * rigidbody velocity, waits three frames and logs the magnitude of the velocity change over that
 * span.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class showForces : MonoBehaviour
{
    private Rigidbody rig;
    private Collider col;
    void Start()
    {
        rig = gameObject.GetComponent<Rigidbody>();
        col = gameObject.GetComponent<Collider>();

    }

  
    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log("collision"+collision.gameObject.name);
    }

    IEnumerator OnImpulse()
    {
        Vector3 initialVelocity = rig.velocity;
        yield return null;
        yield return null;
        yield return null;
        Vector3 newVelocity = rig.velocity;

        Vector3 impulseChange = initialVelocity - newVelocity;
        Debug.Log("Impulse taken: " + impulseChange.magnitude);
    }
}
