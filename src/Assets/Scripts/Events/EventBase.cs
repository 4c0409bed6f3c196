/*
 * Episode event contract; the default EndEvent notifies the episode's events of completion.
 */
using UnityEngine;

public abstract class EventBase : MonoBehaviour
{
    public abstract void Init();
    public abstract void StartEvent();

    public virtual void EndEvent()
    {
        EpisodeController.instance.events.OnEventEnded(this);
    }
}
