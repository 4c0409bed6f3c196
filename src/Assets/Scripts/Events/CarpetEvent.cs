/*
 * Init spawns the carpet far away at 10000 on each axis for Carpet's Awake to reposition. EndEvent
 * reports completion.
 */
using UnityEngine;

public class CarpetEvent : EventBase
{
    public GameObject carpetPrefab;

    public override void Init()
    {
        GameObject tempMobile = Instantiate(carpetPrefab, new Vector3(10000, 10000, 10000), Quaternion.identity);
    }

    public override void StartEvent()
    {

    }

    public override void EndEvent()
    {
        EpisodeController.instance.events.OnEventEnded(this);
    }
}
