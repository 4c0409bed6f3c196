/*
 * Event whose Init spawns the portal prefab at (10000, 10000, 10000) and whose EndEvent reports
 * the event as ended to the episode.
 */
using UnityEngine;

public class TerminatorEvent : EventBase {

    public GameObject portalPrefab;
    
    public override void Init()
    {
        GameObject go = GameObject.Instantiate(portalPrefab, new Vector3(10000, 10000, 10000), Quaternion.identity) as GameObject;
    }

    public override void StartEvent()
    {
    }
    public override void EndEvent()
    {
        EpisodeController.instance.events.OnEventEnded(this);
    }
}
