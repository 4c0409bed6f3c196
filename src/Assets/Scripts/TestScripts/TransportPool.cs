/*
 * Keeps a pool of police transports parked far from the scene. Init creates one transport from
 * copTransportGO, initialises it with the episode's transport queue and the motor prefab, and adds
 * it to the list. GetPoliceTransport removes and returns the first entry, or logs an error and
 * returns null when the list is empty. ReturnPoliceTransport puts a transport back and parks it
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Lib.Transport;

public class TransportPool : MonoBehaviour
{
    /// <summary>
    /// Must be non-null before Awake, since Init adds to it directly.
    /// </summary>
    public List<Transport> copTransportPool;
    public GameObject copTransportMotorGO;
    public GameObject copTransportGO;

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        // The loop runs once, so Init adds a single transport.
        for (int i = 0; i < 1; i++)
        {
            var tr = Instantiate(copTransportGO, new Vector3(10000, 10000, 10000), Quaternion.identity);
            var t = tr.GetComponent<Transport>();
            Debug.Log("what is null " + (t == null) + " " + (EpisodeController.instance.events.transportQueue == null));
            t.Init(EpisodeController.instance.events.transportQueue, copTransportMotorGO);
            copTransportPool.Add(t);
        }
    }

    public Transport GetPoliceTransport()
    {
        if (copTransportPool.Count > 0)
        {
            var value = copTransportPool.First();
            copTransportPool.Remove(value);
            return value;
        }
        else
        {
            Debug.LogError("GetPoliceTransport pool is empty");
        }

        return null;
    }

    void Start()
    {
    }


    void Update()
    {

    }

    public void ReturnPoliceTransport(Transport transport)
    {
        copTransportPool.Add(transport);
        // Parking at (10000, 10000, 10000), unparented and with no rotation, puts a returned
        // transport back in the state it was created in.
        transport.transform.position = new Vector3(10000, 10000, 10000);
        transport.transform.parent = null;
        transport.transform.rotation = Quaternion.identity;
    }
}
